/*
 * Steers toward the nearest "pig"-tagged object whose Pig is not already dying, and sets its
 * isDying so other seekers pass it over. Within 25 units it kills the pig, plays a chewing sound
 * and hops for 1.5 seconds, then spawns endParticle and destroys itself. With no target it drifts
 * right and up while retrying the search, and after 10 seconds it ends the same way.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Skull :
	MonoBehaviour
{
	public Transform endParticle;

	private Transform targetPig;

	private GameObject[] allPigs;

	private Vector3 startPos;

	private float distance;

	private float startTime;

	private float birthTime;

	/// <summary>
	/// Units per second along the lerp, so a target 500 units away is reached 0.5 seconds after
	/// startTime.
	/// </summary>
	private float speed = 1000f;

	private bool eating;

	private float eatingFinished;

	private float jumpAnimTimer;

	public Skull() :
		base()
	{
	}

	public virtual void Awake()
	{
		this.GetClosestPig();
		this.birthTime = Time.fixedTime;
	}

	public virtual void FixedUpdate()
	{
		if (this.targetPig != null)
		{
			// Progress divides travel by the distance measured when the target was picked, while
			// the end point follows the pig's current position; Vector3.Lerp clamps progress at 1,
			// so the skull then stays on the pig.
			float travelled = (Time.fixedTime - this.startTime) * this.speed;
			float progress = travelled / this.distance;
			Vector3 position = Vector3.Lerp(this.startPos, this.targetPig.position, progress);
			position.z = -20;
			base.transform.position = position;
			if (Vector3.Distance(base.transform.position, this.targetPig.position) < 25)
			{
				if (!this.eating)
				{
					this.eating = true;
					this.eatingFinished = Time.fixedTime + 1.5f;
					((Pig) this.targetPig.GetComponent(typeof(Pig))).KillIt(true);
					GameAudioManager.GetInstance().PlaySound("SKULL_CHEWING", false);
				}
				else
				{
					if (Time.fixedTime > this.eatingFinished)
					{
						this.targetPig = null;
						UnityEngine.Object.Instantiate(this.endParticle, base.transform.position, Quaternion.identity);
						UnityEngine.Object.Destroy(base.gameObject);
					}
					// The hop raises y by 15 once every 0.1 seconds, and the next step's lerp puts
					// the skull back on the pig, which makes it bounce.
					if (Time.fixedTime > this.jumpAnimTimer)
					{
						this.jumpAnimTimer = Time.fixedTime + 0.1f;
						float y = base.transform.position.y + 15;
						Vector3 jumpPos = base.transform.position;
						jumpPos.y = y;
						base.transform.position = jumpPos;
					}
				}
			}
		}
		else
		{
			// Destroy takes effect at the end of the frame, so the drift below still runs this
			// step.
			if (!this.GetClosestPig())
			{
				UnityEngine.Object.Instantiate(this.endParticle, base.transform.position, Quaternion.identity);
				UnityEngine.Object.Destroy(base.gameObject);
			}
			// Each step adds 10 to x and 5 to y, until x reaches 2200 or y reaches 1600.
			if (base.transform.position.x < 2200)
			{
				if (base.transform.position.y < 1600)
				{
					float x = base.transform.position.x + 10f;
					Vector3 rightPos = base.transform.position;
					rightPos.x = x;
					base.transform.position = rightPos;
					float y = base.transform.position.y + 5f;
					Vector3 upPos = base.transform.position;
					upPos.y = y;
					base.transform.position = upPos;
				}
			}
		}
	}

	public virtual bool GetClosestPig()
	{
		// Returns false only once the 10-second window after Awake has passed; finding no pig
		// still returns true, so FixedUpdate keeps retrying.
		if (Time.fixedTime > this.birthTime + 10f)
		{
			return false;
		}
		this.allPigs = UnityEngine.GameObject.FindGameObjectsWithTag("pig");
		this.targetPig = null;
		this.eating = false;
		this.eatingFinished = 0;
		if (this.allPigs.Length > 0)
		{
			// A pig 100000 or more units away is never chosen.
			float closest = 100000;
			for (int i = 0; i < this.allPigs.Length; i++)
			{
				float pigDistance = Vector3.Distance(base.transform.position, this.allPigs[i].transform.position);
				if (pigDistance < closest && !((Pig) this.allPigs[i].GetComponent(typeof(Pig))).isDying)
				{
					closest = pigDistance;
					this.targetPig = this.allPigs[i].transform;
				}
			}
			if (this.targetPig != null)
			{
				this.startPos = base.transform.position;
				this.distance = Vector3.Distance(base.transform.position, this.targetPig.position);
				this.startTime = Time.fixedTime;
				((Pig) this.targetPig.GetComponent(typeof(Pig))).isDying = true;
			}
		}
		return true;
	}
}
