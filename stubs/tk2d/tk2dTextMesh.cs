// Stands in for 2D Toolkit's text mesh, written from the game's calls (labels: text, color, LineSpacing, Commit).
// Nothing is drawn: the text stays readable by the host through `text`.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = new Color(1, 1, 1, 1);
    public float LineSpacing;

    public void Commit() { }
}
