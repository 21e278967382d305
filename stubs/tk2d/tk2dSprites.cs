// Stands in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite), written from
// the game's calls: a sprite keeps its spriteId, color and scale; the collection is blank (there is no art), so
// GetSpriteIdByName gives each name its own id, the same for a name across all sprites.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
    public int spriteId;
    public Color color = new Color(1, 1, 1, 1);
    public Vector3 scale = new Vector3(1, 1, 1);

    public int GetSpriteIdByName(string name)
    {
        lock (ids)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect;
}
