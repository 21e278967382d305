/*
 * Wires a balloon-and-basket body in Awake: it joins each balloon joint to the basket joint on the
 * same side and, outside the two practice play states, fixes a passenger 50 units above Basket.
 */
using UnityEngine;

[System.Serializable]
public class BigBallonWithBasket : BaseComplex {

    public Transform Balloon;
    public Transform Basket;
    public Transform JBalloonLeft;
    public Transform JBalloonRight;
    public Transform JBasketLeft;
    public Transform JBasketRight;

    public override void Awake() {
        JoinBodies(JBalloonLeft, JBasketLeft);
        JoinBodies(JBalloonRight, JBasketRight);
        if (Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_GUN && Spawn.GetInstance().currentPlayState != PlayState.PRACTICE_FLUFFY) {
            Transform t = CreatePassenger(Basket.position.x, Basket.position.y + 50);
            FixedJoint FJ = t.gameObject.AddComponent<FixedJoint>();
            FJ.connectedBody = Basket.gameObject.rigidbody;
            FJ.breakForce = breakForce;

            // The passenger ignores collisions with both basket joints, just as those joints
            // ignore Basket below.
            Physics.IgnoreCollision(t.collider, JBasketRight.collider);
            Physics.IgnoreCollision(t.collider, JBasketLeft.collider);
        }

        Physics.IgnoreCollision(JBasketLeft.collider, Basket.collider);
        Physics.IgnoreCollision(JBasketRight.collider, Basket.collider);
        // The base Awake runs last, after every joint and collision exclusion is in place.
        base.Awake();
    }

}
