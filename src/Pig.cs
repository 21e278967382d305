/*
 * Drives a pig sprite. FixedUpdate compares vertical velocity with PanicAtVelocity, and a live
 * non-boss pig falling faster drops its treasure, plays a shocked animation and a random fall cry.
 * Once it slows, it returns to blinking with a fall-over sound. Hit, shock, ham and kill calls
 * swap animations, while PlayIdle, the animation event delegate, plays idle sounds or restores
 * blinking. A detached treasure gets its own Rigidbody and is thrown free. The pig is destroyed
 * once above escapeHeight, and its particle children are unparented first so they remain.
 */
using System;

using UnityEngine;

public class Pig : MonoBehaviour
{
	/// <summary>
	/// Downward speed threshold: a y velocity below -10 counts as falling.
	/// </summary>
	public float PanicAtVelocity = -10f;

	public Transform TreasureSprite;

	public bool isBoss;

	public bool isAlive = true;

	public bool isDying;

	private bool isFalling;

	private int hitCounter;

	private tk2dBaseSprite pigBase;

	private tk2dAnimatedSprite pigAnimBase;

	private int hamSpriteId = -1;


	private String[] TreasuresNames = new String[] { "treasure1", "treasure2", "treasure3", "treasure4", "treasure5", "treasure6", "treasure7" };

	private int[] TreasureIds;

	private tk2dBaseSprite TreasureBase;

	/// <summary>
	/// Set in Awake to 1536 times panelSizeRatio plus 64; a ratio of 0.5 gives 832, compared
	/// against world y.
	/// </summary>
	private Int32 escapeHeight;

	public virtual void Awake()
	{
		if (!isBoss)
		{
			TreasureIds = new int[7];
			TreasureBase = (tk2dBaseSprite)TreasureSprite.GetComponent(typeof(tk2dBaseSprite));
			for (int i = 0; i < 7; i++)
			{
				TreasureIds[i] = TreasureBase.GetSpriteIdByName(TreasuresNames[i]);
			}
			// Random treasure sprite: the value times 100, rounded, modulo 7; 0.42 gives 42 % 7 =
			// 0, treasure1.
			TreasureBase.spriteId = TreasureIds[(int)(Mathf.Round(UnityEngine.Random.value * 100) % 7)];
		}
		pigAnimBase = (tk2dAnimatedSprite)gameObject.GetComponent(typeof(tk2dAnimatedSprite));
		// Every animation event is routed to PlayIdle.
		pigAnimBase.animationEventDelegate = PlayIdle;
		isAlive = true;
		isDying = false;
		isFalling = false;
		pigBase = (tk2dBaseSprite)transform.GetComponent(typeof(tk2dBaseSprite));
		hamSpriteId = pigBase.GetSpriteIdByName("ham_and_sausage");
		hitCounter = 0;
		escapeHeight = (Int32)(1536 * PanelManager.GetInstance().panelSizeRatio + 64);
	}

