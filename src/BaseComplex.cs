/*
 * Shared base for balloon-lifted groups. Awake totals HP and rigidbody mass over the direct
 * children tagged "balloon". Subclasses use JoinBodies to tie parts together and CreatePassenger
 * to spawn copies of pig. When a balloon is lost, DestroyABalloon spreads the stored total mass
 * over the balloons that are left.
 */
using UnityEngine;

[System.Serializable]
public class BaseComplex : MonoBehaviour {

    public Transform pig;
    public bool IsActive;
    public float breakForce = 250;
    public int balloonCount = 1;
    public int compexHP     = 1;
    public bool isBossComplex;
    private int originalBalloonCount = 1;
    private float combinedBalloonMass = 50;

    private UnityScript.Lang.Array PassengerPositions = new UnityScript.Lang.Array();

    public virtual void Awake() {
        compexHP = GetComplexHP();
        combinedBalloonMass = GetCombinedBalloonMass();
    }

    public virtual void AddPassengerPosition(Vector2 pos) {
        PassengerPositions.Add(pos);
    }

    public virtual Transform CreatePassenger(float posX, float posY) {
        return (Transform)Instantiate(pig, new Vector3(posX, posY, 0), Quaternion.identity);
    }

    /// <summary>
    /// The joint is added to bodyA and linked to bodyB's rigidbody while bodyB sits on bodyA's
    /// position. bodyB is then put back, and motion on all three axes is limited to the gap the two
    /// had at the start.
    /// </summary>
    public virtual void JoinBodies(Transform bodyA, Transform bodyB) {
        Vector3 originalA_Position = bodyA.position;
        Vector3 originalB_Position = bodyB.position;
        bodyB.position = originalA_Position;

        ConfigurableJoint joint = bodyA.gameObject.AddComponent<ConfigurableJoint>();
        joint.connectedBody = bodyB.gameObject.rigidbody;

        joint.xMotion = ConfigurableJointMotion.Limited;
        joint.yMotion = ConfigurableJointMotion.Limited;
        joint.zMotion = ConfigurableJointMotion.Limited;
        float distance = Vector3.Distance(originalA_Position, originalB_Position);
        SoftJointLimit linearLimit = joint.linearLimit;
        linearLimit.limit = distance;
        joint.linearLimit = linearLimit;

        bodyB.position = originalB_Position;
    }

    public virtual int GetComplexHP() {
        int tempHp = 0;

        // foreach over transform visits direct children only, and each balloon-tagged child must
        // carry a Balloon component.
        foreach (Transform C in transform) {
            if (C.gameObject.tag == "balloon") {
                tempHp += C.GetComponent<Balloon>().HP;
            }
        }

        return tempHp;
    }

    public virtual float GetCombinedBalloonMass() {
        float mass = 0;

        foreach (Transform C in transform) {
            if (C.gameObject.tag == "balloon") {
                mass += C.rigidbody.mass;
            }
        }

        return mass;
    }

    /// <summary>
    /// combinedBalloonMass is taken once in Awake and never reduced, so each loss makes the
    /// remaining balloons heavier. For example, 150 over 3 balloons drops to 2 left, and each is
    /// set to 75. At zero nothing changes.
    /// </summary>
    public virtual void DestroyABalloon() {
        balloonCount--;
        if (balloonCount > 0) {
            float extraMass = combinedBalloonMass / balloonCount;
            foreach (Transform C in transform) {
                if (C.gameObject.tag == "balloon") {
                    C.GetComponent<Balloon>().SetMass(extraMass);
                }
            }
        }
    }
}
