/*
 * Hands out touches by fingerId, so that each finger belongs to one tracker at a time. On each
 * frame Update tests new touches against the named colliders, gives a touch to the hit collider
 * with the lowest z and calls that collider's callback, or else makes an unclaimed touch the
 * global finger. Touches that end or are canceled fire their tracker's StartCallback and are
 * dropped, and the others refresh the stored Touch. StartTracking and StartTrackingWithCollider
 * claim untracked beginning touches, so their result can depend on whether Update has already run
 * this frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TouchManager :
	MonoBehaviour
{
	/// <summary>
	/// Active trackers keyed by fingerId; every claiming path skips a finger that is already here.
	/// </summary>
	private Dictionary<int, TouchTracker> touchLookup;

	private Dictionary<string, ButtonCollider> colliderLookup;

	/// <summary>
	/// fingerId of the touch claimed outside any button, or -1 when there is none.
	/// </summary>
	private int globalFingerId;

	[NonSerialized]
	private static TouchManager Instance;

	public TouchManager() :
		base()
	{
		this.touchLookup = new Dictionary<int, TouchTracker>();
		this.colliderLookup = new Dictionary<string, ButtonCollider>();
		this.globalFingerId = -1;
	}

	/// <summary>
	/// Null until an instance's Awake has run; a later instance replaces the earlier one.
	/// </summary>
	public static TouchManager GetInstance()
	{
		return TouchManager.Instance;
	}

	public virtual void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		TouchManager.Instance = this;
	}

	/// <summary>
	/// Returns the fingerId of the first beginning, untracked touch whose ray from the tk2dCamera
	/// hits coll within 1000 units, or -1.
	/// </summary>
	public virtual int StartTrackingWithCollider(Collider coll)
	{
		if (Input.touchCount > 0)
		{
			int count = Input.touchCount;
			for (int i = 0; i < count; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(Input.GetTouch(i).position);
					RaycastHit raycastHit;
					if (coll.Raycast(ray, out raycastHit, 1000f))
					{
						Touch touch = Input.GetTouch(i);
						if (!this.touchLookup.ContainsKey(touch.fingerId))
						{
							this.touchLookup.Add(touch.fingerId, new TouchTracker(touch));
							return touch.fingerId;
						}
					}
				}
			}
		}
		return -1;
	}

	public virtual int StartTracking()
	{
		if (Input.touchCount > 0)
		{
			int count = Input.touchCount;
			for (int i = 0; i < count; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					Touch touch = Input.GetTouch(i);
					if (!this.touchLookup.ContainsKey(touch.fingerId))
					{
						this.touchLookup.Add(touch.fingerId, new TouchTracker(touch));
						return touch.fingerId;
					}
				}
			}
		}
		return -1;
	}

	public virtual int GetGlobalFingerId()
	{
		return this.globalFingerId;
	}

	public virtual void StopTracking(int fingerId)
	{
		if (this.touchLookup.ContainsKey(fingerId))
		{
			this.touchLookup.Remove(fingerId);
		}
	}

	public virtual void SetCallbackForTracker(int fingerId, ICallable cbFn)
	{
		if (this.touchLookup.ContainsKey(fingerId))
		{
			this.touchLookup[fingerId].SetCallback(cbFn);
		}
	}

	/// <summary>
	/// An untracked finger yields default(Touch) instead of an error.
	/// </summary>
	public virtual Touch GetTouchForFingerId(int fingerId)
	{
		return !this.touchLookup.ContainsKey(fingerId) ? default(Touch) : this.touchLookup[fingerId].theTouch;
	}

	public virtual void Update()
	{
		if (Input.touchCount > 0)
		{
			int count = Input.touchCount;
			for (int i = 0; i < count; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					bool hitCollider = false;
					Touch touch = Input.GetTouch(i);
					Touch hitTouch = default(Touch);
					ButtonCollider hitButton = null;
					// The lowest z wins: with buttons hit at z 3 and z 7, the touch goes to the
					// one at 3. nearestZ keeps that z truncated to an int.
					int nearestZ = 10000;
					IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.colliderLookup.Values);
					while (enumerator.MoveNext())
					{
						ButtonCollider buttonCollider = (ButtonCollider) enumerator.Current;
						Ray ray = tk2dCamera.Instance.camera.ScreenPointToRay(Input.GetTouch(i).position);
						RaycastHit raycastHit;
						if (buttonCollider.theCollider.Raycast(ray, out raycastHit, 1000f) && !this.touchLookup.ContainsKey(touch.fingerId))
						{
							if (buttonCollider.theCollider.transform.position.z < nearestZ)
							{
								nearestZ = (int) buttonCollider.theCollider.transform.position.z;
								hitTouch = touch;
								hitButton = buttonCollider;
							}
							hitCollider = true;
						}
					}
					if (hitCollider)
					{
						this.touchLookup.Add(hitTouch.fingerId, new TouchTracker(hitTouch));
						hitButton.callbackFn.Call(new object[]
						{
							hitTouch
						});
					}
					else if (this.globalFingerId == -1)
					{
						this.touchLookup.Add(touch.fingerId, new TouchTracker(touch));
						this.globalFingerId = touch.fingerId;
					}
				}
				// Runs for every touch, including one just claimed above, whose Began phase falls
				// through to the refresh branch.
				int fingerId = Input.GetTouch(i).fingerId;
				if (this.touchLookup.ContainsKey(fingerId))
				{
					if (Input.GetTouch(i).phase == TouchPhase.Ended)
					{
						Debug.Log("[TOUCH MANAGER] Touch Ended, FingerID: " + fingerId + ", Time: " + Time.time);
						if (fingerId == this.globalFingerId)
						{
							this.globalFingerId = -1;
						}
						// The callback runs before removal, so it can still reach the tracker. On
						// Ended the stored Touch is the one from the last refresh, while the
						// canceled branch stores the canceled touch first.
						this.touchLookup[fingerId].StartCallback();
						this.touchLookup.Remove(fingerId);
					}
					else if (Input.GetTouch(i).phase == TouchPhase.Canceled)
					{
						Debug.Log("[TOUCH MANAGER] Touch CANCELLED, FingerID: " + fingerId);
						if (fingerId == this.globalFingerId)
						{
							this.globalFingerId = -1;
						}
						this.touchLookup[fingerId].theTouch = Input.GetTouch(i);
						this.touchLookup[fingerId].StartCallback();
						this.touchLookup.Remove(fingerId);
					}
					else
					{
						this.touchLookup[fingerId].theTouch = Input.GetTouch(i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false for a name already in use and keeps the first registration.
	/// </summary>
	public virtual bool RegisterCollider(string name, Collider collider, ICallable callbackFn)
	{
		bool registered = false;
		if (!this.colliderLookup.ContainsKey(name))
		{
			registered = true;
			this.colliderLookup.Add(name, new ButtonCollider(collider, callbackFn));
		}
		return registered;
	}

	public virtual void UnregisterCollider(string name)
	{
		if (this.colliderLookup.ContainsKey(name))
		{
			this.colliderLookup.Remove(name);
		}
	}
}
