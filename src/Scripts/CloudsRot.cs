/*
 * Scrolls a cloud right like Clouds and wraps it once x passes 1500. When the start and end
 * rotations differ, it tilts the cloud along the path and lowers it toward the edges.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CloudsRot : MonoBehaviour {
	
	public float speed = 120f;
	public float startRotation;
	public float endRotation;
	public float yRatio = 1f;
	
	private float originalY;
	private float timeForLerp;
	
	public virtual void Awake () {
		// Maps x from -1500..1500 to 0..1, so x = 0 gives 0.5.
		timeForLerp = (transform.localPosition.x + 1500)/3000;
		originalY = transform.localPosition.y;
	}
	
	
	// Update is called once per frame
	public virtual void FixedUpdate () {		
		float newX = transform.localPosition.x + ((speed * Time.fixedDeltaTime));
		float newY = originalY;
		if(newX > 1500f) newX -= 3000f;
		
		if(startRotation != endRotation) {
			// The value is taken from the position before this step's move.
			timeForLerp = (transform.localPosition.x + 1500)/3000;
			transform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(startRotation, endRotation, timeForLerp));
			// The cloud sits at originalY at the center and drops by yRatio at either edge: with t
			// = 0 or 1, |2t-1| = 1.
			newY = originalY - yRatio * Mathf.Abs(timeForLerp * 2 - 1);
			Vector3 theVector = transform.localPosition;
			theVector.y = newY;
			
			transform.localPosition = theVector;
		}
		
		Vector3 theVector2 = transform.localPosition;
		theVector2.x = newX;
		
		transform.localPosition = theVector2;
	}
}
