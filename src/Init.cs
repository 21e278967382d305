/*
 * Waits one frame at a time until the GameManager singleton exists, then loads the _menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class Init : MonoBehaviour {
    public virtual void Start() {
        StartCoroutine(StartTheGame());
    }
    public virtual IEnumerator StartTheGame() {
        GameManager Manager = GameManager.GetInstance();
        // Yielding each frame keeps the menu from loading before GetInstance returns a manager.
        while (Manager == null) {
            Manager = GameManager.GetInstance();
            yield return null;
        }
        Application.LoadLevel("_menu");
    }
}
