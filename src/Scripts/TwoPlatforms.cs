/*
 * Awake builds a complex of two platforms held by three balloons. The left and middle balloons
 * join platform 1's pieces, and the right balloon joins platform 2's right piece. Platform 2's
 * left piece is held by a linking body and by a joint from platform 1's left piece. Collisions are
 * switched off between each platform and its pieces and around the linking body. Outside the
 * practice states, each platform then gets a passenger on a breakable FixedJoint, and base.Awake
 * runs.
 */
using UnityEngine;


[System.Serializable]
public class TwoPlatforms : BaseComplex {
	
	public Transform Platform1;
	public Transform Platform2;
	
	public Transform JBallLeft;
	public Transform JBallMiddle;
	public Transform JBallRight;
	public Transform JPlatform1Platform2;
	
	public Transform JPlatform1Left;
	public Transform JPlatform1Right;
	public Transform JPlatform2Left;
	public Transform JPlatform2Right;
	
	
	private Vector3 Platform1Pos;
	private Vector3 Platform2Pos;
	
	public override void Awake() {
		
		JoinBodies(JBallLeft, JPlatform1Left);
		JoinBodies(JBallMiddle, JPlatform1Right);
		JoinBodies(JPlatform1Platform2, JPlatform2Left);
		JoinBodies(JBallRight, JPlatform2Right);
		JoinBodies(JPlatform1Left, JPlatform2Left);
		
		Physics.IgnoreCollision(JPlatform1Left.collider, Platform1.collider, true);
		Physics.IgnoreCollision(JPlatform1Right.collider, Platform1.collider, true);
		
		Physics.IgnoreCollision(JPlatform2Left.collider, Platform2.collider, true);
		Physics.IgnoreCollision(JPlatform2Right.collider, Platform2.collider, true);
		
		// The linking body touches both platform 1 and platform 1's right piece, so both of those
		// contacts are ignored as well.
		Physics.IgnoreCollision(JPlatform1Right.collider, JPlatform1Platform2.collider, true);
		Physics.IgnoreCollision(JPlatform1Platform2.collider, Platform1.collider, true);
		
		//CreatePassenger
		if(Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_GUN &&
			Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_FLUFFY) {
		
		
		
			// Each passenger starts 74 units above its platform, so a platform at y 200 puts it at
			// y 274.
			Transform temp = CreatePassenger(Platform1.position.x, Platform1.position.y+74);
			FixedJoint fj = (FixedJoint) temp.gameObject.AddComponent(typeof(FixedJoint));
			fj.connectedBody = (Platform1.gameObject.rigidbody);
			fj.breakForce = breakForce;
			
			temp = CreatePassenger(Platform2.position.x, Platform2.position.y+74);
			fj = (FixedJoint) temp.gameObject.AddComponent(typeof(FixedJoint));
			fj.connectedBody = (Platform2.gameObject.rigidbody);
			fj.breakForce = breakForce;
			
		}
		
		base.Awake();
	}
}
