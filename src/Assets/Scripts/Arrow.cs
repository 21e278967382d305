/*
 * Handles a fired projectile's collisions. It pops or damages balloons, scores hits on pigs,
 * flies, shields and other targets, and sticks to what it hits with a `FixedJoint` so it falls
 * along with it. Each arrow counts its own `balloonsDestroyed` and `goodHits`. When it welds or is
 * destroyed, it sends these to a parent through `reportToParent`, or, with no parent, to `Spawn`'s
 * accuracy check and the combo achievements. An arrow with spawned children tracks them through
 * `AddChild` and `ChildFinished`, and is parked at z=1500 rather than destroyed while children are
 * outstanding. `FixedUpdate` removes arrows that leave the play area.
 */
using UnityEngine;

[System.Serializable]
public class Arrow : MonoBehaviour
{
	/// <summary>
	/// Chooses the damage rules and the pop effect: fireball destroys a balloon in one hit, and
	/// fire adds damage over time.
	/// </summary>
	public ArrowTypes type;
	/// <summary>
	/// Both damage per hit and the budget for piercing: popping a balloon spends that balloon's HP,
	/// and the arrow keeps flying while some HP is left.
	/// </summary>
	public int HP = 1;
	public int HpPerSec;
	/// <summary>
	/// Cleared once the arrow welds or is destroyed; an inactive arrow deals no damage and scores
	/// nothing.
	/// </summary>
	public bool isActive = true;
	public float ArrowSpeed = 3;
	public string clipId;
	/// <summary>
	/// Set on child arrows and called with (balloonsDestroyed, goodHits). `Awake` nulls it, so it
	/// must be assigned after `Awake`.
	/// </summary>
	public Boo.Lang.ICallable reportToParent;
	/// <summary>
	/// True while a fire arrow waits for its balloon's damage-over-time callback; the bounds check
	/// is skipped so the arrow survives until `FireArrowCallback`.
	/// </summary>
	bool isCallbacActive;
	public Transform scoreLabel;
	int scoreToAdd;
	/// <summary>
	/// Kept so `FireArrowCallback` can score the balloon later with the HP it had when hit.
	/// </summary>
	int balloonHPBeforeHit;
	
	public int nrOfChildren;
	public int childrenFinished;
	public bool isDestroyed;
	
	protected int balloonsDestroyed;
	
	int goodHits;
	int escapeHeight;
	
	public virtual void Awake ()
	{
		//For children Spawning
		reportToParent = null;
		isDestroyed = false;
		nrOfChildren = 0;
		childrenFinished = 0;
		isCallbacActive = false;
		// The top exit line scales with the panel: a ratio of 1 gives 1600, and a ratio of 0.5
		// gives 832.
		escapeHeight = (int) (1536 * PanelManager.GetInstance().panelSizeRatio + 64);
	}
	
