/*
 * Turns an active arrow into a burst of twelve child arrows on the first tap or click, after which
 * input is ignored. Update watches for input and calls SpawnChildren, which registers each spawned
 * child with AddChild and wires its reportToParent callback to ChildFinished.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

[System.Serializable]
public class ArrowMetalUpgraded : Arrow {
	
	public Transform childPrefab;
	private bool isTapped = false;
	
	// Use this for initialization
	public override void Start () {
		isTapped = false;
		base.Start();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (GameManager.GetInstance().State == GameManager.GameState.PAUSED) return;
		if(isTapped) return; //can only do once
		if (!isActive) return;
		
		if(Input.touchCount > 0)	//touch
		{
		   // if the touch phase is ending
		   if(Input.GetTouch(0).phase == TouchPhase.Ended)
		   		SpawnChildren();
		}
		
		//touch on simulator, no press
		if (Input.GetMouseButtonDown(0)) SpawnChildren();
		
	}

	public virtual void SpawnChildren() {
		// Set first so later Update calls return early and the burst happens once.
		isTapped = true;
		GameAudioManager.GetInstance().PlaySound("ARROW_SHURIKEN", false);

		for(int i = 0; i < 12; i++) {
			Transform newArrow = Instantiate(childPrefab, transform.position, Quaternion.identity) as Transform;
			// Angles i*30 give 0 to 330 degrees, an even ring around the z axis.
			Vector3 direction = (Quaternion.Euler(new Vector3(0,0, i*30)) * Vector3.right).normalized;
			// Speed is the child's ArrowSpeed minus up to 500, so an ArrowSpeed of 1500 gives 1000
			// to 1500.
			newArrow.rigidbody.velocity = direction * (((Arrow)newArrow.GetComponent(typeof(Arrow))).ArrowSpeed - UnityEngine.Random.value * 500);
			newArrow.rigidbody.angularVelocity = new Vector3(0, 0, UnityEngine.Random.value * 1000);
			AddChild();
			((Arrow)newArrow.GetComponent(typeof(Arrow))).reportToParent = new DelegateCallable((args) => ChildFinished((int)args[0], (int)args[1]));
		}
		
	}
}
