/*
 * Moves a balloon upward at a speed scaled by the spawner, and keeps it between horizontal limits
 * with spring-like forces. Fire damage can be stacked on it and ticks once per second. When
 * destroyed, it plays a sound, hands its attachments to its parent complex, updates the complex
 * and any final boss, and releases attached arrows.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Balloon : MonoBehaviour {
	public float speed = 1f;
	public int HP = 1;
	public GameObject particle;
	public int initialHP = 1;
	public bool isMagic = false;
	public bool isBoss = false;
	public bool isFinalBoss = false;
	
	private float xVel;
	private Spawn Spawner;
	private int autoDamage = 0;
	private float timeToDamage;
	Boo.Lang.ICallable callbackFn;
	float leftLimit = 256f;
	float rightLimit = 1500f;
	private int escapeHeight = 30;
	
	private Rigidbody ballJoint;

	public virtual void Awake() {
		initialHP = HP;
		autoDamage = 0;
		// This is the height above which a boss balloon starts speeding up. It scales with the
		// panel size.
		escapeHeight = (int)(1536 * PanelManager.GetInstance().panelSizeRatio + 256);
		
		if (isBoss) rightLimit = 1250f;
		
		if (transform.GetChildCount() > 0) {
			// The first child's rigidbody is cached for SetMass.
			ballJoint = (Rigidbody)transform.GetChild(0).GetComponent(typeof(Rigidbody));
		}
	}
	
	public virtual void Start() {
		Spawner = Spawn.GetInstance();
		speed *= ((Spawn)GameObject.Find ("Spawner").GetComponent(typeof(Spawn))).GetSpeedMultiplier();
	}
	
	public virtual void FixedUpdate () {
		if (Spawner.currentPlayState != PlayState.PLAYING && 
			Spawner.currentPlayState != PlayState.BOSS && 
			Spawner.currentPlayState != PlayState.FINAL_BOSS && 
			Spawner.currentPlayState != PlayState.PRACTICE_GUN && 
			Spawner.currentPlayState != PlayState.PRACTICE_FLUFFY) return;
		
		// Each tick subtracts the summed damage and schedules the next tick one second later. A
		// hit that would bring HP to zero or below pops the balloon and calls the stored callback.
		if(autoDamage > 0 && !isFinalBoss && Time.fixedTime > timeToDamage) {
			if(HP - autoDamage > 0) {
				HP -= autoDamage;
				timeToDamage = Time.fixedTime + 1;
			} else { 
				HP = 0;
				if (!isBoss) ParticleFX.GetInstance().PlayParticleEffect("BALLEXPL_FIRE_AUTO", transform.position); else ParticleFX.GetInstance().PlayParticleEffect("BALLEXPL_BOSS", transform.position);
				DestroyBalloon();
				if(callbackFn != null) callbackFn.Call(new object[0]);
			}
		}
		
		if (isFinalBoss) return;
		
		xVel = rigidbody.velocity.x;
		if (isBoss) if (transform.localPosition.y > escapeHeight) speed += 1;
		// Vertical velocity is speed minus 80, so speed 100 rises at 20 times the master
		// multiplier. Horizontal velocity is left to the physics.
		rigidbody.velocity = new Vector3(xVel, (speed - 80f) * Spawner.masterSpeedMultiplier, 0);
		
		// The push grows with how far the balloon is past the limit: at x = 128 it is
		// (256-128)/256*100000, which is 50000 to the right.
		if(transform.position.x < leftLimit) rigidbody.AddForce(Vector3.right * (leftLimit - transform.position.x) / leftLimit * 100000);
		
		if(transform.position.x > rightLimit) {
			// This push is also divided by leftLimit: at 1628 with a limit of 1500 it is 50000 to
			// the left.
			Vector3 dodgeForce = Vector3.right * (transform.position.x - rightLimit) / leftLimit * 100000 * -1;
			rigidbody.AddForce(dodgeForce);
		}
	}
	
	public virtual void AddToAutoDamage (int hpPerSec, Boo.Lang.ICallable cbackFn) {
		// Only the first application sets the first tick and the callback. Later calls only add
		// damage per second.
		if(autoDamage == 0) {
			timeToDamage = Time.fixedTime + 1;
			callbackFn = cbackFn;
		}
		autoDamage += hpPerSec;
	}
	
	public virtual void DestroyBalloon() {
		if (initialHP < 2) {
			if (isMagic) GameAudioManager.GetInstance().PlaySound("BALLOONPOP_MAGIC", false); else GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array(new [] {"BALLOONPOP1", "BALLOONPOP2", "BALLOONPOP3", "BALLOONPOP4", "BALLOONPOP5", "BALLOONPOP2"}), false);
		} else {
			if (isBoss || isFinalBoss) GameAudioManager.GetInstance().PlaySound("BALLOONEXPL6", false); else GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array(new [] {"BALLOONEXPL1", "BALLOONEXPL2", "BALLOONEXPL3", "BALLOONEXPL4", "BALLOONEXPL5"}), false);
		}
		
		Transform parent = transform.parent;
		BaseComplex parentBase = (BaseComplex)parent.GetComponent(typeof(BaseComplex));
		
		// Each branch detaches the child it handles, so taking child 0 repeatedly empties the
		// list.
		while (transform.childCount != 0) {
			Transform child = transform.GetChild(0);
			if (child.tag != "particle") {
				if (child.tag == "join") child.rigidbody.mass = 1f;
				if (child.rigidbody != null) child.rigidbody.isKinematic = false;
				// Audio-clip children are destroyed. Other non-particle children move to the
				// balloon's parent and have their physics enabled.
				if (child.tag != "audioclip") child.parent = parent; else {
					child.parent = null;
					Destroy(child.gameObject);
				}
			} else {
				child.gameObject.SetActiveRecursively(false);
				child.parent = null;
			}

		}
		
		if (parentBase) {
			parentBase.DestroyABalloon();
			
			if (isFinalBoss){
				FinalBoss final = (FinalBoss)parent.GetComponent(typeof(FinalBoss));
				if (final != null) final.OneBalloonDestroyed();
			}
			
			// When the complex loses its last balloon (final boss excluded), its parent is moved
			// to z = -40 and the full-complex achievement is awarded.
			if (parentBase.balloonCount == 0 && !isFinalBoss){
				var newPosition = parent.position;
				newPosition.z = -40f;
				parent.position = newPosition;
				
				AchievementManager.GetInstance().FullComplex();
			}
		}
		
		if (Spawner != null)
			if (Spawner.currentPlayState == PlayState.PRACTICE_GUN) Spawner.IncreaseBalloonCounter();
		
		Destroy(gameObject);
	}
	
	public virtual void ReleaseArrows() {
		Component[] joints = gameObject.GetComponents(typeof(FixedJoint));
		for (int i = 0, j = joints.Length; i < j; i++) {
			FixedJoint ufJoint = (FixedJoint)joints[i];
			if (ufJoint.connectedBody != null) {
				// Each arrow attached by a joint is pushed away from the balloon, with random spin
				// whose sign depends on which side of the balloon it sits.
				Vector3 newForce = (transform.position - ufJoint.connectedBody.transform.position).normalized * -3000;
				ufJoint.connectedBody.rigidbody.AddForce(newForce);
				int torqueMultiplier = transform.position.x >= ufJoint.connectedBody.transform.position.x ? 300 : -300;
				ufJoint.connectedBody.rigidbody.AddTorque(0, 0, UnityEngine.Random.value * torqueMultiplier);
			}
		}
	}
	
	public virtual void OnDestroy() {
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).tag == "particle") {
				transform.GetChild(i).gameObject.SetActiveRecursively(false);
				transform.GetChild(i).parent = null;
				// Detaching shifts the later children down one index, so the same index is checked
				// again.
				i--;
			}
		}
		ReleaseArrows();
	}
	
	public virtual void SetMass(float theMass) {
		rigidbody.mass = theMass;
		// The cached child gets a tenth of the mass unless its mass is exactly 1.
		if (ballJoint != null && ballJoint.mass != 1) ballJoint.mass = theMass/10;
	}
}