	public virtual void Start ()
	{
		balloonsDestroyed = 0;
		goodHits = 0;
	}
	
	
	public virtual void FixedUpdate ()
	{
		if (isCallbacActive)
				return;
		
		if (this.transform.position.x < 0 || this.transform.position.y < 0 || this.transform.position.x > 2048 || this.transform.position.y > escapeHeight)
		{
			// An active arrow that leaves without popping anything counts as a miss and resets the
			// multiplier.
			if (balloonsDestroyed == 0 && isActive)
				GameManager.GetInstance().ResetScoreMultiplier();
			DestroyThisArrow();
		}
	}
	
		
	public virtual void OnTriggerEnter (Collider collision)
	{
		Debug.Log("Collider: " + collision.gameObject.name + ", Tag: " + collision.gameObject.tag);
		// Reset on each collision so that only this hit's score is added at the end.
		scoreToAdd = 0;
		
		if (collision.gameObject.tag == "balloon" && isActive)
		{
			if (type == ArrowTypes.fireball) //it will explode and destroy everything on its way with only 1 hit
			{
				// Scores the balloon's remaining HP times 200 (3 HP gives 600), and the fireball
				// is removed on its first balloon.
				scoreToAdd = ((Balloon)collision.gameObject.GetComponent(typeof(Balloon))).HP * 200;
				BalloonDestroyed (collision.gameObject);
				DestroyThisArrow();
			}
			else
			{
				// Counted before the HP check, so even a balloon already at 0 HP counts as a good
				// hit.
				goodHits ++;
				
				balloonHPBeforeHit = ((Balloon)collision.gameObject.GetComponent(typeof(Balloon))).HP;
				
				if (balloonHPBeforeHit > 0)
				{
					
					// The balloon pops when arrow HP is at least balloon HP. An arrow with 3
					// against a balloon with 2 pops it and flies on with 1; with 2 against 2 it
					// pops the balloon and the arrow is destroyed.
					if (balloonHPBeforeHit - HP <= 0) //ballon will pop
					{
						Debug.Log("BALLOON HP: " + balloonHPBeforeHit);
						((Balloon)collision.gameObject.GetComponent(typeof(Balloon))).HP = 0;
						balloonsDestroyed ++;
						
						if (HP - balloonHPBeforeHit <= 0)//arrow will destroy ballon
							DestroyThisArrow();
						else //arrow will continue to next Ballon
							HP = HP - balloonHPBeforeHit;
						
						BalloonDestroyed(collision.gameObject);
						AchievementManager.GetInstance().BallonShoot(type);
						
					}
					else 
					{
						//Hit the balloon
						((Balloon)collision.gameObject.GetComponent(typeof(Balloon))).HP = ((Balloon)collision.gameObject.GetComponent(typeof(Balloon))).HP - HP;
						GameAudioManager.GetInstance().PlaySound("IMPACT_BALLOON", false);
						
						//Apply AutoDamage for Fire
						if (type == ArrowTypes.fire)
						{
							((Balloon)collision.gameObject.GetComponent(typeof(Balloon))).AddToAutoDamage(HpPerSec, new BooCallable(FireArrowCallback));
							// Stops `FixedUpdate` from removing the arrow before the balloon
							// reports back.
							isCallbacActive = true;
							
						}
						
						//Create GAS EFFECT
						Vector3 hitPoint = collision.ClosestPointOnBounds(this.transform.position);
						// Direction from the balloon's centre to the hit point; its angle in
						// degrees orients the gas-leak effect.
						Vector3 dif = (hitPoint - collision.gameObject.transform.position).normalized; 
						
						// For the final boss, the effect and the arrow are moved to fixed depths.
						if (((Balloon)collision.gameObject.GetComponent(typeof(Balloon))).isFinalBoss)
						{
							hitPoint.z = 80;
							this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 102);
						}
						
						//Create the particle effect		
						ParticleFX.GetInstance().PlayParticleEffect("GAS_LEAK", hitPoint, (Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg), collision.gameObject.transform);
						GameAudioManager.GetInstance().PlaySound("IMPACT_GASLEAK", collision.gameObject, false);

						// A balloon that is damaged but not popped keeps the arrow stuck in it.
						WeldArrow(collision);
					}
					
					// Uses the multiplier before it is increased; a balloon with 2 HP at
					// multiplier 1.5 gives round(150) = 150. This applies to pops and plain damage
					// hits alike.
					scoreToAdd = (int) Mathf.Round(balloonHPBeforeHit * 50 * GameManager.GetInstance().scoreMultiplier);
					GameManager.GetInstance().IncreaseScoreMultiplier();
				}//ballon HP is more than 0
			}
		}
		else if (collision.gameObject.tag != "arrow")
		{
			// Fly and shield hits are handled below, and trigger areas and joins are ignored here.
			if (collision.gameObject.tag != "triggerarea" && isActive && collision.gameObject.tag != "fly" && collision.gameObject.tag != "shield" && collision.gameObject.tag != "join" ) 
			{
				// Other targets score 5 per arrow HP; obstacles score nothing and push the arrow
				// to z=-57.
				if (collision.gameObject.tag != "obstacle")
					scoreToAdd = 5 * HP;
				else 
				{
					this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -57);
				}
				
				if (collision.gameObject.tag == "pig")
				{
					// A pig falling faster than 800 units per second downward scores 50 per HP
					// instead of 10, replacing the base 5 per HP.
					if (collision.gameObject.transform.rigidbody.velocity.y < -800)
					{
						scoreToAdd = 50 * HP;
						AchievementManager.GetInstance().FallingPigShot();
						
					}
					else
					{
						scoreToAdd = 10 * HP;
						AchievementManager.GetInstance().PigShoot();
					}
					
					if (((Pig)collision.gameObject.GetComponent(typeof(Pig))).isAlive)//first hit, thus start animation, sounds and smoke
					{
						GameAudioManager.GetInstance().PlaySound("IMPACT_PIG", false);
						GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array {"PIG_HIT1", "PIG_HIT2", "PIG_HIT3"}, false);
						
						if (GameManager.GetInstance().dayCount > 2) //no fluffy on tutorial
						{
							GameAudioManager.GetInstance().PlaySound("FLUFFY_PIGHIT", false);
							Fluffy.GetInstance().PlayClip(new UnityScript.Lang.Array {"laugh1", "laugh2"});
						}
						
						((Pig)collision.gameObject.GetComponent(typeof(Pig))).HitThePig();
					}
					
					// Fire and fireball turn the pig into ham, and only fire counts this as a good
					// hit.
					if (type == ArrowTypes.fire || type == ArrowTypes.fireball) //WILL IT TURN IT INTO HAM?
					{
						if (type == ArrowTypes.fire)
							goodHits ++;
							
						((Pig)collision.gameObject.GetComponent(typeof(Pig))).TurnIntoHam();
					}
					else //OR START THE BLEEDING PROCESS
					{
						if (GameManager.GetInstance().violence == 1 && ((Pig)collision.gameObject.GetComponent(typeof(Pig))).isAlive)
						{
							ParticleFX.GetInstance().PlayParticleEffect("BLOOD_FOUNTAIN", collision.ClosestPointOnBounds(this.transform.position), this.transform.eulerAngles.z, collision.gameObject.transform);
						}
					}
				}//PIG STUFF
				else
				{
					//other impact sound
					GameAudioManager.GetInstance().PlaySound("IMPACT_OTHER", false);
				}
				
