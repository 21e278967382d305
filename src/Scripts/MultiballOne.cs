/*
 * Awake builds the multiball complex. Three balloons hang from each of the two multi bodies, and
 * each multi joins the platform joint piece on its own side. Those pieces ignore collisions with
 * the platform. Outside the two practice play states, a passenger is placed 74 units above the
 * platform. base.Awake runs last, after every joint exists.
 */
using UnityEngine;


[System.Serializable]
public class MultiballOne : BaseComplex {
	
	public Transform Platform;
	
	public Transform JPlatformLeft;
	public Transform JPlatformRight;

	public Transform jBalloonLeft1;
	public Transform jBalloonLeft2;
	public Transform jBalloonLeft3;
	
	public Transform jBalloonRight1;
	public Transform jBalloonRight2;
	public Transform jBalloonRight3;
	
	public Transform jMultiLeft;
	public Transform jMultiRight;

	
	public override void Awake() {
		
	//Balloons to Multis
		JoinBodies(jBalloonLeft1, jMultiLeft);
		JoinBodies(jBalloonLeft2, jMultiLeft);
		JoinBodies(jBalloonLeft3, jMultiLeft);
		
		JoinBodies(jBalloonRight1, jMultiRight);
		JoinBodies(jBalloonRight2, jMultiRight);
		JoinBodies(jBalloonRight3, jMultiRight);
		
	//Multis to platform
		JoinBodies(jMultiLeft, JPlatformLeft);
		JoinBodies(jMultiRight, JPlatformRight);
		
	//trigger platform
		Physics.IgnoreCollision(JPlatformLeft.collider, Platform.collider, true);
		Physics.IgnoreCollision(JPlatformRight.collider, Platform.collider, true);
		
		//CreatePassenger
		if(Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_GUN &&
			Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_FLUFFY) {
				
			Transform temp = CreatePassenger(Platform.position.x, Platform.position.y+74);
			// The FixedJoint is added to the passenger and connected to the platform's rigidbody.
			// breakForce is inherited, so a hard enough hit breaks the passenger loose.
			FixedJoint fj = (FixedJoint) temp.gameObject.AddComponent(typeof(FixedJoint));
			fj.connectedBody = (Platform.gameObject.rigidbody);
			fj.breakForce = breakForce;
			
		}
		
		
		base.Awake();
	}
}
