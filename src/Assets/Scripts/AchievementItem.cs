/*
 * Drives one row of an achievements list. Awake resolves the badge sprite and its on/off sprite
 * ids once; Setup then fills the row for one achievement, and SetAlpha fades the whole row. Setup
 * and SetAlpha rely on the badgeBase and ids that Awake caches. Both labels are committed after
 * each change, so the text and its shadow stay identical.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class AchievementItem : MonoBehaviour {
	public Transform badge;
	public tk2dTextMesh labelMesh;
	public tk2dTextMesh labelShadowMesh;
	public string badgeImageOff;
	public string badgeImageOn;
	public bool fading;
	
	private tk2dBaseSprite badgeBase;
	private int badgeOffId;
	private int badgeOnId;
	
	private int currentIndex;
	
	public virtual void Awake () {
		badgeBase = (tk2dBaseSprite) badge.GetComponent(typeof(tk2dBaseSprite));
		// An empty sprite name gives id -1 instead of a lookup, and Setup assigns that id as it
		// is.
		badgeOffId = badgeImageOff.Length > 0 ? badgeBase.GetSpriteIdByName(badgeImageOff) : -1;
		badgeOnId = badgeImageOn.Length > 0 ? badgeBase.GetSpriteIdByName(badgeImageOn) : -1;
	}
	
	public virtual void Setup (int index, string achievementName, string achievementDescription, bool isReached, float percent) {
		currentIndex = index;
		
		Debug.Log("Achievement name: " + achievementName + ", Achievement description: " + achievementDescription);

		// badge image
		if (isReached) {
			badgeBase.spriteId = badgeOnId;
			labelMesh.text = achievementName;
			labelShadowMesh.text = achievementName;
		} else {
			badgeBase.spriteId = badgeOffId;
			// An unreached achievement shows its description on a second, indented line; a reached
			// one shows only the name.
			string labelText = achievementName + "\r\n    " + achievementDescription;
			labelMesh.text = labelText;
			labelShadowMesh.text = labelText;
		}
		labelMesh.Commit();
		labelShadowMesh.Commit();
		
		// Rows alternate in tint: an odd index gets 0.8 grey and an even one white, so index 3 is
		// grey.
		if (index % 2 != 0)
			((tk2dBaseSprite) transform.GetComponent(typeof(tk2dBaseSprite))).color = new Color(0.8f, 0.8f, 0.8f);
		else
			((tk2dBaseSprite) transform.GetComponent(typeof(tk2dBaseSprite))).color = new Color(1, 1, 1);
		
	}	
		
	public virtual void SetAlpha(   float alpha  ) {
    	Color spriteColor = ((tk2dBaseSprite) transform.GetComponent(typeof(tk2dBaseSprite))).color;
    	spriteColor.a = alpha;
    	((tk2dBaseSprite) transform.GetComponent(typeof(tk2dBaseSprite))).color = spriteColor;
    	
    	Color badgeColor = badgeBase.color;
		badgeColor.a = alpha;
		badgeBase.color = badgeColor;

       	Color color = labelMesh.color;
       	color.a = alpha;
        labelMesh.color = color;
        labelMesh.Commit();
    
   		Color colorShadow = labelShadowMesh.color;
       	colorShadow.a = alpha;
        labelShadowMesh.color = colorShadow;
        labelShadowMesh.Commit();
        // fading stays true for any alpha below 1, so it turns false only once the row is fully
        // opaque.
        if(alpha>=1) {
        	fading=false;
        } else {
        	fading = true;
        }
	}
}
