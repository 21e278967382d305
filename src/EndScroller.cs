/*
 * Scrolls the object upward at 110 units per real second, starting from y -768 and wrapping back
 * to -768 once it passes 6200. Start hides the black mask and starts looping cricket ambience, and
 * the game state becomes PLAYING once the mask is gone.
 */
using System;

using UnityEngine;

public class EndScroller : MonoBehaviour
{
	private Single _timeAtCurrentFrame;

	private Single _timeAtLastFrame;

	private float deltaTime;

	public EndScroller()
	{
	}

	public virtual void Start()
	{
		transform.localPosition = new Vector3(transform.localPosition.x, -768f, transform.localPosition.z);
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		_timeAtLastFrame = _timeAtCurrentFrame;
		GameManager.GetInstance().HideBlackMask(new BooCallable(MaskRemoved));
		GameAudioManager.GetInstance().PlaySound("AMBIENT_CRICKETS", true);
	}

	public virtual void MaskRemoved()
	{
		GameManager.GetInstance().State = GameManager.GameState.PLAYING;
	}

	/// <summary>
	/// The delta comes from realtimeSinceStartup, so scrolling ignores Time.timeScale; a 0.02 s
	/// step moves the object 2.2 units.
	/// </summary>
	public virtual void FixedUpdate()
	{
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
		_timeAtLastFrame = _timeAtCurrentFrame;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + deltaTime * 110f, transform.localPosition.z);
		if (transform.localPosition.y > 6200f)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, -768f, transform.localPosition.z);
		}
	}
}
