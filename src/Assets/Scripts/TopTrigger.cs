/*
 * Destroys the whole hierarchy of anything that enters this trigger. During the boss phase, a boss
 * balloon or boss complex reaching it first steals all treasures, and a boss balloon also sets the
 * game-over type.
 */
using UnityEngine;

[System.Serializable]
public class TopTrigger : MonoBehaviour {
	private Spawn Spawner;
	private GameManager Manager;
	
	public virtual void Start () {
		Spawner = Spawn.GetInstance();
		Manager = GameManager.GetInstance();
	}
	
	public virtual void OnTriggerEnter(Collider collider) {
		GameObject root = collider.gameObject;

		if (root.tag == "balloon" && Spawner.currentPlayState == PlayState.BOSS) {
			Balloon balloon = (Balloon) root.GetComponent(typeof(Balloon));
			if (balloon != null && balloon.isBoss == true) {
				GameManager.GetInstance().StealAllTreasures();
		        GameManager.GetInstance().SetGameOverType(true);
			}
		}



		// Climbs to the topmost parent so the entire object is destroyed, not just the child that
		// owns the collider.
		while (root.transform.parent ) {
			root = root.transform.parent.gameObject;
		}


		if (root.tag == "complexroot" &&  Spawner.currentPlayState != PlayState.GAMEOVER)	{
			BaseComplex origin = null;
			origin = (BaseComplex) root.GetComponent(typeof(BaseComplex));
			if (origin != null && origin.isBossComplex && Spawner.currentPlayState == PlayState.BOSS)
				GameManager.GetInstance().StealAllTreasures();
		}
		Destroy(root);
	}
}
