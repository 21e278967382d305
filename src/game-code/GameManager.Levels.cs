using UnityEngine;
using Holoville.HOTween;

public partial class GameManager
{
	public void LoadLevel(string levelName){
		Transform anchor = GameObject.Find("Anchor_MC").transform;
		theBlackMask = (Transform)Instantiate(blackMask, new Vector3(anchor.position.x, anchor.position.y, -400f), Quaternion.identity);
		DontDestroyOnLoad(theBlackMask.gameObject);
		Color colA = theBlackMask.renderer.material.color;
		colA.a = 0;
		theBlackMask.renderer.material.color = colA;
		colA.a = 1;
		HOTween.To(theBlackMask.renderer.material, 0.5f, new TweenParms().Prop("color", colA).UpdateType(UpdateType.TimeScaleIndependentUpdate).OnComplete(()=>{
			Application.LoadLevel(levelName);
		}));
	}

	public void StartTheDay(){
		((BackgroundManager)GameObject.Find("BackgroundManager").GetComponent(typeof(BackgroundManager))).SetBackground();
	}
}
