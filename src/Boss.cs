/*
 * Builds a four-balloon boss entirely in Awake. Each balloon link body joins one of four ship link
 * bodies, and passengers are spawned through the inherited CreatePassenger at 100 above the ship.
 * Collisions are then switched off within each linked pair, between the ship and its four link
 * bodies, and between ship links 1 and 2 and between ship links 3 and 4. This boss has no height
 * check and no shield handling.
 */
using UnityEngine;

public class Boss : BaseComplex {
	public Transform Balloon1;
	public Transform Balloon2;
	public Transform Balloon3;
	public Transform Balloon4;
	public Transform Ship;
	
	public Transform jBalloon1;
	public Transform jBalloon2;
	public Transform jBalloon3;
	public Transform jBalloon4;
	public Transform jShip1;
	public Transform jShip2;
	public Transform jShip3;
	public Transform jShip4;
	
	public override void Awake() {

		JoinBodies(jBalloon1, jShip1);
		JoinBodies(jBalloon2, jShip2);
		JoinBodies(jBalloon3, jShip3);
		JoinBodies(jBalloon4, jShip4);
		
		CreatePassenger(Ship.position.x, Ship.position.y + 100);
		
		Physics.IgnoreCollision(jBalloon1.collider, Balloon1.collider);
		Physics.IgnoreCollision(jBalloon2.collider, Balloon2.collider);
		Physics.IgnoreCollision(jBalloon3.collider, Balloon3.collider);
		Physics.IgnoreCollision(jBalloon4.collider, Balloon4.collider);
		Physics.IgnoreCollision(jShip1.collider, Ship.collider);
		Physics.IgnoreCollision(jShip2.collider, Ship.collider);
		Physics.IgnoreCollision(jShip3.collider, Ship.collider);
		Physics.IgnoreCollision(jShip4.collider, Ship.collider);
		Physics.IgnoreCollision(jShip1.collider, jShip2.collider);
		Physics.IgnoreCollision(jShip3.collider, jShip4.collider);
		
		base.Awake();
	}
}
