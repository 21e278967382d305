/*
 * Builds the game-over panel. On Awake it chooses a message, logs a game_over event with the run's
 * statistics, and resets the game-over type. It then restarts the day and grants 2500 bonus coins.
 * The coin label counts up to the bonus with a HOTween tween while a star particle effect plays on
 * it. Both the tween and the particles run on real time, so they keep moving when Time.timeScale
 * is changed. OnDestroy tears the particle effect down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

[System.Serializable]
public class GameOverPanel	:	PanelsBase	{
	
	public Transform homeButton;
	public Transform restartButton;
	public tk2dTextMesh label;
	public tk2dTextMesh coinLabel;
	public int counterValue = 0;
	
	public Transform particleEffect;
	public Transform cStars;
	public ParticleSystem fallingStars;
	float _timeAtCurrentFrame;
	float _timeAtLastFrame = 0.0f;
	float deltaTime;
	
	public override void Awake()
	{
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		_timeAtLastFrame = _timeAtCurrentFrame;
		
		animSpeed = 0.5f;

		float _panelSizeRatio = PanelManager.GetInstance().panelSizeRatio;
		visibleDestPos = new Vector3( 0, 0, -270.0f);
		hiddenDestPos = new Vector3( 0, -1100.0f, -270.0f);
		scaleToVisible = new Vector3( 1.0f, 1.0f, 1.0f);
		scaleToHidden = new Vector3(0.1f, 0.1f, 0.1f);
		
		string _text;
		// The long retry message is shown only when all 8 treasures are stolen; any other count
		// gets the escape message.
		if (GameManager.GetInstance().stolenTreasures != 8)
			_text = "Don't let the ship to escape!";
		else
			_text = "All treasures are stolen!\r\nTry it again,\r\nyou can do it better!";
		label.text = _text;
		label.Commit();

		
		Dictionary<string, string> _dict = new Dictionary<string, string>();
        _dict.Add("Nap", "" + (GameManager.GetInstance().dayCount+1));
        _dict.Add("Miert?", (GameManager.GetInstance().GetGameOverType() == false ? "Kincs" : "Boss"));
        _dict.Add("Megmaradt_tuzero", "" + GameManager.GetInstance().GetFirepower());
        _dict.Add("Coinok", "" + GameManager.GetInstance().GetCoins());
        _dict.Add("Legyek", "" + GameManager.GetInstance().GetFlies());
        FlurryAndroid.logEvent("game_over", _dict, false);
        
        // The type is logged in the event above before this resets it to false for the next game.
        GameManager.GetInstance().SetGameOverType(false);
        
		int _bonusCoins = 2500;
		GameManager.GetInstance().RestartDay(true);
		GameManager.GetInstance().AddCoins(_bonusCoins);		
		counterValue = 0;
		
		if (_bonusCoins > 0)
		{
			if (cStars == null)
            	cStars = Instantiate(particleEffect, coinLabel.transform.position, Quaternion.identity) as Transform;
            if (cStars != null)
            {
                // The effect is placed at the label's world position, then parented to the label
                // so it follows it, and finally pushed to local z -60.
                cStars.parent = null;
                cStars.position = coinLabel.transform.position;
                cStars.parent = coinLabel.transform.transform;
                fallingStars = cStars.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
                fallingStars.Play();
                cStars.localPosition = new Vector3(cStars.localPosition.x, cStars.localPosition.y, -60);
            }

			// Tweens counterValue from 0 to 2500 over 1 second, linearly and independent of
			// timeScale. Each step rewrites the label, and emission stops when the tween
			// completes.
			HOTween.To(this, 1f, new TweenParms()
            .Prop("counterValue", _bonusCoins, false)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Ease(EaseType.Linear)
            .OnUpdate(delegate {
            	coinLabel.text = counterValue.ToString("N0");
		        coinLabel.Commit();
            })
            .OnComplete(delegate {
            	if (cStars != null) fallingStars.enableEmission = false;
            }));
        } else {
        	coinLabel.text = counterValue.ToString("N0");
		    coinLabel.Commit();
		}
	}

	public virtual void Update()
	{
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
        deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
        _timeAtLastFrame = _timeAtCurrentFrame;
        
        // Steps the particles by hand with real elapsed time, in line with the tween's update
        // type.
        if (fallingStars != null) fallingStars.Simulate(deltaTime);
	}
	
	public virtual void OnDestroy()
	{
		// Stops and destroys the effect and clears both references, so Update no longer touches
		// the particles.
		if (cStars != null)
        {
            fallingStars.Stop();
            cStars.parent = null;
            GameObject.Destroy(cStars.gameObject);
            cStars = null;
            fallingStars = null;
        }
	}
}
