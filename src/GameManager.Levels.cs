/*
 * Handles two level tasks for GameManager. LoadLevel fades a black mask over the screen and loads
 * the named level once the fade ends. StartTheDay waits until the game leaves the PAUSED state,
 * then refreshes the score, the arrow amounts and the background.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public partial class GameManager
{
	public void LoadLevel(string levelName){
		Transform anchor = GameObject.Find("Anchor_MC").transform;
		// The mask is placed at the anchor's x and y, with z at -400.
		theBlackMask = (Transform)Instantiate(blackMask, new Vector3(anchor.position.x, anchor.position.y, -400f), Quaternion.identity);
		// The mask is kept through the load, so the screen stays black while the new level comes
		// in.
		DontDestroyOnLoad(theBlackMask.gameObject);
		Color colA = theBlackMask.renderer.material.color;
		// The mask starts fully transparent and is tweened to opaque over 0.5 s. The time-scale
		// independent update lets the fade run even while the game's time scale is 0.
		colA.a = 0;
		theBlackMask.renderer.material.color = colA;
		colA.a = 1;
		HOTween.To(theBlackMask.renderer.material, 0.5f, new TweenParms().Prop("color", colA).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(()=>{
			// The level loads only when the fade completes, not when LoadLevel is called.
			Application.LoadLevel(levelName);
		}));
	}

	public void StartTheDay(){
		StartCoroutine(StartTheDayAfterPause());
	}

	// once the pause of the panel just removed has ended (its mask's fade restores the saved state), with the day's labels
	IEnumerator StartTheDayAfterPause(){
		while (State == GameState.PAUSED) yield return null;
		// These refreshes run only after the coroutine's wait loop sees a state other than PAUSED.
		UpdateScoreLabel();
		UpdateArrowAmounts();
		((BackgroundManager)GameObject.Find("BackgroundManager").GetComponent(typeof(BackgroundManager))).SetBackground();
	}
}
