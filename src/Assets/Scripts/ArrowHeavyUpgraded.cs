/*
 * On the first release of touch 0 while active and unpaused, spawns one childPrefab copy at this
 * arrow's position, then ignores touches.
 */
using UnityEngine;

[System.Serializable]
public class ArrowHeavyUpgraded : Arrow {
	
	public Transform childPrefab;
	/// <summary>
	/// Set by SpawnChildren and reset in Start, so Update spawns at most once.
	/// </summary>
	bool isTapped;
	
	public override void Start ()
	{
		isTapped = false;
		
		base.Start();
	}
	
	public virtual void Update ()
	{
		if (GameManager.GetInstance().State == GameManager.GameState.PAUSED || isTapped || !isActive)
			return;
		
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				SpawnChildren ();
			}
		}
	}
	
	public virtual void SpawnChildren ()
	{
		isTapped = true;
		
		Debug.Log("ARROW TAPPED");
		Transform newChild = (Transform) GameObject.Instantiate(childPrefab, this.transform.position, Quaternion.identity);
		// Keeps the spawn x and y and replaces only z.
		newChild.position = new Vector3(newChild.position.x, newChild.position.y, -60);
		
		
	}
	
}
