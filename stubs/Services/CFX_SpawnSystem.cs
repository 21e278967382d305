// Stands in for the particle effects' spawn pool (CFX_SpawnSystem), written from the game's calls (ParticleFX,
// Shield): GetNextObject instantiates the prefab and returns the copy.
using UnityEngine;

public static class CFX_SpawnSystem
{
    public static GameObject GetNextObject(GameObject prefab, bool activate)
    {
        GameObject copy = (GameObject)Object.Instantiate(prefab);
        if (activate) copy.SetActive(true);
        return copy;
    }
}
