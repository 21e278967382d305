/*
 * Queues on-screen alerts and plays them one at a time. Flash messages and combo texts share the
 * `alerts` queue, and achievement badges use their own `achievements` queue, so a badge can
 * animate while a message is showing. Each public entry point wraps an underscore method in a
 * callable, pushes it with its arguments, and starts playback if that queue is idle. Each
 * animation's completion callback destroys its spawned object and calls `PlayNext` or
 * `PlayNextAchievement`. That call shifts the next entry, or clears the playing flag when the
 * queue is empty. `DisplayDay` skips the queues, and every tween ignores the game's time scale.
 */
using UnityEngine;

[System.Serializable]
public class AlertDisplay : MonoBehaviour
{
	public Transform theLabel;
	public Transform theAchievementBadge;
	/// <summary>
	/// True from the moment `PlayNext` dequeues an alert until `PlayNext` finds `alerts` empty;
	/// while it is set, new alerts only wait in the queue.
	/// </summary>
	bool isPlaying;
	/// <summary>
	/// Same gate as `isPlaying`, for the `achievements` queue.
	/// </summary>
	bool isAchievementPlaying;
	[System.NonSerialized]
	static AlertDisplay Instance;
	
	/// <summary>
	/// First-in, first-out list of `Alert` entries; `Shift` takes from the front.
	/// </summary>
	public UnityScript.Lang.Array alerts = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array achievements = new UnityScript.Lang.Array();
	
	/// <summary>
	/// Returns the component stored by the latest `Awake`, or null before any has run.
	/// </summary>
	public static AlertDisplay GetInstance()
	{
		return Instance;
	}
	
	public virtual void Awake ()
	{
		// If several `AlertDisplay` objects wake, the last one becomes the shared instance.
		Instance = this	;
		isPlaying = false;
		isAchievementPlaying = false;
	}
	
