/*
 * Builds a four-balloon boss ship. Awake joins each jBigBalloon point to a pole or ship point,
 * spawns a pyramid of six pigs near the ship, and only then runs the base HP and mass sums. Start
 * turns off collisions between parts that touch by design, and between every shield-tagged object
 * and balloons 2 and 4. Every physics step checks whether the ship has risen past local y 2000. If
 * it has, all treasures are stolen and the whole root hierarchy is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class BigBoss : BaseComplex {

    public Transform BigBalloon1;
    public Transform BigBalloon2;
    public Transform BigBalloon3;
    public Transform BigBalloon4;
    public Transform Ship;

    public Transform jBigBalloon1;
    public Transform jBigBalloon2;
    public Transform jBigBalloon3;
    public Transform jBigBalloon4;
    public Transform jPole1;
    public Transform jPole2;
    public Transform jShip1;
    public Transform jShip2;

    public override void Awake() {
        JoinBodies(jBigBalloon1, jPole1);
        JoinBodies(jBigBalloon2, jPole2);
        JoinBodies(jBigBalloon3, jShip1);
        JoinBodies(jBigBalloon4, jShip2);
        // With the +55 offsets, the bottom row starts at ship x - 230 and ship y + 10.
        CreatePassenger(Ship.position.x+55, Ship.position.y+55);
        base.Awake();
    }

    public virtual void Start () {
        Physics.IgnoreCollision(jBigBalloon1.collider, BigBalloon1.collider);
        Physics.IgnoreCollision(jBigBalloon2.collider, BigBalloon2.collider);
        Physics.IgnoreCollision(jBigBalloon3.collider, BigBalloon3.collider);
        Physics.IgnoreCollision(jBigBalloon4.collider, BigBalloon4.collider);
        Physics.IgnoreCollision(jPole1.collider, Ship.collider);
        Physics.IgnoreCollision(jPole2.collider, Ship.collider);
        Physics.IgnoreCollision(jShip1.collider, Ship.collider);
        Physics.IgnoreCollision(jShip2.collider, Ship.collider);
        Physics.IgnoreCollision(Ship.collider, BigBalloon1.collider);
        Physics.IgnoreCollision(Ship.collider, BigBalloon2.collider);
        Physics.IgnoreCollision(Ship.collider, BigBalloon3.collider);
        Physics.IgnoreCollision(Ship.collider, BigBalloon4.collider);
        // Only shields that exist when Start runs are covered.
        GameObject[] allShields = GameObject.FindGameObjectsWithTag("shield");
        foreach (GameObject shield in allShields) {
            Physics.IgnoreCollision(shield.collider, BigBalloon2.collider);
            Physics.IgnoreCollision(shield.collider, BigBalloon4.collider);
        }
    }

    public virtual void FixedUpdate() {
        if (Ship.localPosition.y > 2000) {
            GameManager.GetInstance().StealAllTreasures();
            GameObject root = this.gameObject;
            // The loop climbs to the topmost parent so that the whole assembly is removed, not
            // just this object.
            while (root.transform.parent)
                root = root.transform.parent.gameObject;

            Destroy(root);
        }
    }

    /// <summary>
    /// Rows of 3, 2 and 1 pigs are placed 100 apart. Pigs in a row are 170 apart, and each row is
    /// shifted 85 further in, so the top pig is centred. After the -30,-45 shift, the bottom row
    /// lands at x offsets -255, -85 and +85. The copies are not parented, and null is returned.
    /// </summary>
    public override Transform CreatePassenger(float posX, float posY) {
        int baseX = 3;
        int baseY = 3;

        posX -= 30;
        posY -= 45;
        for (int i = 0; i < baseX; i++) {
            for (int j = 0; j < baseY; j++) {
                Instantiate(pig, new Vector3(posX + (j * 170) - ((baseX - i) *(85)), posY + (i * 100), 0), Quaternion.identity);
            }
            baseY--;
        }

        return null;
    }
}
