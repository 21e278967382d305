/*
 * Runs a bomb arrow that explodes when its timer expires or when the player taps or clicks, then
 * removes itself. The explosion collects every object with one of five tags and handles each one
 * that is closer than 400 units by its tag: physics objects are pushed away, pigs are also hammed
 * or shocked, flies are killed, and balloons take damage and award score. The score multiplier,
 * balloon count and trick shots come from the Arrow base, and the arrow object is destroyed at the
 * end of the explosion.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

[System.Serializable]
public class ArrowWithBomb : Arrow {
	
	public float timer = 3;
	public Transform explosionFX;
	
	private bool isExploded = false;
	private List<GameObject> allGameobjects;
	private string[] allTags;
	private float explosionTime;
	public override void Start () {
		isExploded = false;
		base.Start();
		allTags = new [] {"pig", "balloon", "platform", "bosspig", "fly"};
		// The fuse is an absolute deadline measured from level load, so with timer 3 an arrow
		// started at 10.0 s explodes on the first Update after 13.0 s.
		explosionTime = Time.timeSinceLevelLoad + (timer * 1);
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The fuse is checked before the pause, exploded and active checks, so it can fire even
		// when those checks would return.
		if (Time.timeSinceLevelLoad > explosionTime) ExplodeThatBastards();
		if (GameManager.GetInstance().State == GameManager.GameState.PAUSED) return;
		if(isExploded) return; //can only do once
		if (!isActive) return;
		
		if(Input.touchCount > 0 && !isExploded)	//touch
		{
		   // if the touch phase is ending
		   if(Input.GetTouch(0).phase == TouchPhase.Ended)
		   		ExplodeThatBastards();
		}
		
		//touch on simulator, no press
		if (Input.GetMouseButtonDown(0)) ExplodeThatBastards();
		
	}
	
	public virtual void ExplodeThatBastards() {
		isExploded = true;
		ParticleFX.GetInstance().PlayParticleEffect("BOMB_EXPLOSION", transform.position);
		GameAudioManager.GetInstance().PlaySound("BALLOONEXPL6", false);
		allGameobjects = FindGameObjectsWithTags (allTags);
		if (allGameobjects.Count > 0) {
			foreach (UnityEngine.GameObject gameObj in allGameobjects) {
				float dist = Vector3.Distance(transform.position, gameObj.transform.position);
				if(dist < 400) {
					if(gameObj.rigidbody != null) {
						// The vector runs from the object toward the bomb, so multiplying by a
						// negative number pushes the object away with a magnitude of 500000.
						Vector3 newForce = (transform.position - gameObj.transform.position).normalized * -500000;
						
						if(gameObj.tag == "pig") {
							// Pigs get a fifth of the push, which is 100000, and are hammed when
							// closer than 250 units and only shocked from 250 to 400 units.
							newForce /= 5;
							if(dist < 250) gameObj.GetComponent<Pig>().TurnIntoHam(); else gameObj.GetComponent<Pig>().ShockThatPiggie();
						}
						
						gameObj.rigidbody.AddForce(newForce);
					}
					if (gameObj.tag == "fly") {
						gameObj.GetComponent<Fly>().KillIt();
					}
					
					if (gameObj.tag == "balloon") {
						// Damage falls off with distance in 100-unit bands and ranges from 1 to 4:
						// at 150 units ceil(2.5) gives 3, and at 399 units ceil(0.01) gives 1.
						int damage = Mathf.CeilToInt((400 - dist)/100);
						int oldHP = gameObj.GetComponent<Balloon>().HP;
						int newScore = 0;
						if(oldHP > 0) {
							if(oldHP - damage <= 0) {
								gameObj.GetComponent<Balloon>().HP = 0;
								balloonsDestroyed++;
								if (Spawn.GetInstance().currentPlayState != PlayState.BOSS) {
									if (gameObj.GetComponent<Balloon>().initialHP > 1) ParticleFX.GetInstance().PlayParticleEffect("BALLEXPL_BOMBROCKET", gameObj.transform.position); else
									ParticleFX.GetInstance().PlayParticleEffect("BALLEXPL_SMALL", gameObj.transform.position);
								} else ParticleFX.GetInstance().PlayParticleEffect("BALLEXPL_BOSS", gameObj.transform.position);
								gameObj.GetComponent<Balloon>().DestroyBalloon();
								AchievementManager.GetInstance().BallonShoot(type);
							} else gameObj.GetComponent<Balloon>().HP = gameObj.GetComponent<Balloon>().HP - damage;
							
							// Score is based on the HP before the hit whether or not the balloon
							// pops, so with oldHP 3 and multiplier 2 it is 300, and each balloon
							// hit raises the multiplier for the next one.
							newScore = Mathf.RoundToInt(oldHP * 50 * GameManager.GetInstance().scoreMultiplier);
							GameManager.GetInstance().IncreaseScoreMultiplier();
							AddScoreWithLabel(newScore, new Vector3(gameObj.transform.position.x, gameObj.transform.position.y, -25f));
						}
						
					}
				}
			}
		}
		
		// If no balloon has been destroyed, the multiplier resets. This also covers blasts that
		// only damaged balloons.
		if (balloonsDestroyed == 0) GameManager.GetInstance().ResetScoreMultiplier();
		
		TrickShots();

		Destroy(gameObject);
		
	}
	
	/// <summary>
	/// Concatenates the results of one tag lookup per entry, in the order of the array, so an
	/// object appears once per matching entry and an empty array gives an empty list.
	/// </summary>
	public virtual List<GameObject> FindGameObjectsWithTags (String[] tags) {
		List<GameObject> gameObjects = new List<GameObject>();
		for (var i = 0; i < tags.Length; i++) {
			GameObject[] gameObjectArray = GameObject.FindGameObjectsWithTag(tags[i]);
			gameObjects.AddRange(gameObjectArray);
		}
		return gameObjects;
	}

}
