/*
 * Runs the level's spawning and flow as a state machine stepped in FixedUpdate. While the
 * GameManager reports PLAYING, elapsedTime advances, and currentPlayState decides whether to spawn
 * complexes, addons and flies, launch the daily or final boss, or wrap up the day. The timers
 * nextUnit, nextAddon, nextFly and nextMinute are elapsedTime targets that ResetDay rewinds, so
 * ResetDay must run before each day. Shot results reported through CheckAccuracy move a gear index
 * that sets masterSpeedMultiplier, which divides the unit intervals. Other scripts reach the
 * active instance through GetInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using System.Xml.Serialization;
using Boo.Lang.Runtime;
using UnityRunTime = UnityScript.Lang.UnityRuntimeServices;

[Serializable]
public class Spawn : MonoBehaviour {
	public float masterSpeedMultiplier = 1.0f;
	public float[] gearbox;
	/// <summary>
	/// Index into gearbox. GearUp and GearDown keep it within 0 to 3, so gearbox needs at least
	/// four entries.
	/// </summary>
	public int currentGear = 2;
	/// <summary>
	/// Ring buffer of the last ten shot outcomes, with 1 for a hit and 0 for a miss, filled by
	/// CheckAccuracy.
	/// </summary>
	private int[] accuracy;
	private int shootCounter;
	public PlayState currentPlayState = PlayState.PAUSED;
	public Transform[] complexes;
	public Transform addon;
	public Transform fly;
	public DayPrefs[] DayDefaults;
	public float flyRateMin = 15.0f;
	public float flyRateMax = 25.0f;
	public bool kingOnScreen;
	/// <summary>
	/// Deadline for the final boss fight; ResetDay replaces this default with the day length.
	/// </summary>
	private float finalBossTime = 90.0f;
	private int complexesStarted;
	private GameManager Manager;
	private float nextUnit;
	private float nextAddon = 1000.0f;
	private float nextFly = 15.0f;
	private int currentDay;
	private float elapsedTime;
	private float nextMinute;
	private bool bossLaunched;
	private float lastUnitXpos;
	private float panelDelay;
	private bool isGameOver;
	private int hpCounter;
	private int practiceBalloonCounter;
	private bool isReadyButtonOnScreen;
	[NonSerialized]
	private static Spawn Instance;
	
	public static Spawn GetInstance() {
		return Instance;
	}
	
	public virtual void InitPractice() {
		practiceBalloonCounter = 0;
		isReadyButtonOnScreen = false;
		
		AchievementManager.GetInstance().ResetPracticeCounters();
		
		// With nextFly at zero, the first practice fly can appear on the next fixed step once
		// flies are allowed.
		nextFly = 0;
	}
	
	public virtual void IncreaseBalloonCounter() {
		if (isReadyButtonOnScreen)
			return;
		practiceBalloonCounter++;
		if (practiceBalloonCounter == 1)
			AlertDisplay.GetInstance().DisplayCombo("^0" + Localization.ins.GetLabel("PRACTICE_GREAT"), new Vector3(0,0,0));
		if (practiceBalloonCounter == 2)
			AlertDisplay.GetInstance().DisplayCombo("^0" + Localization.ins.GetLabel("PRACTICE_WONTERFUL"), new Vector3(0,0,0));
		
		// The third balloon ends the drill: the ready button appears with a pointing hand that
		// cycles between showing and hiding.
		if (practiceBalloonCounter == 3) {
			DisplayReadyButton();
			
			Transform hand = PanelManager.GetInstance().InitHand("ReadyButton", HandDirections.TL, new Vector3(0,0,-10), 10.0f);
			if (hand != null)  {
				PointingHand tempHand = (PointingHand) hand.GetComponent(typeof(PointingHand));
				if (tempHand != null)
					tempHand.SetupShowHideCycle(5.0f, 20.0f);	
			}
		}
		
	}
	
	public virtual void DisplayReadyButton() {
		if (isReadyButtonOnScreen)
			return;
		
		// show the continue button
		Transform screenAnchor = GameObject.Find("Anchor_LC").transform;
		if (screenAnchor != null) {
			// The button is created off screen at x -560 and slides to -168 over 0.8 s. The
			// time-scale-independent update keeps it moving even when the time scale is zero.
			GameObject instButtonReady = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("PracticeDoneButton"), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
			instButtonReady.transform.parent = screenAnchor;
			instButtonReady.transform.localPosition = new Vector3(-560.0f, -87.0f, -240.0f);
			HOTween.To(instButtonReady.transform, 0.8f, new TweenParms().Prop("localPosition", new Vector3(-168.0f, -87.0f, -240.0f)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseInOutElastic));			
		}
		isReadyButtonOnScreen = true;		
	}
	
	public virtual void Awake() {
		Instance = this;
		Manager = GameManager.GetInstance();
				
		// Seeding seven hits out of ten starts the accuracy checks in the neutral band between a
		// gear-down (below 5) and a gear-up (above 8).
		accuracy = new int[10];
		accuracy[0] = 1;
		accuracy[2] = 1;
		accuracy[4] = 1;
		accuracy[6] = 1;
		accuracy[7] = 1;
		accuracy[8] = 1;
		accuracy[9] = 1;
		
		masterSpeedMultiplier = gearbox[currentGear];
	}
	
	public virtual void Start() {
	}
	
	/// <summary>
	/// Setting kingOnScreen stops FixedUpdate from spawning complexes in FINAL_BOSS until
	/// StartComplexesInFinalBattle clears the flag.
	/// </summary>
	public virtual void BringTheKing() {
		Transform screenAnchor = GameObject.Find("Anchor_MC").transform;

		GameObject instFBoss = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("FinalBoss"), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
		instFBoss.transform.parent = screenAnchor;
		instFBoss.transform.localPosition = new Vector3(-300.0f, 1350.0f, 100.0f);

		currentPlayState = PlayState.FINAL_BOSS;
		kingOnScreen = true;
	}
	
	public virtual void StartComplexesInFinalBattle() {
		kingOnScreen = false;
		// Resetting the count starts a new wave of five complexes in the final battle.
		complexesStarted = 0;
	}
	
	public virtual IEnumerator ActionWithConfirm() {
		GameManager.GetInstance().PauseGame();
		PanelManager.GetInstance().ShowConfirmPanel("ConfirmPanel", Localization.ins.GetLabel("PAUSE_MAINMENU"), 0.0f);
		// Polls once per frame while the status is -1 (no answer yet). A status of 1 leaves for
		// the menu, and any other answer resumes the game.
		while (PanelManager.GetInstance().GetConfirmStatus() == -1) {
			yield return null;
		}
		if (PanelManager.GetInstance().GetConfirmStatus() == 1) {
			((BackgroundManager) GameObject.Find("BackgroundManager").GetComponent(typeof(BackgroundManager))).RemoveAmbient();
			GameAudioManager.GetInstance().RemoveSource("BOSS_FIGHT", 0.8f);
			GameAudioManager.GetInstance().RemoveSource("ROTOR_LOOP", 0.8f);
			GameManager.GetInstance().LoadLevel("_menu");
		} else
			GameManager.GetInstance().ResumeGame();
	}
	
	public virtual void Update() {
		// Escape opens the confirmation only during active play.
		if (Manager.State == GameManager.GameState.PLAYING && Input.GetKeyDown(KeyCode.Escape)) {
			StartCoroutine(ActionWithConfirm());
		}
	}
	
	public virtual void FixedUpdate() {
		if (Manager.State != GameManager.GameState.PLAYING)
			return;
		
		elapsedTime += Time.deltaTime;
			
		//Is it time to check if the complexes returned? 
		
		switch(currentPlayState) {
			case PlayState.FINAL_BOSS:
				// When the time runs out and the boss is still undefeated, it escapes and the run
				// ends as a game over.
				if (elapsedTime >= finalBossTime) {
					GameObject king = GameObject.FindGameObjectWithTag("finalboss");
					if (king != null && !((FinalBoss) king.GetComponent(typeof(FinalBoss))).isDefeated) {
						((FinalBoss) king.GetComponent(typeof(FinalBoss))).FinalEscape();
						currentPlayState = PlayState.GAMEOVER;
					}
				} else {
				
					if (!kingOnScreen && elapsedTime > nextUnit) {
						// The first five complexes of a wave launch on the normal unit interval
						// without waiting. After that, each check is pushed back one interval
						// until no object tagged complexroot is left, and then the boss is
						// restarted.
						if (complexesStarted < 5) {
							//we don't check if the machine are back, we start the first five
							nextUnit = elapsedTime + DayDefaults[currentDay].defUnitFrequency / masterSpeedMultiplier;
							CreateUnit();
							complexesStarted++;
						} else {
							GameObject[] complexes2 = GameObject.FindGameObjectsWithTag ("complexroot");
							if (complexes2.Length > 0) {
								//The complexes are still there, busy times. Check again in a little time! 
								nextUnit = elapsedTime + DayDefaults[currentDay].defUnitFrequency / masterSpeedMultiplier;
							} else {
								//No machine is there anymore. It's time to bring the king! 
								kingOnScreen = true;
								GameObject king = GameObject.FindGameObjectWithTag("finalboss");
								if (king != null) {
									((FinalBoss) king.GetComponent(typeof(FinalBoss))).RestartBoss();
								}
							}
						}
					}
				}
				break;
			case PlayState.PRACTICE_GUN:
				// Practice forces the multiplier to 1, and the gun drill divides the interval by
				// 1.5, so a frequency of 6 gives one unit every 4 seconds.
				masterSpeedMultiplier = 1.0f;
				if(elapsedTime>nextUnit){
					nextUnit = elapsedTime + DayDefaults[currentDay].defUnitFrequency/(masterSpeedMultiplier*1.5f);
					CreateUnit();
				}
				break;
			case PlayState.PRACTICE_FLUFFY:
				masterSpeedMultiplier = 1.0f;
				if(elapsedTime>nextUnit){
					nextUnit = elapsedTime + DayDefaults[currentDay].defUnitFrequency/masterSpeedMultiplier;
					CreateUnit();
				}
				
				//and the flies!
				
				if(elapsedTime>nextFly) {
					// Flies appear only after day index 2, every 1.5 to 4.5 seconds in this drill.
					if(Manager.dayCount > 2) {
						nextFly = elapsedTime + 1.5f + UnityEngine.Random.value*3;
						CreateFly();
					}						
				}	
				break;
			case PlayState.PLAYING:
				//Time to check for next unit
				if(elapsedTime > nextUnit){
					nextUnit = elapsedTime + DayDefaults[currentDay].defUnitFrequency/masterSpeedMultiplier;
					
					// If the next unit would land within the day's last 5 seconds, no unit is
					// spawned and the state switches to BOSS. For example, a 120 s day with
					// frequency 4 and multiplier 1 at 112 s gives 116 > 115.
					if (nextUnit > (Manager.GetDayLength() - 5.0f)) {
						nextUnit = nextUnit + 5.0f;
						currentPlayState = PlayState.BOSS;
					} else {
						CreateUnit();
					}
				}
				//Time to check for next magical addon
				if(elapsedTime > nextAddon){
					// A day without magic addons sets nextAddon to 2000, so this branch is not
					// retried on every step.
					if (DayDefaults[currentDay].magicAddons.Length > 0) {
						nextAddon = elapsedTime + DayDefaults[currentDay].magicAddonRate;
						CreateAddon();
					} else {
						nextAddon = 2000.0f;
					}
				}
				
				
				//and the flies!
				
				if(elapsedTime>nextFly) {
					if(Manager.dayCount > 2) {
						nextFly = elapsedTime + flyRateMin + (UnityEngine.Random.value*(flyRateMax-flyRateMin)); //random time beetween 15 and 25 secs
						CreateFly();
					}						
				}	
				// The achievement minute counter is increased once per 15 seconds of elapsed play.
				if(elapsedTime>nextMinute){
					nextMinute = elapsedTime + 15;
					AchievementManager.GetInstance().IncreaseTotalMinutes();
				}
			    break;
			case PlayState.BOSS:
				// bossLaunched limits the boss to one launch per day; ResetDay clears it.
				if(bossLaunched == false){
					AlertDisplay.GetInstance().FlashMessage("^1" + Localization.ins.GetLabel("ALERT"), new Color(1,1,1,1), new Vector3(0,0,0));
					GameAudioManager.GetInstance().PlaySound("BOSS_FIGHT", true);
	                UnityEngine.Object.Instantiate(DayDefaults[currentDay].dailyBoss, new Vector3(700, -150, -1), Quaternion.identity);
					bossLaunched = true;
					if (Manager.dayCount == 0) //First level, the boss
						FlurryAndroid.logEvent("level1_boss_fight", false);
				}
				break;
			case PlayState.GAMEOVER:
			case PlayState.NEXTDAY:
				// This case runs once per end of day, because it ends by moving to INGAMEPANEL.
				GameAudioManager.GetInstance().RemoveSource("BOSS_FIGHT", 0.8f);
				GameAudioManager.GetInstance().RemoveSource("ROTOR_LOOP", 0.8f);	
				if (Manager.newHighScore) {
					// currentRank stays -1 until the asynchronous leaderboard callback reports a
					// non-zero rank.
					Manager.currentRank = -1;
					if (Swarm.isInitialized() && Swarm.isLoggedIn()) {
						Debug.Log("*************** CURRENT HIGH SCORE: " + Manager.highScore);
						SwarmLeaderboard.submitScoreGetRank(17075, Manager.highScore, result => {
			        		if (result != 0) {
								Debug.Log ("Player RANK: " + result);
				        		Manager.currentRank = result;
							}
							else
								Debug.Log ("Error received player rank.");
			        	});
					} else {
						Debug.Log("ERROR! CAN´T SUBMIT THE SCORE. NOT LOGGED IN or NOT INITIUALIZED.");
					}
				}
				isGameOver = currentPlayState == PlayState.GAMEOVER;
				// A game over waits 2 seconds before its panel and a finished day waits 4, which
				// leaves time for the fireworks below.
				panelDelay = isGameOver ? Time.fixedTime + 2 : Time.fixedTime + 4;
				
				Manager.RemoveGarbage();
				
				if (!isGameOver) {
					GameObject screenAnchor = GameObject.Find("Anchor_MC"); 
					// Uses a fixed position when the centre anchor is missing; z is forced to -256
					// either way.
					Vector3 fworksPos = screenAnchor != null ? screenAnchor.transform.position : new Vector3(1024, 768, 0);
					fworksPos.z = -256;
					ParticleFX.GetInstance().PlayParticleEffect("BOSS_FIREWORKS", fworksPos, 0, null);
					GameAudioManager.GetInstance().PlaySound("ENDGAME_FIREWORKS", false);
					if (currentDay >= 2)
						Fluffy.GetInstance().PlayClip(new UnityScript.Lang.Array((IEnumerable)new String[] { "veryhappy1", "veryhappy2"}));
				}
				
				currentPlayState = PlayState.INGAMEPANEL;
				break;
				
			case PlayState.INGAMEPANEL:
				// After the delay the state becomes PAUSED, so the panel and its sound are
				// triggered only once.
				if(Time.fixedTime > panelDelay){
					currentPlayState = PlayState.PAUSED;
					if (isGameOver) {
						GameAudioManager.GetInstance().PlaySound("GAME_OVER", false);
						PanelManager.GetInstance().ShowPanel("GameOverPanel");
					} else {
						GameAudioManager.GetInstance().PlaySound("DAY_END", false);
						PanelManager.GetInstance().ShowPanel("NextDayPanel");
					}
				}
				
				
				break;
		}
	}

	
	public virtual void CreateUnit() {
		int max;
		int min;
		int complex;
		// Round(value*100) gives a roll from 0 to 100. Above 70, or when the day has no
		// highlighted complexes, the complex is drawn from the unit range; otherwise it comes from
		// highlightedComplexes at roll % 3, which reaches only entries 0 to 2.
		if (Mathf.Round(UnityEngine.Random.value*100) > 70 || DayDefaults[currentDay].highlightedComplexes.Length == 0) {
			min = DayDefaults[currentDay].unitRangeStart;
			max = DayDefaults[currentDay].unitRangeEnd;
			// Example: a range of 2 to 5 and a roll of 57 give 2 + 57 % 4 = 3.
			complex = (int)(min + (Mathf.Round(UnityEngine.Random.value*100) % (max-min+1)));
		} else {
			complex = DayDefaults[currentDay].highlightedComplexes[(int)(Mathf.Round(UnityEngine.Random.value*100)%3)];	//We select three complexes
		}		
		Transform instUnit = (Transform) UnityEngine.Object.Instantiate (complexes[complex], new Vector3(300 + (UnityEngine.Random.value*1100),-150,-1), Quaternion.identity);
		lastUnitXpos = instUnit.position.x;
		
		hpCounter += ((BaseComplex) instUnit.GetComponent(typeof(BaseComplex))).GetComplexHP();
		
		// HP past the day's threshold carries over. With a threshold of 10, a counter of 8 and a
		// unit of 5 HP, the total is 13, which spawns one addon and leaves 3.
		if (hpCounter >= DayDefaults[currentDay].hpUntilNextAddon && DayDefaults[currentDay].addonDistribution.Length > 0) {
			hpCounter = hpCounter - DayDefaults[currentDay].hpUntilNextAddon;
			Transform addonUnit = (Transform) UnityEngine.Object.Instantiate (addon, new Vector3(300 + (UnityEngine.Random.value*1100),-150,-1), Quaternion.identity);
			// The addon x goes on the opposite side of the last unit: 400 if that unit sat at 700
			// or more, otherwise 1200.
			float xposAddon = lastUnitXpos >= 700 ? 400 : 1200;
			lastUnitXpos = xposAddon;
			((Addons) addonUnit.GetComponent(typeof(Addons))).SetupAddon(false, xposAddon);
		}
	}
	
	public virtual void CreateAddon() {
		Transform addonUnit = (Transform) UnityEngine.Object.Instantiate (addon, new Vector3(300 + (UnityEngine.Random.value*1100),-150,-1), Quaternion.identity);
		float xposAddon = lastUnitXpos >= 700 ? 400 : 1200;
		lastUnitXpos = xposAddon;
		((Addons) addonUnit.GetComponent(typeof(Addons))).SetupAddon(true, xposAddon);
	}
	
	public virtual void CreateFly() {
		UnityEngine.Object.Instantiate (fly, new Vector3(800,-40,-3), Quaternion.identity);
	}
	
	public virtual void CheckAccuracy(int numberOfHits) {
		if (currentPlayState == PlayState.PRACTICE_GUN || currentPlayState == PlayState.PRACTICE_FLUFFY)
			return;
		// Any hit count above zero counts as one hit, so each shot stores 0 or 1 at slot
		// shootCounter % 10.
		if (numberOfHits > 0)
			numberOfHits = 1;
		accuracy[shootCounter % accuracy.Length] = numberOfHits;
		int counter = 0;
		for (int i = 0; i < accuracy.Length ; i++) { 
			counter += accuracy[i];
		}
		shootCounter++;
		// The gear is re-evaluated on the first shot and every fifth after it (shots 1, 6, 11 and
		// so on). More than 8 hits in the last ten shifts up, and fewer than 5 shifts down.
		if ((shootCounter-1) % 5 == 0) {
			int hitCounter = 0;
			for(int i = 0; i < accuracy.Length; i++) {
				hitCounter += accuracy[i];
			}			
			if(hitCounter > 8) { GearUp(); }
			if(hitCounter < 5) { GearDown(); }
			masterSpeedMultiplier = gearbox[currentGear];
		}
	}
	
	public virtual void GearDown() {
		if(currentGear>0){
			currentGear --;		
		}
	}
	
	public virtual void GearUp() {
		if(currentGear<3){
			currentGear ++;
		}	
	}
	
	public virtual float GetSpeedMultiplier() {
		return DayDefaults[currentDay].speedMultiplier;
	}
	
	public virtual ArrowTypes GetAddonType() {
		// An entry is chosen by roll % length, so repeating an ArrowType in addonDistribution
		// makes it more likely.
		return DayDefaults[currentDay].addonDistribution[(int)(Mathf.Round(UnityEngine.Random.value*100) % DayDefaults[currentDay].addonDistribution.Length)];
	}

        public virtual int GetMagicAddonsLength()
        {
            return DayDefaults[currentDay].magicAddons.Length;
        }

        public virtual MagicAddon GetMagicAdddonType(int idx)
        {
            return DayDefaults[currentDay].magicAddons[idx];
        }

        public virtual int GetDailyAmounts(int idx)
        {
            // Breaks into the debugger when the day has no addon amounts configured.
            if (DayDefaults[currentDay].addonAmounts.Length == 0)
                Debug.DebugBreak();
            return DayDefaults[currentDay].addonAmounts[idx];
        }

	public virtual void ResetDay() {
		// The day index is clamped to 39, so every later day reuses entry 39.
		currentDay = Manager.dayCount <= 39 ? Manager.dayCount : 39; 
		nextUnit = 0;
		nextAddon = DayDefaults[currentDay].magicAddonRate;
		// The first fly of the day comes between flyRateMin and flyRateMax seconds.
		nextFly = flyRateMin + (UnityEngine.Random.value*(flyRateMax-flyRateMin));
		elapsedTime = 0;
		nextMinute = 15;
		bossLaunched = false;
		
		lastUnitXpos = 0;
		hpCounter = 0;
		finalBossTime = Manager.GetDayLength();
		
		for (int i=0; i < DayDefaults[currentDay].InitialAmmo.Length; i++) {
			// Starting ammo only tops up: a type is raised to the day's amount when below it and
			// is never lowered.
			if (DayDefaults[currentDay].InitialAmmo[i] > 0 && Manager.ammunition[i] < DayDefaults[currentDay].InitialAmmo[i])
				Manager.SetArrowAmount((ArrowTypes) i, DayDefaults[currentDay].InitialAmmo[i], true);
		}
		MergeAndSaveAllArrows();
	}
	
	/// <summary>
	/// Folds rewarded arrows into normal ammo, saves them and re-enables the arrow buttons;
	/// ResetDay calls it after topping up.
	/// </summary>
	public virtual void MergeAndSaveAllArrows() {
		Manager.AddRewaerdedToNormalAmmo();
		Manager.SaveArrows();
		Manager.EnableArrowButtons();
	}
	
	public virtual int GetBgNumberForDay(int theDay) {
		return DayDefaults[theDay].backgroundNumber;
	}
}