	/// <summary>
	/// Slides a day label from x=-1124 to the centre in one second, then out to x=1124 during the
	/// next second, then destroys it; it can overlap queued alerts.
	/// </summary>
	public virtual void DisplayDay (int dayNumber) //designed to pu DAY 01, etc
	{
		Transform anchor_mc = GameObject.Find("Anchor_MC").transform;
		
		if (anchor_mc != null)
		{
			Transform dayDisplay = (Transform) GameObject.Instantiate(theLabel, new Vector3(0,0,0), Quaternion.identity);
			dayDisplay.parent = anchor_mc;
			dayDisplay.localPosition = new Vector3(-1124, 0, -290);
			tk2dTextMesh text = (tk2dTextMesh) dayDisplay.GetComponent(typeof(tk2dTextMesh));
			// Days up to 40 get the localized label with the number, and later days get the fixed
			// text.
			if (dayNumber < 41) 
				text.text = Localization.ins.GetLabel("DAY_DISPLAY", dayNumber.ToString());
			else
				text.text = "BEWARE...";
			text.Commit();
			
			Holoville.HOTween.HOTween.To(dayDisplay, 1.0f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 0, -290)).Delay(0).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).Ease(Holoville.HOTween.EaseType.EaseOutExpo));
			// The one-second delay matches the entry tween's duration, so the exit starts as the
			// entry ends.
			Holoville.HOTween.HOTween.To(dayDisplay, 1.0f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(1124, 0, -290)).Delay(1.0f).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).Ease(Holoville.HOTween.EaseType.EaseInExpo).OnComplete(() => {
				GameObject.Destroy(dayDisplay.gameObject);
			}));
		}
		
	}
	
	
	public virtual void FlashMessage (string message, Color textColor, Vector3 pos)
	{
		// The lambda casts the object array built in `PlayNext` (message, colour, position) back
		// to typed arguments; the order must match.
		alerts.Add(new Alert(new DelegateCallable((args) => _FlashMessage((string)args[0], (Color)args[1], (Vector3)args[2])), message, textColor, pos));
		
		// When busy, this entry waits until the running animation's completion calls `PlayNext`.
		if (!isPlaying)
			PlayNext();
	}

	public virtual void DisplayCombo (string message, Vector3 pos)
	{
		alerts.Add(new Alert(new DelegateCallable((args) => _DisplayCombo((string)args[0], (Color)args[1], (Vector3)args[2])), message, new Color(1,1,1,1), pos));
		
		if (!isPlaying)
		{
			// Fluffy reacts only when a combo starts at once and the day count is above 2; a combo
			// that was queued gets no reaction.
			PlayNext();
			//Make Fluffy happy - only if not tuotorial day
			if (GameManager.GetInstance().dayCount > 2)
			{
				Fluffy.GetInstance().PlayClip(new UnityScript.Lang.Array {"smile", "cheer1", "cheer2", "happy"});
				GameAudioManager.GetInstance().PlaySound(new UnityScript.Lang.Array {"FLUFFY_HAPPY", "FLUFFY_HAPPY2"}, false);
			}
		}
	}
	
	public virtual void DisplayAchievementBadge (string content)
	{
		// Badges ignore colour and position, so fixed values fill those argument slots.
		achievements.Add(new Alert(new DelegateCallable((args) => _DisplayAchievementBadge((string)args[0], (Color)args[1], (Vector3)args[2])), content, new Color(1,1,1,1), new Vector3(0,0,0)));
		
		if (!isAchievementPlaying)
			PlayNextAchievement();
	}
	
	
	public virtual void PlayNext ()
	{
		if (alerts.length > 0)
		{
			
				Alert a = alerts.Shift() as Alert;
			// The flag is set before the animation starts, so alerts added meanwhile are queued
			// rather than started.
			isPlaying = true;
			a.alertFunction.Call(new object[] {a.message, a.textColor, a.pos});
		}
		else
			isPlaying = false;
	}
	
	public virtual void PlayNextAchievement ()
	{
		if (achievements.length > 0)
		{
		
			Alert a = achievements.Shift() as Alert;
			isAchievementPlaying = true;
			a.alertFunction.Call(new object[] {a.message, a.textColor, a.pos});
			// The achievement sound plays as each badge starts, not when it is queued.
			GameAudioManager.GetInstance().PlaySound("ACHIEVEMENT_REACHED", false);
		}		
		else
			isAchievementPlaying = false;
	}
	
	
	public virtual void _FlashMessage (string message, Color textColor, Vector3 pos)
	{
		Transform anchor_mc = GameObject.Find("Anchor_MC").transform;
		
		if (anchor_mc != null)
		{
			Transform flash = (Transform) GameObject.Instantiate(theLabel, new Vector3(0,0,0), Quaternion.identity);
			flash.parent = anchor_mc;
			flash.localPosition = new Vector3(pos.x, pos.y, -290);
			tk2dTextMesh text = (tk2dTextMesh) flash.GetComponent(typeof(tk2dTextMesh));
			text.text = message;
			text.color = textColor;
			text.Commit();
			flash.localScale = new Vector3(1,1,1);

			// A yoyo over six half-second legs pulses the scale between 1 and 3 for about three
			// seconds. This overlaps the drop below, which starts at 2.5 s, so the message lives
			// about 3.5 s.
			Holoville.HOTween.Sequence mySequence = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().Loops(6, Holoville.HOTween.LoopType.Yoyo));
			
			mySequence.Append(Holoville.HOTween.HOTween.To(flash, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(3,3,1)).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).Ease(Holoville.HOTween.EaseType.EaseInOutQuad)));
			
			Holoville.HOTween.HOTween.To(flash, 1.0f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, -1000, -290)).Delay(2.5f).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).Ease(Holoville.HOTween.EaseType.EaseInExpo).OnComplete(() => {
					GameObject.Destroy(flash.gameObject);
					// Advancing the queue here chains the next message after this one leaves the
					// screen.
					PlayNext();
				}));			
			
			// Lets the sequence be released once its loops end.
			mySequence.autoKillOnComplete = true;
			mySequence.Play();
		}
			
	}
	
	public virtual void _DisplayCombo (string message, Color textColor, Vector3 pos)
	{
		Transform anchor_mc = GameObject.Find("Anchor_MC").transform;
		
		if (anchor_mc != null)
		{
			Transform flash = (Transform) GameObject.Instantiate(theLabel, new Vector3(0,0,0), Quaternion.identity);
			flash.parent = anchor_mc;
			flash.localPosition = new Vector3(pos.x, pos.y, -290);
			tk2dTextMesh text = (tk2dTextMesh) flash.GetComponent(typeof(tk2dTextMesh));
			// Removes extra spacing between lines of the combo text.
			text.LineSpacing = 0;
			text.text = message;
			text.color = textColor;
			text.Commit();
			
			// Starts tiny, grows to scale 2 with a 25-degree tilt in 0.5 s, holds, and from 1 s
			// shrinks while spinning to -2500 degrees, for about 1.5 s per combo.
			flash.localScale = new Vector3(0.1f,0.1f,1);	
			Holoville.HOTween.HOTween.To(flash, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(2,2,1)).Prop("localRotation", new Vector3(0,0,25)).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).Ease(Holoville.HOTween.EaseType.EaseInOutElastic));
			
			Holoville.HOTween.HOTween.To(flash, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(0.1f,0.1f,1)).Prop("localRotation", new Vector3(0,0,-2500)).Delay(1.0f).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).Ease(Holoville.HOTween.EaseType.EaseInOutElastic).OnComplete(() => {
				GameObject.Destroy(flash.gameObject);
				PlayNext();
			}));				
		}
	}
	
	/// <summary>
	/// The badge sits on the top-centre anchor at y=60, drops to y=-186 in 0.8 s, and returns at 2
	/// s. It therefore rests for 1.2 s before it is destroyed and the next badge plays.
	/// </summary>
	public virtual void _DisplayAchievementBadge (string content, Color col, Vector3 pos)
	{
		Transform anchor_tc = GameObject.Find("Anchor_TC").transform;
		
		if (anchor_tc != null)
		{
			Transform badge = (Transform) GameObject.Instantiate(theAchievementBadge, new Vector3(0,0,0), Quaternion.identity);
			badge.parent = anchor_tc;
			badge.localPosition = new Vector3(0, 60, -350);
			// The text mesh is on a child named `Label` of the badge prefab, not on its root.
			tk2dTextMesh text = (tk2dTextMesh) badge.FindChild("Label").GetComponent(typeof(tk2dTextMesh));
			text.text = content;
			text.Commit();			
			
			Holoville.HOTween.HOTween.To(badge, 0.8f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, -186, -350)).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).Ease(Holoville.HOTween.EaseType.EaseInOutElastic));
			
			Holoville.HOTween.HOTween.To(badge, 0.8f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 60, -350)).Delay(2.0f).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate).Ease(Holoville.HOTween.EaseType.EaseInOutElastic).OnComplete(() => {
				GameObject.Destroy(badge.gameObject);
				PlayNextAchievement();
				}));
				
					
		}

	}
	
}
