/*
 * Awake builds a complex of three stacked platforms. Four balloons hang from the left and right
 * joint pieces of the first two platforms. The pieces on each side are chained from platform 1 to
 * 2 to 3, and each platform ignores collisions with its own two pieces. Outside the two practice
 * play states, every platform gets a passenger on a FixedJoint with the inherited breakForce, and
 * base.Awake runs last.
 */
using UnityEngine;


[System.Serializable]
public class ThreePlatforms : BaseComplex {
	
	public Transform Platform1;
	public Transform Platform2;
	public Transform Platform3;	
	
	public Transform JBall1;
	public Transform JBall2;
	public Transform JBall3;
	public Transform JBall4;
	
	public Transform JPlatform1Left;
	public Transform JPlatform1Right;
	public Transform JPlatform2Left;
	public Transform JPlatform2Right;
	public Transform JPlatform3Left;
	public Transform JPlatform3Right;
	

	
	public override void Awake() {
		
		JoinBodies(JBall1, JPlatform1Left);
		JoinBodies(JBall2, JPlatform1Right);
		JoinBodies(JBall3, JPlatform2Left);
		JoinBodies(JBall4, JPlatform2Right);
		
		// Platform 3 has no balloon of its own, so these side chains are all that carry it.
		JoinBodies(JPlatform1Left, JPlatform2Left);
		JoinBodies(JPlatform2Left, JPlatform3Left);
		
		JoinBodies(JPlatform1Right, JPlatform2Right);
		JoinBodies(JPlatform2Right, JPlatform3Right);
		
		Physics.IgnoreCollision(JPlatform1Left.collider, Platform1.collider, true);
		Physics.IgnoreCollision(JPlatform1Right.collider, Platform1.collider, true);
		
		Physics.IgnoreCollision(JPlatform2Left.collider, Platform2.collider, true);
		Physics.IgnoreCollision(JPlatform2Right.collider, Platform2.collider, true);
		
		Physics.IgnoreCollision(JPlatform3Left.collider, Platform3.collider, true);
		Physics.IgnoreCollision(JPlatform3Right.collider, Platform3.collider, true);
		
		//CreatePassenger
		if(Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_GUN &&
			Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_FLUFFY) {
				
			// Each passenger is placed 74 units above its platform's world position, so a platform
			// at (0, 300) puts it at (0, 374).
			Transform temp = CreatePassenger(Platform1.position.x, Platform1.position.y+74);
			FixedJoint fj = (FixedJoint) temp.gameObject.AddComponent(typeof(FixedJoint));
			fj.connectedBody = (Platform1.gameObject.rigidbody);
			fj.breakForce = breakForce;
			
			
			temp = CreatePassenger(Platform2.position.x, Platform2.position.y+74);
			fj = (FixedJoint) temp.gameObject.AddComponent(typeof(FixedJoint));
			fj.connectedBody = (Platform2.gameObject.rigidbody);
			fj.breakForce = breakForce;
			
			
			temp = CreatePassenger(Platform3.position.x, Platform3.position.y+74);
			fj = (FixedJoint) temp.gameObject.AddComponent(typeof(FixedJoint));
			fj.connectedBody = (Platform3.gameObject.rigidbody);
			fj.breakForce = breakForce;
			
		}
		
		base.Awake();
	}
}
