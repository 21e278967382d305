/*
 * Awake builds the simplest complex. Each balloon joins the platform joint piece on its side, and
 * those pieces ignore collisions with the platform. Outside the two practice states, a passenger
 * is fixed 74 units above the platform using the inherited breakForce, and then base.Awake runs.
 */
using UnityEngine;


[System.Serializable]
public class OnePlatform : BaseComplex {
	
	public Transform Platform;		
	
	public Transform JBalloonLeft;
	public Transform JBalloonRight;
	
	public Transform JPlatformLeft;
	public Transform JPlatformRight;
	

	
	public override void Awake() {
		
		JoinBodies(JBalloonLeft, JPlatformLeft);
		JoinBodies(JBalloonRight, JPlatformRight);
		
		Physics.IgnoreCollision(JPlatformLeft.collider, Platform.collider, true);
		Physics.IgnoreCollision(JPlatformRight.collider, Platform.collider, true);
		
		//CreatePassenger
		if(Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_GUN &&
			Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_FLUFFY) {
				
			Transform temp = CreatePassenger(Platform.position.x, Platform.position.y+74);
			FixedJoint fj = (FixedJoint) temp.gameObject.AddComponent(typeof(FixedJoint));
			fj.connectedBody = (Platform.gameObject.rigidbody);
			fj.breakForce = breakForce;
			
		}

		base.Awake();
	}
}
