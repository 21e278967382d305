/*
 * Keeps one persistent game-wide object that holds the run's score, day counter, per-type arrow
 * ammunition, stolen-treasure count, coins, flies and audio settings, and stores them with
 * PlayerPrefs. Awake registers the instance, calls InitAll, which loads saved values and snapshots
 * them, and starts a login listener that gates gameEnabled through a coroutine that checks the
 * user name against a word list. SaveForRestartDay copies live values into underscore-prefixed
 * fields; NextDay folds the day's score into the total and saves, while RestartDay rolls live
 * values back to that snapshot. Pausing sets the time scale to zero behind a counted overlay mask,
 * and the saved time scale and state come back only when the last mask is hidden.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public partial class GameManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake; GetInstance returns whichever object ran Awake last.
	/// </summary>
	[System.NonSerialized]
	static GameManager Instance;

	/// <summary>
	/// Holds -1 until some other code assigns it.
	/// </summary>
	public int isFirstRun = -1;

	public int score = 0;
	/// <summary>
	/// Raised live by AddToScore once score plus dailyScore passes it, and written to PlayerPrefs
	/// right then.
	/// </summary>
	public int highScore = 0;
	/// <summary>
	/// The high score as loaded in InitAll; AddToScore shows the new-record alert only when this
	/// was above zero.
	/// </summary>
	public int savedHighScore = 0;
	public int dailyScore = 0;
	public int dailyLostTreasures = 0;
	public int currentRank = -1;
	public bool newHighScore = false;

	public int dayCount = 0;
	public float initialDayLength;

	/// <summary>
	/// Indexed by the ArrowTypes value; -1 marks a locked type whose button stays disabled, and 0
	/// or more is a count.
	/// </summary>
	public int[] ammunition;
	/// <summary>
	/// Pending reward arrows per type, merged into ammunition by AddRewaerdedToNormalAmmo.
	/// </summary>
	public int[] rewAmmunition;
	public int[] arrowUpgradeStatus;
	public ArrowTypes currentArrowType = ArrowTypes.normal;

	public int stolenTreasures = 0;
	public int flies = 0;

    public bool displayDayStartPlacement;

    public enum GameState { MENU, PAUSED, PLAYING, TRANSITION }
	public GameState State;

	public float musicVolume;
	public float sfxVolume;

	public bool defaultControl = false;
	public int amountOfCoins;

	public int violence = 0;
    public int boughtCoins = 0;

    public Transform mask;
    public Transform blackMask;
    public bool isMaskOnScreen = false;

    public string[] cutoffTextureNames;

    public int dailyRestarts;
    /// <summary>
    /// Counts ShowMask calls not yet matched by HideMask; only the first creates the overlay and
    /// only the last removes it.
    /// </summary>
    private int maskCounter = 0;

    private tk2dTextMesh scoreLabel;
    private Transform stolenTreasureCounter;

	public float scoreMultiplier = 1;
	private int balloonsInARow = 0;
	private float dayLength;

	private bool hqEnabled = true;
	/// <summary>
	/// Time scale and state from before PauseGame, restored by HideMask once the overlay is gone.
	/// </summary>
	private float savedTimeScale;
	private GameState savedState;

	private Transform theMask;
	private Transform theSecondMask;
	private Transform theBlackMask;
	
	// Values saved for current Day
	private int[] _ammoAmount;
    /// <summary>
    /// These snapshot fields are filled by SaveForRestartDay and read back by RestartDay, so a
    /// failed day can be replayed from its start.
    /// </summary>
    private int _score = 0;
    private int _stolenTreasures = 0;
    private int _flies = 0;

    /// <summary>
    /// Read and written only through GetGameOverType and SetGameOverType.
    /// </summary>
    bool bossEscaped = false;

    public static GameManager GetInstance() {
        return Instance;
    }

    public void Awake(){
        // The object survives scene loads, so the counters here carry over between scenes.
        UnityEngine.Object.DontDestroyOnLoad(this);
        Instance = this;

        Time.timeScale = 1;
        Application.targetFrameRate = 60;

        displayDayStartPlacement = true;
        // Screens 1023 pixels wide or narrower get quality level 0; for example 960 gives 0 and
        // 1024 gives 1.
        if (Screen.width <= 1023) QualitySettings.SetQualityLevel(0);
        else QualitySettings.SetQualityLevel(1);

        // Must run before the login code below, because it allocates the ammunition arrays and
        // takes the first restart snapshot.
        InitAll();

        //**** swarm init

        loginProcessStarted = false;
        SwarmLoginManager.addLoginListener((int status) =>
        {
            // Every callback clears the flag first; only the succeeded, canceled and logged-out
            // cases set it back to true, which lets the _CheckUser coroutine continue.
            loginProcessFinished = false;

            if (status == (int)SwarmLoginManager.LoginStatus.LOGIN_SUCCEEDED)
            {
                Debug.Log("user logged in!");
                loginProcessFinished = true;
                CheckUser();
            }
            else if (status == (int)SwarmLoginManager.LoginStatus.LOGIN_STARTED)
            {
                // While a login is in progress the game stays disabled until _CheckUser decides.
                gameEnabled = false;
                loginProcessStarted = true;
                Debug.Log("login started!");
            }
            else if (status == (int)SwarmLoginManager.LoginStatus.LOGIN_CANCELED)
            {
                Debug.Log("login canceled!");
                loginProcessFinished = true;
                CheckUser();
            }
            else if (status == (int)SwarmLoginManager.LoginStatus.USER_LOGGED_OUT)
            {
                Debug.Log("user logged out!");
                loginProcessFinished = true;
                CheckUser();
            }
        });
        // Both flags are set to false before init, so a _CheckUser coroutine waits until a
        // listener callback finishes the login.
        gameEnabled = false;
        loginProcessFinished = false;
        Swarm.enableAlternativeMarketCompatability();
        Swarm.init(0, "YOUR_SWARM_APP_AUTH_KEY");

		Swarm.disableNotificationPopups ();

        if (Swarm.isInitialized())
        {
            if (!Swarm.isLoggedIn())
            {
                // An initialized service with no logged-in user brings up the login screen.
                Swarm.showLogin();
            }
        }

        TextAsset txtAsset = (TextAsset)Resources.Load("sensitive_words", typeof(TextAsset));
        // One restricted word per line of the text asset; CheckUserName skips the empty entries
        // the split can produce.
        restrictedWords = txtAsset.text.Split('\n');
        
    }

    string[] restrictedWords;
    public bool gameEnabled = false;
    public bool loginProcessFinished = false;
    public bool loginProcessStarted = false;
    /// <summary>
    /// Returns false as soon as any non-empty restricted word appears anywhere in the name as a
    /// substring. The break leaves i below the array length, which the check after the loop uses to
    /// tell a match from a full scan.
    /// </summary>
    public bool CheckUserName(string userName)
    {
        Debug.Log("{GameManager} CheckUserName() name>" + userName);
        int i;
        for (i = 0; i < restrictedWords.Length; i++)
        {
            // An empty entry would match every name, because Contains with an empty string is
            // true.
            if (restrictedWords[i] != string.Empty)
            {
                if (userName.Contains(restrictedWords[i]))
                {
                    Debug.Log("****** " + userName + " - " + restrictedWords[i]);
                    break;
                }
            }
        }
        if (i < restrictedWords.Length) return false;

        return true;
    }

    public void CheckUser()
    {
        var menu = GameObject.Find("MenuScript");
        var spawner = GameObject.Find("Spawner");

        // The check runs only when a menu or spawner object exists in the current scene.
        if (menu == null && spawner == null) return;

        StartCoroutine(_CheckUser());
    }

    public IEnumerator _CheckUser()
    {
        Debug.Log("{coroutine} START CHECKING THE USER NAME.");
        // Polls once per frame until the login listener marks the login as finished.
        while (!loginProcessFinished)
        {
            Debug.Log("{coroutine} Is login process finished yet?: " + loginProcessFinished);
            yield return null;
        }

        if (Swarm.isLoggedIn())
        {

            string userName = SwarmActiveUser.getUsername();
            Debug.Log("{coroutine} USER NAME: " + userName);
            // A name containing a restricted word disables the game and shows the invalid_user
            // panel; a clean name enables it.
            if (CheckUserName(userName))
            {
                gameEnabled = true;
                Debug.Log("************************** VALID USER: " + userName);
            }
            else
            {
                gameEnabled = false;
                PanelManager.GetInstance().ShowPanel("invalid_user");
                Debug.Log("************************** INVALID USER: " + userName);
            }
        }
        else
        {
            Debug.Log("{coroutine} User is not logged in.");
            // Play is allowed without an account; only logged-in names are checked.
            gameEnabled = true;
        }
        Debug.Log("{coroutine} END CHECKING THE USER NAME.");
    }

	// Use this for initialization
	public void Start () {	
		// Uses the volumes set by InitAll, which on Android replace the stored values with the
		// platform's music flag: 0.75 and 1 when music is on, otherwise 0 and 0.
		GameAudioManager.GetInstance().SetMusicVolume(musicVolume);
		GameAudioManager.GetInstance().SetSfxVolume(sfxVolume);
	}

	public void InitAll(){

		// These resets are partly overwritten: LoadPrefs next reloads score, dayCount, flies and
		// stolenTreasures from the stored values.
		score = 0;
		dailyScore = 0;
		dailyLostTreasures= 0;
		stolenTreasures=0;
		newHighScore = false;
		dayLength = initialDayLength;
		maskCounter = 0;
		scoreMultiplier = 1;
		balloonsInARow = 0;
		currentArrowType = ArrowTypes.normal;

		LoadPrefs();

        // Records the loaded record so that AddToScore can tell a first-ever score from beating an
        // existing one.
        savedHighScore = highScore;

		// The order matters: the arrays must exist before LoadArrows fills them, and _ammoAmount
		// must exist before SaveForRestartDay copies into it.
		ammunition = new int[5];
		arrowUpgradeStatus = new int[5];
		LoadArrows();
		_ammoAmount = new int[5];

		SaveForRestartDay();

		if (Application.platform == RuntimePlatform.Android)
		{
			CmBillingAndroid.Instance.InitializeApp();

			if (CmBillingAndroid.Instance.IsMusicEnabled())
			{
				Debug.Log("IsMusicEnabled=true");
				musicVolume = 0.75f;
				sfxVolume = 1;
			}else{
				Debug.Log("IsMusicEnabled=false");
				musicVolume = 0;
				sfxVolume = 0;
			}
		}
		
	}

	public void RestoreAllCoinPurchases(){
		
		// Coins come back as the 5000 starting amount plus any bought coins; without purchases, a
		// balance below 5000 is raised to 5000, so 3000 becomes 5000.
		if (boughtCoins > 0){
			amountOfCoins = 5000 + boughtCoins;
		}else if (amountOfCoins < 5000){
			amountOfCoins = 5000;
		}

	}

	public int GetCurrentArrowAmount(){
		return ammunition[(int)currentArrowType];
	}

	public int GetAllAmmoAmount(){
		// Only positive counts are added, so locked types (-1) do not lower the total;
		// {10,-1,3,-1,0} gives 13.
		int nr = 0;
		for (int i=0; i < ammunition.Length; i++){
			if (ammunition[i] > 0) nr += ammunition[i];
		}
		return nr;
	}

	public void SetArrowType(ArrowTypes type){
		// The gun handler is told about the change so it loads the matching arrow.
		currentArrowType = type;
		((GunHandler)GameObject.Find("GunHandle").GetComponent(typeof(GunHandler))).SetLoadedArrow();
	}

	public void EnableArrowButtons(){
		GameObject arrowCont = GameObject.Find("ArrowButtonContainer");
		for (int i = 0; i < ammunition.Length; i++){
			// Enables one button for each unlocked type; nothing is enabled when the container is
			// not in the scene.
			if (ammunition[i] > -1 && arrowCont != null){
				((RadioGroup)arrowCont.GetComponent(typeof(RadioGroup))).Buttons[i].Enable();
			}
		}
	}

	public void SetArrowAmount(ArrowTypes type, int amount, bool initialAmount){
		GameObject arrowCont = GameObject.Find("ArrowButtonContainer");
		// A locked type is first unlocked at 0 and its button enabled, so adding 3 to a locked
		// type gives exactly 3, not 2.
		if (ammunition[(int)type] == -1){
			ammunition[(int)type] = 0;
			if (arrowCont != null){
				((RadioGroup)arrowCont.GetComponent(typeof(RadioGroup))).Buttons[(int)type].Enable();
			}
		}

		// An initial amount replaces the count; any other amount is added and reported to the
		// achievement manager when one exists.
		if (initialAmount){
			ammunition[(int)type] = amount;
		}else{
			ammunition[(int)type] = ammunition[(int)type] + amount;
			AchievementManager achiever = AchievementManager.GetInstance();
			if (achiever != null) achiever.HaveSomeArrows(type);
		}

		if (arrowCont != null){
			((RadioGroup)arrowCont.GetComponent(typeof(RadioGroup))).UpdateRadioLabel((int)type);
		}
	}

	public void ResetRewardedAmmunition(){
		rewAmmunition = new int[5];
		for (int i=0; i < rewAmmunition.Length; i++){
			rewAmmunition[i] = 0;
		}
	}
	
	public void DebugListRewardedAmmunition(){
		for (int i=0; i < rewAmmunition.Length; i++){
		}		
	}

	/// <summary>
	/// Needs rewAmmunition to be allocated already, as ResetRewardedAmmunition does.
	/// </summary>
	public void AddToRewAmmunition(ArrowTypes type, int amount){
		rewAmmunition[(int)type] += amount;
	}
	
	public void AddRewaerdedToNormalAmmo(){
		for (int i=0; i < rewAmmunition.Length; i++){
			if (rewAmmunition[i] != 0){
                // Locked types are unlocked at 0 before the reward is added, so a reward of 5 on a
                // locked type yields 5; each merged entry is then cleared.
                if (ammunition[i] == -1) ammunition[i] = 0;
				ammunition[i] = ammunition[i] + rewAmmunition[i];
				rewAmmunition[i] = 0;
			}
		}
	}
	
	/// <summary>
	/// With outOfAmmo set, the first type with ammunition is selected through its radio button, and
	/// nothing happens when every type is empty or locked. Otherwise that fallback runs only when
	/// the current type's count is exactly 0.
	/// </summary>
	public void SetCurrentArrow(bool outOfAmmo){
		if (outOfAmmo){
			int lastGoodArrow = -1;
			for (int i = 0; i < ammunition.Length; i++){
				if (ammunition[i] > 0){
					lastGoodArrow = i;
					break;
				}
			}
			if (lastGoodArrow != -1){
				RadioGroup rg = (RadioGroup)GameObject.Find("ArrowButtonContainer").GetComponent(typeof(RadioGroup));
				if (rg != null){
					rg.Clicked(lastGoodArrow);
				}
			}
		}else{
			if (GetCurrentArrowAmount() == 0){
				SetCurrentArrow(true);
			}
		}
	}

	public void AddToScore(int s){
		// Points count only during normal, boss and final-boss play; for example, combo bonuses
		// earned in any other state are dropped.
		if (Spawn.GetInstance().currentPlayState == PlayState.PLAYING || 
                    Spawn.GetInstance().currentPlayState == PlayState.BOSS ||
                    Spawn.GetInstance().currentPlayState == PlayState.FINAL_BOSS){
			dailyScore = dailyScore + s;
			
            UpdateScoreLabel();

            if ((score + dailyScore) > highScore)
            {
                // The alert shows once per run and only when a previous record existed. With a
                // saved record of 1000, a score of 900 and a dailyScore of 200, the total of 1100
                // triggers it and becomes the new highScore.
                if (!newHighScore && highScore > 0 && savedHighScore > 0 )
                {
                    newHighScore = true;
                    AlertDisplay.GetInstance().DisplayCombo("^3" + Localization.ins.GetLabel("NEW_HIGHSCORE"), new Vector3(0, 0, 0));
                }

                highScore = score + dailyScore;
                PlayerPrefs.SetInt("highScore", highScore);
                Debug.Log("HIGH SCORE (SET): " + highScore);
            }

			AchievementManager.GetInstance().AchievedScore(score+dailyScore);
		}
	}

	public void UpdateScoreLabel(){
		// The label is looked up once and then cached.
		if (scoreLabel == null) scoreLabel = (tk2dTextMesh)GameObject.Find("ScoreLabel").GetComponent(typeof(tk2dTextMesh));
		var dayPrint = dayCount+1;
		// dayCount starts at 0, so the label shows dayCount+1, capped at 40.
		if (dayCount+1 > 40) dayPrint = 40;
		// The total is zero-padded to eight digits, so 1234 shows as 00001234.
		scoreLabel.text = Localization.ins.GetLabel("INGAME_DAYCOUNTER", dayPrint.ToString()) + "    " + 
				Localization.ins.GetLabel("INGAME_SCORE")	+ ": " + (score + dailyScore).ToString("00000000");
		scoreLabel.Commit();
	}

	public void ToggleScoreLabel(bool hideLabel){
		var label = GameObject.Find("ScoreLabel");
		if (label){
			if (hideLabel){
				// Hiding slides the label to y 52 and showing slides it to y -72; the
				// time-scale-independent update lets this run while the game is paused at time
				// scale 0.
				HOTween.To(label.transform, 1, new TweenParms().Prop("localPosition", new Vector3(890, 52, -210)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutExpo));
			}else{
				HOTween.To(label.transform, 1, new TweenParms().Prop("localPosition", new Vector3(890, -72, -210)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseInExpo));
			}
		}
	}

	public void UpdateArrowAmounts(){
		GameObject arrowCont = GameObject.Find("ArrowButtonContainer");
		RadioGroup rg = (RadioGroup)arrowCont.GetComponent(typeof(RadioGroup));

        if (rg != null)
		{
            for (int i = 0; i < ammunition.Length; i++)
			{
                if (ammunition[i] != -1) rg.UpdateRadioLabel(i);
			}
		}
	}

    public void UpdateTreasureDisplay() { UpdateTreasureDisplay(false); }
	public void UpdateTreasureDisplay(bool withAnim){
        LostTreasureDisplay display = LostTreasureDisplay.GetInstance();
		if (display != null){
			display.UpdateDisplay();

			if (withAnim){
                // The clone copies the sprite of the latest stolen treasure, at index
                // stolenTreasures-1, and is made fully opaque and 20 percent larger.
                tk2dSprite target = display.GetTargetTreasureSprite(stolenTreasures-1);
				if (target != null){
                    GameObject animTreasure = (GameObject)UnityEngine.Object.Instantiate(target.gameObject, target.transform.position, Quaternion.identity);
					Color colA = animTreasure.GetComponent<tk2dSprite>().color;
					colA.a = 1f;
					animTreasure.GetComponent<tk2dSprite>().color = colA;

					animTreasure.GetComponent<tk2dSprite>().scale = target.scale;
					animTreasure.transform.localScale = target.transform.localScale * 1.2f;
					animTreasure.transform.localRotation = target.transform.localRotation;

					// The clone grows and spins for 0.9 s while its color fades out from 0.5 s to
					// 0.9 s, so destroying it after 1.5 s leaves both tweens time to finish.
					HOTween.To(animTreasure.transform, 0.9f, new TweenParms().Prop("localScale", new Vector3(4,4,1)).Prop("eulerAngles", new Vector3(0,0,800)).Ease(EaseType.EaseInQuad).UpdateType(UpdateType.TimeScaleIndependentUpdate));
					HOTween.To(animTreasure.GetComponent<tk2dSprite>(), 0.4f, new TweenParms().Delay(0.5f).Prop("color", new Color(1,1,1,0)).Ease(EaseType.EaseInQuad).UpdateType(UpdateType.TimeScaleIndependentUpdate));

					UnityEngine.Object.Destroy(animTreasure, 1.5f);

					ParticleFX.GetInstance().PlayParticleEffect("TREASURE_FLASH", display.GetPos() - new Vector3(0,0,25), 0, null);
				}
			}
		}
	}

	public void OneTreasureStolen(){
		AchievementManager.GetInstance().StolenTreasures();
        // Both branches add one; the else branch also ends the game, so the treasure taken when
        // seven are already gone, the eighth, means game over.
        if (stolenTreasures < 7)
        {
            stolenTreasures++;
        }
        else
        {
            stolenTreasures++;
            Spawn.GetInstance().currentPlayState = PlayState.GAMEOVER;
        }
		GameAudioManager.GetInstance().PlaySound("LOST_TREASURE", false);
		dailyLostTreasures++;
		UpdateTreasureDisplay(true);
	}

	public void StealAllTreasures(){
		// dailyLostTreasures is set one below the day's total loss because OneTreasureStolen adds
		// the last one. With 3 treasures lost at the day's start, it becomes 4, then 5, and the
		// count goes from 7 to 8, ending the game.
		int dayLost = 8 - _stolenTreasures;
		dailyLostTreasures = dayLost-1;
		stolenTreasures = 7;
		OneTreasureStolen();
	}

	public void RemoveOnePig(){ RemoveOnePig(true); }
	public void RemoveOnePig(bool withUpdate){
		// The count never goes below zero; the display is refreshed unless withUpdate is false.
		if (stolenTreasures > 0){
			stolenTreasures--;
			if (withUpdate) UpdateTreasureDisplay();
		}
	}

	public void RemoveOnePigFromSaved(){
		// Changes only the restart snapshot, so a restarted day begins with one fewer treasure
		// lost.
		if (_stolenTreasures > 0){
			_stolenTreasures--;
		}
	}

	public int GetStolenTreasures(){
		return stolenTreasures;
	}

	public float GetDayLength(){
		// Each day adds 1.8 s to the initial length (day 10 gives initial plus 18); from day 40 on
		// the length is a flat 120.
		if (dayCount < 40){
			return initialDayLength + (dayCount * 1.8f);
		}else{
			return 120;
		}
	}

	public int GetControl(){
		int state = 0;
		if (defaultControl) state = 1;
		return state;
	}

	public void SetControl(int ctrl){
		// Any nonzero value selects the default control, and GetControl maps it back to 1.
		defaultControl = (ctrl == 0) ? false : true;
	}

	public void NextDay(){
		// The day's points join the total before the counters reset, and SavePrefs then stores the
		// new day and score as lastDay and lastScore.
		score = dailyScore + score;
		dayCount++;
		dailyScore = 0;
		dailyLostTreasures = 0;
		balloonsInARow = 0;
		scoreMultiplier = 1;
		UpdateScoreLabel();
		SavePrefs();

        displayDayStartPlacement = true;

		StartTheDay();
	}

	public void AddToBoughtArrows(ArrowTypes type, int amount){
		// Purchases go into the restart snapshot rather than the live counts and are saved from
		// that snapshot at once; a locked type starts at 0, so buying 5 gives exactly 5.
		if (_ammoAmount[(int)type] == -1) _ammoAmount[(int)type] = 0;
		_ammoAmount[(int)type] += amount;
		SaveBoughtArrows();
	}

	public void RestartDay(){ RestartDay(false); }
	public void RestartDay(bool delayedStart){

        // The practice states keep the day-start placement display; every other restart skips it.
        if (Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_GUN || Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_FLUFFY) displayDayStartPlacement = true;
        else displayDayStartPlacement = false;

        score = _score;
        for (int i = 0; i < ammunition.Length; i++) ammunition[i] = _ammoAmount[i];

        // Flies only rise on restart; a live count above the snapshot is kept.
        if (flies < _flies)
        {
            flies = _flies;
        }

		dailyScore = 0;
		balloonsInARow = 0;
		dailyLostTreasures = 0;
		scoreMultiplier = 1;

		// Stolen treasures are only lowered to the snapshot. With delayedStart set, the display
		// refresh, the label and ammo updates and StartTheDay are all left out.
		SetTreasuresForReset (!delayedStart);
		
		GameAudioManager.GetInstance().RemoveSource("BOSS_FIGHT", 0.8f);
		GameAudioManager.GetInstance().RemoveSource("ROTOR_LOOP", 0.8f);

		if (!delayedStart){
			UpdateScoreLabel();
			UpdateArrowAmounts();
		}

		GameObject floor = GameObject.Find("Cheerleader");
		if(floor != null) ((Fluffy)floor.GetComponent(typeof(Fluffy))).SetFlies(flies);

		if (!delayedStart) StartTheDay();
	}

	public void SetTreasuresForReset(){ SetTreasuresForReset(true); }
	public void SetTreasuresForReset (bool refreshDisply) {
		// The live count is lowered to the snapshot but never raised.
		if (stolenTreasures > _stolenTreasures) stolenTreasures = _stolenTreasures;
		if (refreshDisply) UpdateTreasureDisplay();
	}

	public void SetFliesAfterPracticing(int nr){
		// Updates only the snapshot; RestartDay takes it over when it is higher than the live
		// count.
		_flies = nr;
	}

	public void RemoveGarbage(){
		// Collects all scene objects under each gameplay tag and destroys them; the final boss is
		// looked up as a single object.
		GameObject[] garbage = GameObject.FindGameObjectsWithTag("complexroot");
		GameObject[] pigs = GameObject.FindGameObjectsWithTag("pig");
		GameObject[] arrows = GameObject.FindGameObjectsWithTag("arrow");
		GameObject[] treasures = GameObject.FindGameObjectsWithTag("treasure");
        GameObject[] bosspigs = GameObject.FindGameObjectsWithTag("bosspig");
        GameObject[] fries = GameObject.FindGameObjectsWithTag("fly");
        GameObject[] demons = GameObject.FindGameObjectsWithTag("demon");
        GameObject[] mighties = GameObject.FindGameObjectsWithTag("mightyhand");
        GameObject finalBoss = GameObject.FindGameObjectWithTag("finalboss");

        if (garbage.Length > 0) _DestroyGarbage(garbage);
        if (pigs.Length > 0) _DestroyGarbage(pigs);
        if (treasures.Length > 0) _DestroyGarbage(treasures);
        if (arrows.Length > 0) _DestroyGarbage(arrows);
        if (bosspigs.Length > 0) _DestroyGarbage(bosspigs);
        if (fries.Length > 0) _DestroyGarbage(fries);
        if (demons.Length > 0) _DestroyGarbage(demons);
        if (mighties.Length > 0) _DestroyGarbage(mighties);
        if (finalBoss != null) GameObject.Destroy(finalBoss);
	}

    public void _DestroyGarbage(GameObject[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            GameObject.Destroy(objs[i]);
        }
    }

	/// <summary>
	/// Requires _ammoAmount to be allocated with at least as many entries as ammunition; InitAll
	/// makes both with five.
	/// </summary>
	public void SaveForRestartDay(){

			var i=0;
            for (; i < ammunition.Length; i++){
                _ammoAmount[i] = ammunition[i];
            }

            _score = score;

            _stolenTreasures = stolenTreasures;
            _flies = flies;
	}

	public int GetHelpPanelStatus(string panelId){
		// Each help panel's flag is stored under its own id and reads as 0 when it was never set.
		return PlayerPrefs.GetInt(panelId, 0);
	}

	public void SetHelpPanelStatus(string panelId, int val){
		PlayerPrefs.SetInt(panelId, val);
	}

	public void LoadPrefs(){
		musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.75f);
		sfxVolume = PlayerPrefs.GetFloat("sfxVolume", 1);
		defaultControl = (PlayerPrefs.GetInt("defaultControl", 0) == 0) ? false : true;
		// A fresh install starts with 5000 coins, the same floor RestoreAllCoinPurchases uses.
		amountOfCoins = PlayerPrefs.GetInt("amountOfCoins", 5000);
		highScore = PlayerPrefs.GetInt("highScore", 0);
		dayCount = PlayerPrefs.GetInt("lastDay", 0);
		score = PlayerPrefs.GetInt("lastScore", 0);
		violence = PlayerPrefs.GetInt("violence", 0);
        boughtCoins = PlayerPrefs.GetInt("boughtCoins", 0);
        flies = PlayerPrefs.GetInt("flies", 0);
        // The live stolen-treasure count is restored as saved, so a resumed game keeps the
        // treasures already lost.
        stolenTreasures = PlayerPrefs.GetInt("stolenTreasures", 0);
	}

	public void SavePrefs(){
		PlayerPrefs.SetFloat("musicVolume", GameAudioManager.GetInstance().GetMusicVolume());
		PlayerPrefs.SetFloat("sfxVolume", GameAudioManager.GetInstance().GetSfxVolume());
		PlayerPrefs.SetInt("defaultControl", (!defaultControl) ? 0 : 1);
		PlayerPrefs.SetInt("amountOfCoins", amountOfCoins);
		PlayerPrefs.SetInt("highScore", highScore);
		PlayerPrefs.SetInt("lastDay", dayCount);
		PlayerPrefs.SetInt("lastScore", score);
		PlayerPrefs.SetInt("violence", violence);
        PlayerPrefs.SetInt("boughtCoins", boughtCoins);
        PlayerPrefs.SetInt("flies", flies);
        PlayerPrefs.SetInt("stolenTreasures", stolenTreasures);
		PlayerPrefs.Save();
	}

	public void LoadArrows(){
        // Counts are stored as floats and cut to int; the first is read with a default of 10 and
        // the other four with -1, leaving them locked until granted.
        ammunition[(int)ArrowTypes.normal] = (int)PlayerPrefs.GetFloat("arrowNormalAmount", 10);
        ammunition[(int)ArrowTypes.multi] = (int)PlayerPrefs.GetFloat("arrowMultiAmount", -1);
        ammunition[(int)ArrowTypes.fire] = (int)PlayerPrefs.GetFloat("arrowFireAmount", -1);
        ammunition[(int)ArrowTypes.metal] = (int)PlayerPrefs.GetFloat("arrowMetalAmount", -1);
        ammunition[(int)ArrowTypes.heavy] = (int)PlayerPrefs.GetFloat("arrowHeavyAmount", -1);

        arrowUpgradeStatus[(int)ArrowTypes.normal] = PlayerPrefs.GetInt("arrowNormalStatus", 0);
        arrowUpgradeStatus[(int)ArrowTypes.multi] = PlayerPrefs.GetInt("arrowMultiStatus", 0);
        arrowUpgradeStatus[(int)ArrowTypes.fire] = PlayerPrefs.GetInt("arrowFireStatus", 0);
        arrowUpgradeStatus[(int)ArrowTypes.metal] = PlayerPrefs.GetInt("arrowMetalStatus", 0);
        arrowUpgradeStatus[(int)ArrowTypes.heavy] = PlayerPrefs.GetInt("arrowHeavyStatus", 0);
    }

	public void UnlockWeapons(){
        // Gives types 1 through 4 exactly five arrows each, replacing any count and enabling
        // buttons that were locked.
        for (int i = 1; i < 5; i++)
		{
			SetArrowAmount((ArrowTypes)i, 5, true);
		}
	}

	public void SaveArrows(){
		// Snapshots first, so a later restart uses the counts that are being saved.
		SaveForRestartDay();
		PlayerPrefs.SetFloat("arrowNormalAmount", ammunition[(int)ArrowTypes.normal]);
		PlayerPrefs.SetFloat("arrowMultiAmount", ammunition[(int)ArrowTypes.multi]);
		PlayerPrefs.SetFloat("arrowFireAmount", ammunition[(int)ArrowTypes.fire]);
		PlayerPrefs.SetFloat("arrowMetalAmount", ammunition[(int)ArrowTypes.metal]);
		PlayerPrefs.SetFloat("arrowHeavyAmount", ammunition[(int)ArrowTypes.heavy]);
		SetArrowUpdatesForSaving();
		PlayerPrefs.Save();
	}

	public void SaveBoughtArrows(){
		// Writes the restart snapshot, not the live counts, which holds purchases made mid-day
		// without saving arrows already fired.
		PlayerPrefs.SetFloat("arrowNormalAmount", _ammoAmount[(int)ArrowTypes.normal]);
		PlayerPrefs.SetFloat("arrowMultiAmount", _ammoAmount[(int)ArrowTypes.multi]);
		PlayerPrefs.SetFloat("arrowFireAmount", _ammoAmount[(int)ArrowTypes.fire]);
		PlayerPrefs.SetFloat("arrowMetalAmount", _ammoAmount[(int)ArrowTypes.metal]);
		PlayerPrefs.SetFloat("arrowHeavyAmount", _ammoAmount[(int)ArrowTypes.heavy]);
		SetArrowUpdatesForSaving();
		PlayerPrefs.Save();
	}

	public void SetArrowUpdatesForSaving(){
		PlayerPrefs.SetInt("arrowNormalStatus", arrowUpgradeStatus[(int)ArrowTypes.normal]);
		PlayerPrefs.SetInt("arrowMultiStatus", arrowUpgradeStatus[(int)ArrowTypes.multi]);
		PlayerPrefs.SetInt("arrowFireStatus", arrowUpgradeStatus[(int)ArrowTypes.fire]);
		PlayerPrefs.SetInt("arrowMetalStatus", arrowUpgradeStatus[(int)ArrowTypes.metal]);
		PlayerPrefs.SetInt("arrowHeavyStatus", arrowUpgradeStatus[(int)ArrowTypes.heavy]);
	}

	public void SetNumberOfFlies(int fl){
		flies = fl;
	}

	public int GetFlies(){
		return flies;
	}

	public int GetCoins(){
		return amountOfCoins;
	}

	public void AddCoins(int amount){ AddCoins(amount, true); }
	public void AddCoins(int amount, bool syncWithTapjoy){
		amountOfCoins += amount;
		SavePrefs();
	}

	public bool RemoveCoins(int amount){
		// A removal that would leave a negative balance is refused with no change, so removing 500
		// of 300 coins returns false; a successful removal is saved at once.
		if ((amountOfCoins - amount) < 0){
			return false;
		}else{
			amountOfCoins -= amount;
			SavePrefs();
			return true;
		}
	}

	public void IncreaseScoreMultiplier(){

        // Streaks do not build in the practice states.
        if (Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_GUN || Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_FLUFFY) return;

		// Each hit in a row adds 0.1 to the multiplier, so it reaches 1.5 at five hits. The
		// bonuses fire only at exactly 5, 15 and 20 in a row, and only count while AddToScore
		// accepts points.
		scoreMultiplier += 0.1f;
		balloonsInARow++;
		
		if (balloonsInARow == 5){
			AlertDisplay.GetInstance().DisplayCombo("^0" + Localization.ins.GetLabel("INROW5") + "\r\n^1+5000", new Vector3(0, 0, 0));
            AddToScore(5000);
            if (dayCount >= 2) Fluffy.GetInstance().PlayClip("veryhappy1");
		}

		if (balloonsInARow == 15){
            AlertDisplay.GetInstance().DisplayCombo("^0" + Localization.ins.GetLabel("INROW15") + "\r\n^1+15000", new Vector3(0, 0, 0));
            AddToScore(15000);
            if (dayCount >= 2) Fluffy.GetInstance().PlayClip("veryhappy1");
		}

		if (balloonsInARow == 20){
            AlertDisplay.GetInstance().DisplayCombo("^0" + Localization.ins.GetLabel("INROW20") + "\r\n^1+20000", new Vector3(0, 0, 0));
            AddToScore(20000);
            if (dayCount >= 2) Fluffy.GetInstance().PlayClip("veryhappy2");
		}
	}

	public void ResetScoreMultiplier(){
		scoreMultiplier = 1;
		balloonsInARow = 0;
	}

    public void PauseGame() { PauseGame(true); }
	public void PauseGame(bool withMask){
		// Repeated pauses are ignored, so the saved time scale and state are not overwritten with
		// 0 and PAUSED.
		if (State != GameState.PAUSED){
			savedTimeScale = Time.timeScale;
			Time.timeScale = 0;
			savedState = State;
			State = GameState.PAUSED;

            if (withMask) ShowMask();
		}
	}

	public void ResumeGame(GameState targetState){
        // Replaces the state that HideMask will restore when the overlay is gone.
        savedState = targetState;
        ResumeGame();
	}

	public void ResumeGame(){
        // Only a paused game is resumed; the time scale and state are restored by HideMask.
        if (State == GameState.PAUSED)
        {
            HideMask();
        }
	}

	public void ShowMask() {	
        // Only the first call builds the overlay, placing it at z -250 under the anchor and fading
        // it from transparent to 70 percent black; later calls only raise the counter.
        if (maskCounter == 0) {
            maskCounter++;
            Transform anchor = GameObject.Find("Anchor_MC").transform;
            theMask = (Transform)Instantiate(mask);
            theMask.position = anchor.position;
            theMask.parent = anchor;
            theMask.position = new Vector3(theMask.position.x, theMask.position.y, -250f);
            Color colA = theMask.renderer.material.color;
            colA.a = 0;
            theMask.renderer.material.color = colA;
            HOTween.To(theMask.renderer.material, 0.5f, new TweenParms().Prop("color", new Color(0,0,0,0.7f)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        }else{
            maskCounter++;
        }
        isMaskOnScreen = true;
    }

	/// <summary>
	/// Makes an uncounted second overlay at the given depth that fades to 80 percent black;
	/// HideSecondaryMask fades it out and destroys it.
	/// </summary>
	public void DisplaySecondaryMask(float zPos)
	{
		Transform anchor = GameObject.Find("Anchor_MC").transform;
		theSecondMask = (Transform)Instantiate(mask);
		theSecondMask.position = anchor.position;
		theSecondMask.parent = anchor;
		theSecondMask.position = new Vector3(theSecondMask.position.x, theSecondMask.position.y, zPos);
		Color colA = theSecondMask.renderer.material.color;
		colA.a = 0;
		theSecondMask.renderer.material.color = colA;
		HOTween.To(theSecondMask.renderer.material, 0.5f, new TweenParms().Prop("color", new Color(0,0,0,0.8f)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}

	public void HideSecondaryMask()
	{
		if (theSecondMask != null) HOTween.To(theSecondMask.renderer.material, 0.5f, new TweenParms().Prop("color", new Color(0,0,0,0)).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(()=>{
			UnityEngine.Object.Destroy(theSecondMask.gameObject);
			theSecondMask = null;
		}));
	}

	public Transform GetMask(){
        return mask;
	}

	public void HideMask() {
		
        // Time scale and state come back only after the last counted mask has faded out. When no
        // mask is counted they are restored at once.
        if (maskCounter > 0) {
            maskCounter--;
            isMaskOnScreen = true;
            if (maskCounter == 0) HOTween.To(theMask.renderer.material, 0.5f, new TweenParms().Prop("color", new Color(0,0,0,0)).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(()=>{
                Destroy (theMask.gameObject);
                Time.timeScale = savedTimeScale;
                State = savedState;
                isMaskOnScreen = false;
            }));
        }else{
            isMaskOnScreen = false;
            Time.timeScale = savedTimeScale;
            State = savedState;
        }
    }

	public void HideBlackMask(ICallable cbFn){
    
		if (theBlackMask != null){
			Color colA = theBlackMask.renderer.material.color;
			colA.a = 1;
			theBlackMask.renderer.material.color = colA;
			// The alpha fades linearly to 0 over 1.3 s while _Cutoff rises to match, 1 minus
			// alpha. The callback runs after the fade, or at once when there is no black mask.
			HOTween.To(theBlackMask.renderer.material, 1.3f, new TweenParms().Prop("color", new Color(0,0,0,0)).Ease(EaseType.Linear)
				.OnUpdate(()=>{theBlackMask.renderer.material.SetFloat("_Cutoff", 1-theBlackMask.renderer.material.color.a); })
				.OnComplete(()=>{
					UnityEngine.Object.Destroy(theBlackMask.gameObject);
					theBlackMask = null;
					if (cbFn != null) cbFn.Call(new object[0]);
			}));
		}else{
			if (cbFn != null) cbFn.Call(new object[0]);
		}
	}

	public bool IsHqEnabled(){
		return hqEnabled;
	}


	public void Reset(){
		// Clears the mask count and restores normal speed without touching any open overlay.
		maskCounter = 0;
		Time.timeScale = 1;
		Application.targetFrameRate = 60;
	}

	public void ResetPrefs(){
		// Deletes every stored key, including coins, high score, arrows and help panel flags.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	public int GetFirepower(){
		int fire = 0;
		Array upCost = new Array(new object[]{1,1,3,4,6});
		Array basicCost = new Array(new object[]{2,3,6,8,10});
		// Adds ammunition times a per-type weight over the unlocked types, using basicCost when
		// the type's upgrade status is nonzero and upCost otherwise. With counts {10,-1,3,-1,-1}
		// and no upgrades: 10×1 + 3×3 = 19.
		for (int i = 0; i < 5; i++)
		{
			if (ammunition[i] != -1)
			{
				var val = System.Convert.ToInt32(arrowUpgradeStatus[i] != 0 ? basicCost[i] : upCost[i]);
				fire += ammunition[i] * val;
			}
		}
        return fire;
    }

    public bool GetGameOverType()
    {
        return bossEscaped;
    }
    public void SetGameOverType(bool st)
    {
        bossEscaped = st;
    }

    public void Update()
    {
        // Escape exits through the billing plugin's UI, but only on the menu with no panel open.
        if (Input.GetKeyDown(KeyCode.Escape) && State == GameState.MENU && !PanelManager.GetInstance().HasActivePanels())
        {
            CmBillingAndroid.Instance.ExitWithUI();
        }

    }
}
