/*
 * Shows a row of treasure sprites whose visibility follows GameManager's stolen treasure count.
 * Awake stores the instance for GetInstance and scales the display by the panel size ratio, and
 * Start draws it once. UpdateDisplay and the sprite and position lookups are public so they can be
 * used again later.
 */
using System;

using UnityEngine;

[System.Serializable]
public class LostTreasureDisplay : MonoBehaviour {
    static private LostTreasureDisplay Instance = null;
    public tk2dSprite[] treasures;

    static public LostTreasureDisplay GetInstance() {
        return Instance;
    }

    // Use this for initialization
    public virtual void Awake() {
        Instance = this;

        //adjust size
        transform.localScale *= PanelManager.GetInstance().panelSizeRatio;
        // Position is scaled too, so the offset from the parent grows or shrinks by the same ratio
        // as the size.
        transform.localPosition *= PanelManager.GetInstance().panelSizeRatio;
    }

    public virtual void Start() {
        UpdateDisplay();
    }

    public virtual void UpdateDisplay() {
        Color color;
        int count = GameManager.GetInstance().stolenTreasures;
        for (int i = 0; i < treasures.Length; i++) {
            // Sprites at index count and above stay opaque and those below become transparent:
            // with 2 stolen and 5 sprites, indices 0 and 1 vanish and 2 to 4 show.
            if (count <= i) {
                color = treasures[i].color; color.a = 1.0f; treasures[i].color = color;
            } else {
                color = treasures[i].color; color.a = 0; treasures[i].color = color;
            }
        }

    }

    public virtual void ResetDisplay() {
    }

    public virtual tk2dSprite GetTargetTreasureSprite(int whichOne) {
        // An index outside the array returns null, so callers must check the result.
        if (whichOne >= 0 && whichOne < treasures.Length)
            return treasures[whichOne];
        else
            return null;
    }

    public virtual Vector3 GetPos() {
        return transform.position;
    }
}
