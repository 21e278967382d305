/*
 * Animates a background day cycle: the sun moves linearly from its start position to its
 * destination, and a tint fades from white to the destination color over the game's day length.
 * Awake must run before StartTweening because it places the sun and sets the starting white tint.
 * Both tweens are kept alive after they finish, so later calls restart them.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[System.Serializable]
public class BackgroundBase : MonoBehaviour {
	
	public Transform theSun;
	public Vector3 sunStartPos;
	public Vector3 sunDestPost;
	public tk2dSprite[] spritesToBeTinted;
	
	public Color destinationColor;
	
	private Tweener sunTween = null;
	private Tweener duskTween = null;
	private tk2dSprite sunSprite;
	
	public Color currentColor;

	public virtual void Awake () {
		currentColor = new Color (1f,1f,1f,1f);
		duskTween = null;
		sunTween = null;
		
		sunSprite = (tk2dSprite)theSun.GetComponent(typeof(tk2dSprite));
		theSun.localPosition = sunStartPos;
		
		if(!GameManager.GetInstance().IsHqEnabled())
		{
			// Without HQ mode, the optional ExtraFX child is removed entirely.
			Transform extraFX = transform.FindChild("ExtraFX");
			if(extraFX != null)
				Destroy(extraFX.gameObject);
		}
		
	}
	
	public virtual void StartTweening () {
		if (sunTween == null) {
			sunTween = HOTween.To( theSun, GameManager.GetInstance().GetDayLength(), new TweenParms().Prop("localPosition", sunDestPost).Ease(EaseType.Linear));
			// Keeping the tween after it completes is what lets the else branch call Restart on
			// the next day.
			sunTween.autoKillOnComplete = false;
		} else {
			theSun.localPosition = sunStartPos;
			sunTween.Restart();
		}

		if (duskTween == null) {
			// The tween animates the currentColor field, and each update copies it into the
			// sprites.
			duskTween = HOTween.To( this, GameManager.GetInstance().GetDayLength(), new TweenParms().Prop("currentColor", destinationColor).OnUpdate( (TweenDelegate.TweenCallback)delegate {
				for(int i = 0; i < spritesToBeTinted.Length; i++) {
					// Sprite color is a struct, so each channel is read, changed and written back.
					// Only r, g and b are copied, which keeps each sprite's own alpha.
					var realcolor = spritesToBeTinted[i].color;
					realcolor.r = currentColor.r;
					spritesToBeTinted[i].color = realcolor;

					realcolor = spritesToBeTinted[i].color;
					realcolor.g = currentColor.g;
					spritesToBeTinted[i].color = realcolor;

					realcolor = spritesToBeTinted[i].color;
					realcolor.b = currentColor.b;
					spritesToBeTinted[i].color = realcolor;
				}

			}).Ease(EaseType.EaseInQuint));
			duskTween.autoKillOnComplete = false;
		} else {
			// The color is reset to white before restarting, so the first update does not start
			// from the previous dusk color.
			currentColor = new Color(1f, 1f, 1f, 1f);
			duskTween.Restart();
		}
	}
	
	/// <summary>
	/// Sets the sprites back to full brightness while keeping their alpha. It does not change
	/// currentColor or the running tweens.
	/// </summary>
	public virtual void ResetColors() {
		for(int i = 0; i < spritesToBeTinted.Length; i++) {
			Color realColor = spritesToBeTinted[i].color;
			realColor.r = 1f;
			spritesToBeTinted[i].color = realColor;
			
			realColor = spritesToBeTinted[i].color;
			realColor.g = 1f;
			spritesToBeTinted[i].color = realColor;
			
			realColor = spritesToBeTinted[i].color;
			realColor.b = 1f;
			spritesToBeTinted[i].color = realColor;
		}
	}
}