	public virtual void FixedUpdate()
	{
		// At or above the threshold the fall is over; isFalling makes the landing branch run once
		// per fall.
		if (transform.rigidbody.velocity.y >= PanicAtVelocity)
		{
			if (isFalling)
			{
				pigAnimBase.Stop();
				pigAnimBase.Play("blink");
				isFalling = false;
				GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array(new String[] { "PIG_FALLOVER1", "PIG_FALLOVER2", "PIG_FALLOVER3" }), false);
			}
		}
		else if (isAlive && !isFalling && !isBoss)
		{
			DetachTreasure();
			isFalling = true;
			pigAnimBase.Stop();
			pigAnimBase.Play("shocked4");
			GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array(new String[] { "PIG_FALL1", "PIG_FALL2", "PIG_DIES1", "PIG_DIES2", "PIG_DIES3", "PIG_DIES4", "PIG_DIES5", "PIG_DIES6", "PIG_DIES7" }), false);
		}
		if (transform.position.y > escapeHeight)
		{
			Destroy(gameObject);
		}
	}

	public virtual void DetachTreasure()
	{
		DetachTreasure(false);
	}

	/// <summary>
	/// With skull true the treasure is thrown sideways, otherwise up and back, at 1500 times the
	/// direction. The sprite is unparented and TreasureSprite cleared, so later calls do nothing.
	/// </summary>
	public virtual void DetachTreasure(bool skull)
	{
		if (TreasureSprite != null)
		{
			TreasureSprite.gameObject.AddComponent(typeof(Rigidbody));
			TreasureSprite.gameObject.rigidbody.mass = 1f;
			TreasureSprite.gameObject.rigidbody.useGravity = true;
			TreasureSprite.gameObject.rigidbody.drag = 2f;
			TreasureSprite.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			if (!skull)
			{
				TreasureSprite.gameObject.rigidbody.velocity = new Vector3(-0.3f, 1f, 0f) * 1500;
			}
			else
			{
				TreasureSprite.gameObject.rigidbody.velocity = new Vector3(-0.6f, 0f, 0f) * 1500;
			}
			TreasureSprite.gameObject.rigidbody.angularVelocity = new Vector3(0f, 0f, 7f);
			TreasureSprite.parent = null;
			((Treasure)TreasureSprite.GetComponent(typeof(Treasure))).Deactivate();
			TreasureSprite = null;
		}
	}

	public virtual void KillIt()
	{
		GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array(new String[] { "PIG_DIES1", "PIG_DIES2" }), false);
		KillIt(false);
	}

	/// <summary>
	/// Only the first call acts, because isAlive is cleared; withAnim also chooses the sideways
	/// skull throw.
	/// </summary>
	public virtual void KillIt(bool withAnim)
	{
		if (!isAlive)
		{
			return;
		}
		isAlive = false;
		DetachTreasure(withAnim);
		if (withAnim)
		{
			pigAnimBase.Stop();
			pigAnimBase.Play("die");
		}
	}

	/// <summary>
	/// A pig without an animated sprite gets the static ham frame instead. The parameterless KillIt
	/// then plays a death cry and kills without the die animation.
	/// </summary>
	public virtual void TurnIntoHam()
	{
		if (!isAlive)
		{
			return;
		}
		if (pigAnimBase != null)
		{
			pigAnimBase.Stop();
			pigAnimBase.Play("ham");
		}
		else
		{
			pigBase.spriteId = hamSpriteId;
		}
		KillIt();
	}

	public virtual void ShockThatPiggie()
	{
		if (isBoss || !isAlive)
		{
			return;
		}
		String clipName = ((UnityEngine.Random.value >= 0.5f) ? "shocked6" : "shocked5");
		pigAnimBase.Stop();
		pigAnimBase.Play(clipName);
	}

	/// <summary>
	/// A blinkstart event plays an idle sound about half the time; any other event on a non-boss
	/// returns it to blinking.
	/// </summary>
	public virtual void PlayIdle(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, Int32 frameNum)
	{
		if (!isAlive)
		{
			return;
		}
		if (frame.eventInfo == "blinkstart")
		{
			if (UnityEngine.Random.value * 10 <= 5)
			{
				GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array(new String[] { "PIG_IDLE1", "PIG_IDLE2", "PIG_IDLE3", "PIG_IDLE4", "PIG_IDLE5", "PIG_IDLE6", "PIG_IDLE7" }), false);
			}
		}
		else if (!isBoss)
		{
			pigAnimBase.Stop();
			pigAnimBase.Play("blink");
		}
	}

	public virtual void HitThePig()
	{
		if (!isAlive)
		{
			return;
		}
		// hitCounter stops at 3, so hits play shocked1, then shocked2, then shocked3 from then on.
		if (hitCounter < 3)
		{
			hitCounter++;
		}
		pigAnimBase.Stop();
		pigAnimBase.Play("shocked" + hitCounter);
	}

	public virtual void OnDestroy()
	{
		// i steps back after unparenting because the remaining children shift down one index.
		for (Int32 i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).tag == "particle")
			{
				transform.GetChild(i).parent = null;
				i--;
			}
		}
	}
}
