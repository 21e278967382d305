/*
 * Drives the final boss, which starts by wandering between random points at z 100, each tween's
 * completion picking the next point inside the minX..maxX and minY..maxY box. OneBalloonDestroyed
 * counts balloon losses; once the count reaches two while ACTIVE, it stops the wander, sends the
 * boss away and starts other complexes, and RestartBoss later resumes the wander. With no balloons
 * left, the boss escapes on a capped tween while FixedUpdate shakes it and drops treasures, and
 * that tween's completion calls YouAreTheWinner. FinalEscape is a separate exit that ends in
 * garbage removal.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

[System.Serializable]
public class FinalBoss : BaseComplex {
		
	public FinalBossState state = FinalBossState.BECOME_ACTIVE;
	
	public float minX = -480;
	public float maxX = 484;
	public float minY = 420;
	public float maxY = 996;
	
	public Holoville.HOTween.Tweener theTween;
	
	private int destroyedBalls = 0;
	private bool escaping = false;
	
	private float shakeTimer = 0;
	private float elapsedTime = 0;
	
	public Transform[] treasures;
	public bool isDefeated;
	
	public virtual void Start() {
		
		SetNewPosition();
		state = FinalBossState.ACTIVE;
		escaping = false;
		isDefeated = false;
		
		GameAudioManager.GetInstance().PlaySound("ROTOR_LOOP", true);
	}
	
	public virtual void SetNewPosition() {
		// Random.value is 0 to 1, so a value of 0.5 gives x = -480 + 0.5 * 964 = 2 and y = 420 +
		// 0.5 * 576 = 708, travelled at 200 units per second.
		SetNewPosition( new Vector3(minX + Random.value * (maxX-minX), minY + Random.value * (maxY-minY), 100), true, 200);
	}
	
	public virtual void SetNewPosition(Vector3 newPos, bool loop, float speed) {
		
		// The duration is distance divided by speed, so 400 units at speed 200 take 2 seconds.
		float dist = Mathf.Abs(Vector3.Distance(this.transform.position,newPos));
		
		float newTime = dist/speed;
		
		// The loop goes on because OnComplete calls the random overload again, so the boss wanders
		// until theTween is killed.
		if(loop) theTween = HOTween.To(this.transform,newTime,new TweenParms().Prop("localPosition", newPos).OnComplete(() => SetNewPosition()).Ease(EaseType.EaseInOutSine));
		else theTween = HOTween.To(this.transform,newTime,new TweenParms().Prop("localPosition", newPos).Ease(EaseType.EaseInOutSine));
		
	}

	public virtual void RestartBoss() {
		// Without this guard, a second call would start another wander loop and another rotor
		// sound.
		if(state != FinalBossState.ACTIVE) {
			state = FinalBossState.ACTIVE;
			
			Vector3 temp = transform.localPosition;
			// z goes back to 100 because the exit in OneBalloonDestroyed leaves the boss at z 480.
			temp.z = 100;
			transform.localPosition = temp;
			
			SetNewPosition();
			
			GameAudioManager.GetInstance().PlaySound("ROTOR_LOOP", true);
		}
	}
	
	public virtual void OneBalloonDestroyed() {
		// A positive balloonCount means this is a normal hit; zero starts the defeat escape below.
		if(balloonCount > 0) {
			destroyedBalls++;
			if(destroyedBalls == 2 && state == FinalBossState.ACTIVE) {
				destroyedBalls = 0;
				state = FinalBossState.BECOME_INACTIVE;
				
				//bugfix mert nincs felkészülve játék végi dologra
				//tween-t meg le kell lőni
				if(theTween != null) {
					theTween.Kill();
					theTween = null;
					
					// This tween does not loop, so the boss stays at the exit point until
					// RestartBoss runs.
					SetNewPosition(new Vector3(-300, 1520, 480), false, 400);
					
					//Sound
					GameAudioManager.GetInstance().RemoveSource("ROTOR_LOOP", 4f);
					
					Spawn.GetInstance().StartComplexesInFinalBattle();
				}
				
				
			}
		}
		else {
			
			//bugfix mert nincs felkészülve játék végi dologra
			//tween-t meg le kell lőni
			if(theTween != null) {
				theTween.Kill();
				theTween = null;
				
				escaping = true;
				isDefeated = true;
				
				// Setting z to 100 first makes the distance below a flat move in the plane of the
				// exit point.
				transform.position = new Vector3(transform.position.x, transform.position.y, 100);
				
				Vector3 newPos = new Vector3(-300, 1520, 100);
		
				float dist = Mathf.Abs(Vector3.Distance(this.transform.position,newPos));
		
				// The speed is 80 and the time is capped at 6 seconds, so a distance of 800 gives
				// 10, which is cut to 6; the rotor sound fades over the same time.
				float newTime = dist/80;
				if(newTime > 6) newTime = 6;
				
				
				GameAudioManager.GetInstance().RemoveSource("ROTOR_LOOP", newTime);
				theTween = HOTween.To(this.transform,newTime,new TweenParms().Prop("localPosition", newPos).OnComplete(() => YouAreTheWinner()).Ease(EaseType.EaseInOutSine));
				
				// Coins are 30% of the daily score, rounded, so 1000 is logged as 300.
				FlurryAndroid.logEvent("day_41", new Dictionary<string,string>() {{"Coins",Mathf.RoundToInt(GameManager.GetInstance().dailyScore * 0.3f).ToString()},{"Megmaradt_tuzero",GameManager.GetInstance().GetFirepower().ToString()}}, false);
			}
		}
	}
	
	public virtual void FixedUpdate() {
		
		if(escaping && balloonCount == 0) {
			elapsedTime += Time.deltaTime;
			if(elapsedTime > shakeTimer) {
				//shake parameter
				shakeTimer = elapsedTime + 0.06f;
				
				Vector3 angles = transform.eulerAngles;
				// The tilt is a random angle from -1 to 1 degrees around z.
				angles.z = 1-Random.value*2;
				transform.eulerAngles = angles;
	
	
				if(Random.value > 0.5f) {
					// The index runs from 0 to 8, so treasures needs at least nine entries.
					int idx = Mathf.FloorToInt(Random.value*9);
							
					Transform temp = Transform.Instantiate(treasures[idx],
							new Vector3(Random.value * 2048,transform.position.y,110),Quaternion.identity) as Transform;
	
					// Each treasure gets a random spin from -1000 to 1000 and a drag of 3.
					temp.rigidbody.angularVelocity = new Vector3(0, 0, 1000 - Random.value*2000);
					temp.rigidbody.drag = 3;
					
				}
			}
		}
	}
	
	public virtual void YouAreTheWinner() {
		escaping = false;
		
		//submit score
		GameManager gm = GameManager.GetInstance();
		// A score is submitted only for a new high score when Swarm is initialized and logged in.
		if(gm != null && gm.newHighScore && Swarm.isInitialized() && Swarm.isLoggedIn()) {
			SwarmLeaderboard.submitScore(17075, gm.highScore * (1f));
			
		}
		
		PlayerPrefs.Save();
		
		//Remove ambient sounds
		((BackgroundManager) GameObject.Find("BackgroundManager").GetComponent(typeof(BackgroundManager))).RemoveAmbient();
		
		GameManager.GetInstance().LoadLevel("_winner");
	}
	
	
	//for battering
	public virtual void FinalEscape() {
		// escaping is set only if a tween was running, and FixedUpdate also needs balloonCount to
		// be zero.
		if(theTween != null) {
			theTween.Kill();
			theTween = null;
			
			escaping = true;
		}
		
		GameAudioManager.GetInstance().RemoveSource("ROTOR_LOOP", 3f);
		
		//Remove ambient sounds
		((BackgroundManager) GameObject.Find("BackgroundManager").GetComponent(typeof(BackgroundManager))).RemoveAmbient();
		
		// This 3 second tween is not stored in theTween, so a later Kill on that field does not
		// stop it.
		HOTween.To(this.transform,3,new TweenParms().Prop("localPosition", new Vector3(-300,1520,100)).OnComplete(() => GameManager.GetInstance().RemoveGarbage()).Ease(EaseType.EaseInOutSine));
	}
}
