/*
 * Start picks the sound set from HP. DestroyShield plays the destroy sound, frees the children,
 * spawns a particle and destroys the shield.
 */
using UnityEngine;

[System.Serializable]
public class Shield : MonoBehaviour {
	
	
	public int HP = 1;
	public GameObject particle;
	
	public string soundId;
	
	public virtual void Start() {
		//1 wood, 5 metal
		if(HP == 5) soundId = "SHIELD_METAL";
		else soundId = "SHIELD_WOOD";
	}
	
	public virtual void DestroyShield() {
		GameAudioManager.GetInstance().PlaySound(soundId + "_DESTROY", false);
		
		// Unparenting a child lowers childCount, so index 0 always holds the next child and the
		// loop ends once every child is freed.
		while(this.transform.childCount != 0) {
			Transform child = this.transform.GetChild(0);
			child.rigidbody.isKinematic = false;
			child.parent = null;
		}
		
		GameObject temp = CFX_SpawnSystem.GetNextObject(particle, true);
		temp.transform.position = this.gameObject.transform.position;
		Destroy(this.gameObject);		
	}
}