				// Pigs, obstacles and other surfaces all keep the arrow stuck in them.
				WeldArrow(collision);
			}
			
			// A fly counts only while alive; hitting one destroys the arrow.
			if (collision.gameObject.tag == "fly" && isActive && ((Fly)collision.gameObject.GetComponent(typeof(Fly))).StillAlive())
			{
				goodHits ++; //This is the only case where Fly counts as Good Hit, but if its ALREADY dead will count as miss
				((Fly)collision.gameObject.GetComponent(typeof(Fly))).KillIt();
				ParticleFX.GetInstance().PlayParticleEffect("FLY_HIT", collision.gameObject.transform.position, 0, null);
				DestroyThisArrow();
			}
			
			// If arrow HP is at least the shield's HP, both are destroyed. Otherwise the shield
			// loses HP and the arrow sticks to it, with the same reporting as `WeldArrow` but
			// without combos or a counter reset.
			if (collision.gameObject.tag == "shield" && isActive)
			{
				goodHits ++;
				int shieldHP = ((Shield)collision.gameObject.GetComponent(typeof(Shield))).HP;
				GameAudioManager.GetInstance().PlaySound(((Shield)collision.gameObject.GetComponent(typeof(Shield))).soundId, false);
				//Check if shield will be destroyed
				if (shieldHP - HP <= 0)
				{
					((Shield)collision.gameObject.GetComponent(typeof(Shield))).HP = 0;
					((Shield)collision.gameObject.GetComponent(typeof(Shield))).DestroyShield();
					DestroyThisArrow();
				}
				else
				{ //Shield will not be destroyed
				
					((Shield)collision.gameObject.GetComponent(typeof(Shield))).HP = ((Shield)collision.gameObject.GetComponent(typeof(Shield))).HP - HP;
					
					FixedJoint Weld = (FixedJoint) collision.gameObject.AddComponent(typeof(FixedJoint));
					
					Weld.connectedBody = this.gameObject.rigidbody;
							
					this.rigidbody.velocity = new Vector3(0,0,0);
					
					if (reportToParent != null) //Report to Parent, or count the hit, as a welded arrow does
						reportToParent.Call(new object[] { balloonsDestroyed,  goodHits });
					else if (type != ArrowTypes.fireball)
						Spawn.GetInstance().CheckAccuracy(goodHits);
							
					isActive = false;
					
					this.gameObject.rigidbody.useGravity = true;
					this.rigidbody.isKinematic = false;
				}
				
			}
			
			
			// Any non-balloon collision while this arrow has popped nothing resets the multiplier.
			if (balloonsDestroyed == 0)
				GameManager.GetInstance().ResetScoreMultiplier();
				
		}//This is not an arrow, so if its something else will check
	
		//Do the score
		if (scoreToAdd != 0)
			AddScoreWithLabel(scoreToAdd, new Vector3(this.transform.position.x, this.transform.position.y,-25));
	}
	
	
		
	/// <summary>
	/// Picks the pop effect from the balloon's initial HP, its magic flag and the arrow type, with
	/// bosses overriding. For example, initial HP 3 with a shuriken gives the shuriken effect. If
	/// nothing matches, such as a big balloon hit by a fireball, no effect plays, but the balloon
	/// is still destroyed.
	/// </summary>
	public virtual void BalloonDestroyed (GameObject ball)
	{
		
		Balloon balloon = (Balloon) ball.GetComponent(typeof(Balloon));
		string balloonType = string.Empty;
		
		if (balloon.initialHP == 1)
		{
			balloonType = "BALLEXPL_SMALL";
			if (balloon.isMagic)
				balloonType = "BALLEXPL_MAGIC";
		}
		if (balloon.initialHP > 1)
		{
			if (type == ArrowTypes.normal || type == ArrowTypes.multi || type == ArrowTypes.fire)
				balloonType = "BALLEXPL_BIG_NORM_MULTI";
			if (type == ArrowTypes.heavy || type == ArrowTypes.metal)
				balloonType = "BALLEXPL_HEAVYMETAL";
			if (type == ArrowTypes.shuriken)
				balloonType = "BALLEXPL_SHURIKEN";
		}
		
		if (balloon.isBoss || balloon.isFinalBoss)
			balloonType = "BALLEXPL_BOSS";
		
		if (balloonType != string.Empty)
			ParticleFX.GetInstance().PlayParticleEffect(balloonType, ball.transform.position, 0, null);
		
		balloon.DestroyBalloon();
	}
	
	
	/// <summary>
	/// Runs through the callable given to the balloon's damage over time. It scores with the HP
	/// stored at the hit and the multiplier at that moment, then removes the arrow.
	/// </summary>
	public virtual void FireArrowCallback ()
	{
		AddScoreWithLabel((int)Mathf.Round(balloonHPBeforeHit * 50 * GameManager.GetInstance().scoreMultiplier), new Vector3(this.transform.position.x, this.transform.position.y, -25));
		AchievementManager.GetInstance().BallonShoot(ArrowTypes.fire);
		DestroyThisArrow();
	}
	
	/// <summary>
	/// Called for each child that ends; its totals join this arrow's, and `DestroyThisArrow`
	/// compares `childrenFinished` with `nrOfChildren`.
	/// </summary>
	public virtual void ChildFinished (int balloonsDestroyedByChild, int goodHitsByChild)
	{
		childrenFinished ++;
		balloonsDestroyed += balloonsDestroyedByChild;
		goodHits += goodHitsByChild;
	}
	public virtual void AddChild ()
	{
		nrOfChildren ++;
	}
	
	
	/// <summary>
	/// Adds to the score and spawns a yellow label that rises 150 units in one second and fades in
	/// 0.9 s; `Commit` on each update makes the colour change show. The label is destroyed when the
	/// rise ends.
	/// </summary>
	public virtual void AddScoreWithLabel (int score, Vector3 pos)
	{
		GameManager.GetInstance().AddToScore(score);
			
		Transform label = (Transform) GameObject.Instantiate(scoreLabel, pos, Quaternion.identity);
		tk2dTextMesh label_text = (tk2dTextMesh) label.gameObject.GetComponent(typeof(tk2dTextMesh));
		label_text.text = score.ToString();
		label_text.color = Color.yellow;
		label_text.Commit();
		
		Holoville.HOTween.HOTween.To(label, 1.0f, new Holoville.HOTween.TweenParms().Prop("position", new Vector3 (label.position.x, label.position.y + 150, -25)).OnComplete(() => {
			GameObject.Destroy(label.gameObject);}));
		Holoville.HOTween.HOTween.To(label_text, 0.9f, new Holoville.HOTween.TweenParms().Prop("color", new Color (1.0f, 1.0f, 0.0f, 0.0f)).OnUpdate(() => {
			label_text.Commit();}));
		
	}
	
	/// <summary>
	/// Climbs the parents until one has a rigidbody and joins the arrow to it. It then reports the
	/// arrow's stats, deactivates it and lets it fall under gravity.
	/// </summary>
	public virtual void WeldArrow (Collider collision)
	{
		Transform weldTarget = collision.gameObject.transform;
		
		while (weldTarget.transform.rigidbody == null)
		{
			weldTarget = weldTarget.transform.parent;
		}
					
		FixedJoint Weld = (FixedJoint) weldTarget.gameObject.AddComponent(typeof(FixedJoint));
					
		Weld.connectedBody = this.gameObject.rigidbody;
		this.rigidbody.velocity = new Vector3(0,0,0);
		
		if (reportToParent != null) //Report to Aprent
			reportToParent.Call(new object[] { balloonsDestroyed,  goodHits });
		else
			if (type != ArrowTypes.fireball) //fireball doesnt count as GOOD HIT as it will destroy anything around by itself. If it wasnt for Fireball will check the GoodHits
				Spawn.GetInstance().CheckAccuracy(goodHits);
			
		isActive = false;
		
		this.gameObject.rigidbody.useGravity = true;
		
		this.rigidbody.isKinematic = false;
		
		TrickShots();
		
		// Clearing the counter stops a later `DestroyThisArrow` from awarding the same combo
		// again.
		balloonsDestroyed = 0;
	}

	/// <summary>
	/// Awards one combo achievement for the count of balloons popped: 2 to 7 each have their own, 8
	/// or more give the octuple, and 0 or 1 give none.
	/// </summary>
	public virtual void TrickShots ()
	{
		if (balloonsDestroyed >= 8) //COMBOs
			AchievementManager.GetInstance().OctupleCombo();
		
		if (balloonsDestroyed == 7)
			AchievementManager.GetInstance().SeptupleCombo();
	
		if (balloonsDestroyed == 6)
			AchievementManager.GetInstance().HextupleCombo();
		
		if (balloonsDestroyed == 5)
			AchievementManager.GetInstance().QuintupleCombo();
	
		if (balloonsDestroyed == 4)
			AchievementManager.GetInstance().QuadCombo();
		
		if (balloonsDestroyed == 3)
			AchievementManager.GetInstance().TripleCombo();
		
		if (balloonsDestroyed == 2)
			AchievementManager.GetInstance().DoubleCombo();
	}
	
	/// <summary>
	/// An active arrow with a parent reports to it first. When no children are outstanding, a
	/// parentless, non-fireball arrow checks accuracy and combos before it is destroyed; otherwise
	/// the arrow is parked at z=1500.
	/// </summary>
	public virtual void DestroyThisArrow ()
	{
		if (isActive && reportToParent != null)
			reportToParent.Call(new object[] { balloonsDestroyed,  goodHits });
		
		//make the parent know that one child is gone
		if (nrOfChildren == childrenFinished)
		{
			if (type != ArrowTypes.fireball && reportToParent == null) //if parent doesnt exist, will count by itself, one by one
			{
				// z=1500 marks an arrow parked by an earlier call, so its accuracy is still
				// checked even though `isActive` was cleared then.
				if (isActive || this.transform.position.z == 1500) //Fireball must not call Check accuracy
					Spawn.GetInstance().CheckAccuracy(goodHits);
				
				TrickShots();
			}
			
			//if there is no child, will erase itself form the screen
			isActive = false;
			GameObject.Destroy(this.gameObject);
		}
		else
		{	//will send all the arrow to far back, and as soon as all the children are destroyed it will call its parent
			isActive = false;
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 1500);
		}
	}
	

}
