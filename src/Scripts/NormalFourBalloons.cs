/*
 * Awake builds a complex of four balloons. Every balloon and both platform joint pieces join one
 * central body, and those pieces stop colliding with the platform. Outside the two practice
 * states, a passenger sits 74 units above the platform on a breakable FixedJoint, and then
 * base.Awake runs.
 */
using UnityEngine;


[System.Serializable]
public class NormalFourBalloons : BaseComplex {
	
	public Transform Platform;
	
	public Transform JBalloon1;
	public Transform JBalloon2;
	public Transform JBalloon3;
	public Transform JBalloon4;
	
	public Transform JBigToPad;
	
	public Transform JPlatformLeft;
	public Transform JPlatformRight;

	
	public override void Awake() {
		
		JoinBodies(JBalloon1, JBigToPad);
		JoinBodies(JBalloon2, JBigToPad);
		JoinBodies(JBalloon3, JBigToPad);
		JoinBodies(JBalloon4, JBigToPad);
		
		JoinBodies(JPlatformLeft, JBigToPad);
		JoinBodies(JPlatformRight, JBigToPad);
		
		// Ignoring these pairs keeps the joint pieces from pushing against the platform they are
		// attached to.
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
