/*
 * Wires a composite body in Awake: it joins three joint pieces to JBigToPad, stops the platform
 * joints colliding with Platform, and, outside the two practice play states, fixes a passenger
 * onto Platform.
 */
using UnityEngine;

[System.Serializable]
public class Basic : BaseComplex {

    public Transform Platform;
    public Transform JBalloon1;
    public Transform JBigToPad;
    public Transform JPlatformLeft;
    public Transform JPlatformRight;

    public override void Awake() {
        JoinBodies(JBalloon1, JBigToPad);
        JoinBodies(JPlatformLeft, JBigToPad);
        JoinBodies(JPlatformRight, JBigToPad);

        Physics.IgnoreCollision(JPlatformLeft.collider, Platform.collider);
        Physics.IgnoreCollision(JPlatformRight.collider, Platform.collider);

        if (Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_GUN && Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_FLUFFY) {
            // The passenger is placed 74 units above Platform, and a FixedJoint using the shared
            // breakForce holds it there until that force is exceeded.
            Transform t = CreatePassenger(Platform.position.x, Platform.position.y + 74);
            FixedJoint FJ = t.gameObject.AddComponent<FixedJoint>();
            FJ.connectedBody = Platform.gameObject.rigidbody;
            FJ.breakForce = breakForce;
        }
        base.Awake();
    }

}
