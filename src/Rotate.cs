/*
 * Spins the object about z by rSpeed degrees every frame, so its speed depends on the frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float rSpeed = -0.3f;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0, rSpeed);
	}
}
