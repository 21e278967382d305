/*
 * Seven arrow kinds; their numbers run from 0 to 6 in the order declared, starting with normal.
 */
using UnityEngine;

[System.Serializable]
public enum ArrowTypes
{
	normal,
	multi,
	fire,
	metal,
	heavy,
	fireball,
	shuriken,
}
