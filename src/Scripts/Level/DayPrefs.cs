/*
 * Serializable data for one day's level settings, such as units, addons, ammo and the daily boss;
 * it has no logic of its own.
 */
using UnityEngine;

[System.Serializable]
public class DayPrefs {
	public int 			backgroundNumber;
	public int[]		highlightedComplexes;
	public int 			unitRangeStart;
	public int 			unitRangeEnd;
	public ArrowTypes[]	addonDistribution;
	public int[]		addonAmounts;
	public float 		magicAddonRate;
	public MagicAddon[]	magicAddons;
	public float		speedMultiplier;
	public float		defUnitFrequency;
	public int[]		InitialAmmo;
	public int			hpUntilNextAddon;
	public Transform	dailyBoss;
	
}
