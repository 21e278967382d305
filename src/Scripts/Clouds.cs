/*
 * Scrolls the object right at speed units per second in fixed steps, and wraps it by 3000 units
 * once x passes 1500.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Clouds : MonoBehaviour {
	
	public float speed = 120f;
	public virtual void Awake () {
	}
	
	
	// Update is called once per frame
	public virtual void FixedUpdate () {		
		float newX = transform.localPosition.x + ((speed * Time.fixedDeltaTime));
		if(newX > 1500f) newX -= 3000f;
		Vector3 theVector = transform.localPosition;
		theVector.x = newX;
		
		transform.localPosition = theVector;
		
		
	}
}
