/*
 * Shows an end-of-day summary that counts up six daily figures one row at a time, and grants the
 * day's coins when the home or next button is pressed. Awake gathers the values from GameManager
 * and AchievementManager, logs a day event to Flurry, sets the title and starts the DisplayLabels
 * coroutine. That coroutine tweens counterValue for each row and waits for each tween to finish
 * before moving to the next row. A star particle effect follows the counting row and is advanced
 * in Update; OnDestroy removes it and turns the score label back off.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core.Enums;

using UnityEngine;

[System.Serializable]
public class NextDayPanel : PanelsBase {

    public Transform homeButton;
    public Transform restartButton;
    public Transform nextButton;

    public int dailyCoins;

    public tk2dTextMesh titleLabel;

    //items,labels
    public Transform[] items;
    public tk2dTextMesh[] labels;

    public int scoreCounter;
    public int coinCounter;
    public int counterValue;

    public int[] targetValues;

	public bool itemDisplayFinished;

    public Transform cStars = null;
    public ParticleSystem fallingStars;

    private float _timeAtCurrentFrame;
    private float _timeAtLastFrame;
    private float deltaTime;

	public Transform particleEffect;
	
    // Use this for initialization
    public override void Awake() {
        cStars = null;

        dailyCoins = 0;
        ButtonMenuNextDay menuButton = (ButtonMenuNextDay)homeButton.GetComponent(typeof(ButtonMenuNextDay));
        // Both buttons award dailyCoins through GiveTheDailyCoins when pressed.
        if (menuButton != null) menuButton.SetCallback(new CallableAdapter(args => GiveTheDailyCoins()));

        ButtonNext nextDayButton = (ButtonNext)nextButton.GetComponent(typeof(ButtonNext));
        if (nextDayButton != null) nextDayButton.SetCallback(new CallableAdapter(args => GiveTheDailyCoins()));

        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        _timeAtLastFrame = _timeAtCurrentFrame;

        targetValues = new int[6];

        scoreCounter = 0;
        coinCounter = 0;

        animSpeed = 0.5f;

        float ratio = PanelManager.GetInstance().panelSizeRatio;


        visibleDestPos = new Vector3(0, 0, -270.0f);
        hiddenDestPos = new Vector3(0, -1100.0f, -270.0f);



        scaleToVisible = new Vector3(ratio, ratio, 1.0f);
        scaleToHidden = new Vector3(0.1f, 0.1f, 0.1f);


        // Coins are 30% of the day's score, rounded: a score of 1234 gives 370.2, so 370.
        dailyCoins = Mathf.RoundToInt(GameManager.GetInstance().dailyScore * 0.3f);
        // Row order must match items and labels: lost treasures, balloons, pigs, coins, score,
        // then rank.
        targetValues[0] = GameManager.GetInstance().dailyLostTreasures;
        targetValues[1] = AchievementManager.GetInstance().GetDailyBalloons();
        targetValues[2] = AchievementManager.GetInstance().GetDailyPigs();
        targetValues[3] = dailyCoins;
        targetValues[4] = GameManager.GetInstance().dailyScore;
        targetValues[5] = GameManager.GetInstance().currentRank;


        for (int i = 0; i < items.Length; i++) {
            // Rows start pushed back to z 100 and are brought forward to z -2 one by one as
            // DisplayLabels reaches them.
            Vector3 lp = items[i].localPosition; lp.z = 100; items[i].localPosition = lp;
        }


        //FLURRYYYYYY
        int day = GameManager.GetInstance().dayCount + 1;
        // day is dayCount plus one, and an event is sent only when day is below 41.
        if (day < 41) {
            GameManager gm = GameManager.GetInstance();
            if (gm != null) {
                string eventName = "day_" + day;
                // The event is named day_N, and its parameters are GameManager values turned into
                // strings; the total-coin entry already includes this day's coins.
                FlurryAndroid.logEvent(eventName, new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "Megmaradt_tuzero", gm.GetFirepower().ToString() },
                    { "Napi coinok", dailyCoins.ToString() },
                    { "Kincsek szama", (8 - gm.GetStolenTreasures()).ToString() },
                    { "Napi elveszett kincs", gm.dailyLostTreasures.ToString() },
                    { "Osszes coin", (gm.amountOfCoins + dailyCoins).ToString() },
                    { "Restartok szama", gm.dailyRestarts.ToString() },
                    { "Legyek", gm.GetFlies().ToString() }
                }, false);
            }
        }


        //LABELS INIT

        if (titleLabel != null) {
            titleLabel.text = Localization.ins.GetLabel("NEXTDAY_TITLE", (GameManager.GetInstance().dayCount + 1).ToString());
            titleLabel.Commit();
        }

        GameManager.GetInstance().ToggleScoreLabel(true);


        StartCoroutine(DisplayLabels());
    }

    public virtual void GiveTheDailyCoins()
    {
        GameManager.GetInstance().AddCoins(dailyCoins);
    }

    public virtual IEnumerator DisplayLabels()
    {
        // A rank of zero or less drops the last row, so with rank 0 only the first five rows are
        // shown.
        int length = (targetValues[5] <= 0) ? targetValues.Length - 1 : targetValues.Length;

        for (int i = 0; i < length; i++) {

            counterValue = 0;

            Vector3 vHolder = items[i].localPosition;
            vHolder.z = -2;
            items[i].localPosition = vHolder;

            Tweener itemTween = null;

            // A row with nothing to count finishes at once; only a positive target clears this
            // flag until its tween completes.
            itemDisplayFinished = true;

            if (targetValues[i] > 0) {
				itemDisplayFinished = false;
			
				// One particle instance is created on the first counting row and is then moved
				// under each later label.
				if (cStars == null) cStars = (Transform)Instantiate(particleEffect, labels[i].transform.position, Quaternion.identity);
	            if (cStars != null) {
	                cStars.parent = null;
	                cStars.position = labels[i].transform.position;
	                cStars.parent = labels[i].transform;
	                fallingStars = (ParticleSystem)cStars.GetComponent(typeof(ParticleSystem));
	                fallingStars.Play();
	                Vector3 zHolder = cStars.localPosition;
	                zHolder.z = -30;
	                cStars.localPosition = zHolder;
	            }

	            // Copies i so the OnUpdate lambda uses this row's label and target.
	            int i_ = i; //waits for the end of itr
	            // Limits the counter sound to once per 0.06 s of real time, using the time that
	            // Update stores each frame.
	            var lastTimeLocal = _timeAtCurrentFrame + 0.06f;
	            itemTween = HOTween.To(this, 0.5f, new TweenParms().Prop("counterValue", targetValues[i_]).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.Linear).OnUpdate(() =>
	            {
	                UpdateTheLabel(labels[i_], counterValue);
	                if (_timeAtCurrentFrame > lastTimeLocal) {
	                    GameAudioManager.GetInstance().PlaySound("SCORE_COUNTER", false);
	                    lastTimeLocal = _timeAtCurrentFrame + 0.06f;
	                }
	            }).OnComplete(delegate() { itemDisplayFinished = true; }));
			}
			else UpdateTheLabel(labels[i],0);
        	

			
			// The coroutine waits here each frame, so the rows count up strictly one after
			// another.
			while(!itemDisplayFinished){
				yield return null;
			}
			
			
			// Complete then Kill leaves the counter at its target and releases the tween before
			// the next row starts.
			if(itemTween!=null){ itemTween.Complete();itemTween.Kill();itemTween=null;
				if (cStars != null) fallingStars.Stop();
			}
        }


        // Turning emission off after the last row stops new stars from spawning.
        if (cStars != null) fallingStars.enableEmission = false;

        yield return null;
    }

    public virtual void UpdateTheLabel(tk2dTextMesh theLabel, int theValue)
    {
        // -1 blanks the label; other values get group separators, so 12345 shows as 12,345 under
        // an English culture.
        if (theValue == -1) theLabel.text = string.Empty; else theLabel.text = theValue.ToString("N0");
        theLabel.Commit();
    }

    public virtual void Update()
    {
        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
        _timeAtLastFrame = _timeAtCurrentFrame;


        // Passes Simulate the real-time gap between frames computed above.
        if (fallingStars != null) fallingStars.Simulate(deltaTime);
    }

    public virtual void OnDestroy()
    {
        if (cStars != null) {
            // The particle object is detached first because it was parented under a label.
            cStars.parent = null;
            Destroy(cStars.gameObject);
            cStars = null;
            fallingStars = null;
        }

        // Undoes the ToggleScoreLabel(true) call made in Awake.
        GameManager.GetInstance().ToggleScoreLabel(false);
    }
}
