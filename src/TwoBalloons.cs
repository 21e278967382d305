/*
 * Builds a two-balloon carrier in which each balloon link body joins its own pole and six pigs are
 * stacked above the ship. Start disables collisions within the linked pairs, between the ship and
 * its poles and balloons, and between tagged shields and balloon 2. Once the ship's local height
 * passes 2000, the carrier steals all treasures and destroys its root object.
 */
using UnityEngine;

public class TwoBalloons : BaseComplex {
	public Transform BigBalloon1;
	public Transform BigBalloon2;
	public Transform Ship;
	
	public Transform jBigBalloon1;
	public Transform jBigBalloon2;
	public Transform jPole1;
	public Transform jPole2;
	
	public override void Awake() {
		JoinBodies(jBigBalloon1, jPole1);
		JoinBodies(jBigBalloon2, jPole2);
		
		// These offsets are smaller than the big bosses' offsets. After the shift, posX is the
		// ship's x+25 and posY its y+10, so the pyramid centres at ship x-60.
		CreatePassenger(Ship.position.x + 55, Ship.position.y + 55);
		
		base.Awake();
	}
	
	public virtual void Start() {
		Physics.IgnoreCollision(jBigBalloon1.collider, BigBalloon1.collider);
		Physics.IgnoreCollision(jBigBalloon2.collider, BigBalloon2.collider);
		Physics.IgnoreCollision(jPole1.collider, Ship.collider);
		Physics.IgnoreCollision(jPole2.collider, Ship.collider);
		Physics.IgnoreCollision(Ship.collider, BigBalloon1.collider);
		Physics.IgnoreCollision(Ship.collider, BigBalloon2.collider);
		
		// Only balloon 2 is exempted, and only from shields that are tagged when Start runs.
		GameObject[] shields_intact=GameObject.FindGameObjectsWithTag("shield");
		foreach (GameObject shield in shields_intact) {
			Physics.IgnoreCollision(shield.collider, BigBalloon2.collider);
		}
	}
	
	public virtual void FixedUpdate() {
		if(Ship.localPosition.y <= 2000.0)
			return;

		GameManager.GetInstance().StealAllTreasures();

		var root = gameObject;
		while(root.transform.parent)
			root = root.transform.parent.gameObject;

		Destroy(root);
	}

	public override Transform CreatePassenger(float posX, float posY) {
		int height = 3;
		int maxWidth = 3;
		int cntHeight;
		int cntWidth;
		
		posX -= 30;
		posY -= 45;
		
		for(cntHeight = 0; cntHeight < height; cntHeight++) {
			for(cntWidth = 0; cntWidth < maxWidth; cntWidth++) {
				Instantiate(pig, new Vector3(posX + cntWidth*170 - (height-cntHeight)*85, posY+cntHeight*100, 0),Quaternion.identity);
			}
			maxWidth--;
		}
		return null;
	}
}
