// Stands in for 2D Toolkit's camera, written from the game's calls (tk2dCamera.Instance.camera.ScreenPointToRay /
// ScreenToWorldPoint): Instance is set in Awake; `camera` is the Camera component the host adds to its GameObject.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public static tk2dCamera Instance;

    public void Awake() { Instance = this; }
}
