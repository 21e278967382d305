/*
 * Destroys whatever enters the bottom trigger, awarding score first. A treasure is detached and
 * counted, then the entered object is walked up to its root. A pig root adds 300 points. A boss
 * complex root during BOSS adds a day-scaled bonus and switches to NEXTDAY.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BottomTrigger : MonoBehaviour {
	
	private Spawn Spawner;
	private GameManager Manager;
	public virtual void Start () {
		Spawner = Spawn.GetInstance();
		Manager = GameManager.GetInstance();
	}
	
	public virtual void OnTriggerEnter (Collider collider) {
		GameObject objectEntered = collider.gameObject;
		if (objectEntered.tag == "treasure") {
			// Detaching first means the climb below stops at the treasure, so only the treasure is
			// destroyed.
			objectEntered.transform.parent = null;
			AchievementManager.GetInstance().CollectTreasure();
			GameAudioManager.GetInstance().PlaySound("TREASURE_COLLECTED", false);
		}
		
		while (objectEntered.transform.parent) {
			objectEntered = objectEntered.transform.parent.gameObject;
		}
		
		if(objectEntered.tag == "pig" && Spawner.currentPlayState != PlayState.GAMEOVER) {
			Manager.AddToScore(300);
			AchievementManager.GetInstance().PigKill();
		}
		
		if (objectEntered.tag == "complexroot" && Spawner.currentPlayState != PlayState.GAMEOVER) {
			BaseComplex comp = null;
			comp = (BaseComplex)objectEntered.GetComponent(typeof(BaseComplex));
			if (comp != null) {
				if (comp.isBossComplex && Spawner.currentPlayState == PlayState.BOSS) {
					// With dayCount 2 this adds 500 * 3 = 1500.
					Manager.AddToScore(500 * (Manager.dayCount+1));
					Spawner.currentPlayState = PlayState.NEXTDAY;
				}
			}
		}
		
		Destroy(objectEntered);
		
	}
}
