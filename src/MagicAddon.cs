/*
 * Serializable add-on kinds; an unset field defaults to LASERGUIDE, since NONE is 3.
 */
using System;
using UnityEngine;

[Serializable]
public enum MagicAddon {
	LASERGUIDE,
	LIFE,
	COIN,
	NONE
}
