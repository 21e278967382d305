/*
 * Builds a six-balloon boss in Awake. It calls JoinBodies to pair four balloon bodies with two
 * poles and two more with the ship, then stacks six pigs above the ship. Start turns off
 * collisions between each linked pair, between the ship and every balloon and link body, and
 * between tagged shields and balloons 3, 4 and 6. In each physics step the ship's height is
 * checked, and once it passes the limit the boss steals all treasures and destroys its whole
 * object tree.
 */
using UnityEngine;

public class BigBoss6Ball : BaseComplex {
	public Transform BigBalloon1;
	public Transform BigBalloon2;
	public Transform BigBalloon3;
	public Transform BigBalloon4;
	public Transform BigBalloon5;
	public Transform BigBalloon6;
	public Transform Ship;
	
	public Transform jBigBalloon1;
	public Transform jBigBalloon2;
	public Transform jBigBalloon3;
	public Transform jBigBalloon4;
	public Transform jBigBalloon5;
	public Transform jBigBalloon6;
	public Transform jPole1;
	public Transform jPole2;
	public Transform jShip1;
	public Transform jShip2;
	
	public override void Awake() {
		base.Awake();
		JoinBodies(jBigBalloon1, jPole1);
		JoinBodies(jBigBalloon2, jPole1);
		
		JoinBodies(jBigBalloon3, jPole2);
		JoinBodies(jBigBalloon4, jPole2);
		
		JoinBodies(jBigBalloon5, jShip1);
		JoinBodies(jBigBalloon6, jShip2);
		
		// Pigs are placed from the ship's world position as it is during Awake, and they are
		// created unparented, so later ship movement leaves them where they are.
		CreatePassenger(Ship.position.x + 85, Ship.position.y + 105);
	}
	
	public virtual void Start() {
		Physics.IgnoreCollision(jBigBalloon1.collider, BigBalloon1.collider);
		Physics.IgnoreCollision(jBigBalloon2.collider, BigBalloon2.collider);
		Physics.IgnoreCollision(jBigBalloon3.collider, BigBalloon3.collider);
		Physics.IgnoreCollision(jBigBalloon4.collider, BigBalloon4.collider);
		Physics.IgnoreCollision(jBigBalloon5.collider, BigBalloon5.collider);
		Physics.IgnoreCollision(jBigBalloon6.collider, BigBalloon6.collider);
		Physics.IgnoreCollision(jPole1.collider, Ship.collider);
		Physics.IgnoreCollision(jPole2.collider, Ship.collider);
		Physics.IgnoreCollision(jShip1.collider, Ship.collider);
		Physics.IgnoreCollision(jShip2.collider, Ship.collider);
		Physics.IgnoreCollision(Ship.collider, BigBalloon1.collider);
		Physics.IgnoreCollision(Ship.collider, BigBalloon2.collider);
		Physics.IgnoreCollision(Ship.collider, BigBalloon3.collider);
		Physics.IgnoreCollision(Ship.collider, BigBalloon4.collider);
		Physics.IgnoreCollision(Ship.collider, BigBalloon5.collider);
		Physics.IgnoreCollision(Ship.collider, BigBalloon6.collider);

		
		// Only shields carrying the tag when Start runs get these exemptions; shields that appear
		// later still collide with these balloons.
		GameObject[] shields_intact=GameObject.FindGameObjectsWithTag("shield");
		foreach (GameObject shield in shields_intact) {
			Physics.IgnoreCollision(shield.collider, BigBalloon3.collider);
			Physics.IgnoreCollision(shield.collider, BigBalloon4.collider);
			Physics.IgnoreCollision(shield.collider, BigBalloon6.collider);
		}
	}
	
	public virtual void FixedUpdate() {
		if(Ship.localPosition.y <= 2000.0)
			return;

		GameManager.GetInstance().StealAllTreasures();

		var root = gameObject;
		// Climbs to the topmost ancestor so that Destroy removes the whole hierarchy this boss
		// sits in, not just this object.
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
				// Rows shrink from three pigs to one and each row starts 85 further right, so
				// every row is centred on posX-85, forming a pyramid with rows 100 apart.
				Instantiate(pig, new Vector3(posX + cntWidth*170 - (height-cntHeight)*85, posY+cntHeight*100, 0),Quaternion.identity);
			}
			maxWidth--;
		}
		return null;
	}
}
