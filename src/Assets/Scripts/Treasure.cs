/*
 * Reports one stolen treasure and destroys this object once it rises above an escape height.
 * Deactivate pauses that check for one second of fixed time.
 */
using UnityEngine;

[System.Serializable]
public class Treasure : MonoBehaviour {
	private int escapeHeight;
	private bool isActive = true;
	private float reactivationTime;
	public virtual void Awake () {
		// For example, a ratio of 0.5 gives 1536*0.5+64 = 832.
		escapeHeight = (int)(1536*PanelManager.GetInstance().panelSizeRatio + 64);
		isActive = true;
	}
	
	public virtual void FixedUpdate () {
		if (!isActive && Time.fixedTime > reactivationTime)
			isActive = true;
		if (transform.position.y > escapeHeight && isActive) {
			GameManager.GetInstance().OneTreasureStolen();
			Destroy(gameObject);
		}
	}
	
	public virtual void Deactivate() {
		isActive = false;
		reactivationTime = Time.fixedTime + 1.0f;
	}
	
    public virtual void OnDestroy() {
		for (int i = 0; i < transform.childCount ; i++ ) {
			if(transform.GetChild(i).tag == "particle") {
				transform.GetChild(i).parent = null;
				// Detaching a child shifts later children down, so the same index is checked
				// again.
				i--;
			}
		}
    }	
}
