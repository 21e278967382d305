/*
 * Moves a sun and three clouds with HOTween. The sun moves in local space, linearly, over the game
 * manager's day length. The clouds move in world space over fixed durations. All four tweens are
 * built once in Awake and kept after completion so ResetSunAndClouds can replay them from the
 * start.
 */
using Holoville.HOTween;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class TweenHandler : MonoBehaviour {
	public Transform Sun;
	public Transform Cloud1;
	public Transform Cloud2;
	public Transform Cloud3;
	
	private Tweener sunTween;
	private Tweener cloudTween1;
	private Tweener cloudTween2;
	private Tweener cloudTween3;
	
	public virtual void Awake () {
	    sunTween   = HOTween.To (Sun, GameManager.GetInstance().GetDayLength(), new TweenParms().Prop("localPosition", new Vector3(612.0f, -604.0f, 400.0f)).Ease(EaseType.Linear).OnComplete(EndOfDay));
	    cloudTween1 = HOTween.To (Cloud1, 800, "position", new Vector3(1900.0f, 669.0f, 390.0f));
	    cloudTween2 = HOTween.To (Cloud2, 700, "position", new Vector3(2000.0f, 669.0f, 390.0f));
	    cloudTween3 = HOTween.To (Cloud3, 650, "position", new Vector3(1800.0f, 669.0f, 390.0f));
	    // Without this, finished tweens would be killed and the later Restart calls could not
	    // replay them.
	    sunTween.autoKillOnComplete = false;
	    cloudTween1.autoKillOnComplete = false;
	    cloudTween2.autoKillOnComplete = false;
	    cloudTween3.autoKillOnComplete = false;
	}
	
	public virtual void EndOfDay() {
	}
	
	public virtual void ResetSunAndClouds() {
		sunTween.Restart();
		cloudTween1.Restart();
		cloudTween2.Restart();
		cloudTween3.Restart();
		
	}
}
