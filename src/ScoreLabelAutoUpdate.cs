/*
 * Asks the GameManager to refresh the score label once, when this object starts.
 */
using System;
using UnityEngine;
[Serializable]
public class ScoreLabelAutoUpdate : MonoBehaviour {
    public virtual void Start() {
        GameManager.GetInstance().UpdateScoreLabel();
    }
    public virtual void Update() {
    }
}
