/*
 * Serializable play states; an unset field defaults to PAUSED, value zero.
 */
using System;
using UnityEngine;

[Serializable]
public enum PlayState
{
	PAUSED,
	PLAYING,
	PRACTICE_GUN,
	PRACTICE_FLUFFY, 
	BOSS,
	NEXTDAY, 
	GAMEOVER,
	INGAMEPANEL,
	HELPSCREEN,
	FINAL_BOSS,
}
