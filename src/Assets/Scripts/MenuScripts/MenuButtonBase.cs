using System;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Base for menu buttons that tween in from and out to hiddenDestPos. Presses stay off while a
/// tween runs.
/// </summary>
[Serializable]
public class MenuButtonBase : BasicButton
{
	public float animSpeed;
	public Vector3 visibleDestPos;
	public Vector3 hiddenDestPos;
	public Vector3 anchorPos;				//display origin, this will be set automatically

	protected bool inactive;

	private bool destroyPanel;

	/// <summary>
	/// Constructor for MenuButtonBase.
	/// </summary>
	public MenuButtonBase()
		: base()
	{
		animSpeed = 1.0f;
		destroyPanel = true;
	}
	
	/// <summary>
	/// Called at Awake().
	/// </summary>
	public override void Awake ()
	{
		// Overrides the constructor's 1.0, so each tween lasts 0.5 seconds unless a later step
		// changes it.
		animSpeed = 0.5f;
		// The scene must hold an object named Anchor_MC. Find returns null otherwise, and reading
		// its transform throws.
		anchorPos = GameObject.Find("Anchor_MC").transform.position;
		inactive = false;
		base.Awake ();
	}
	
	/// <summary>
	/// Called at Start().
	/// </summary>
	public override void Start ()
	{
		base.Start ();
	}

	/// <summary>
	/// Animation when the button will appear on the screen.
	/// </summary>
	public virtual void ShowButton()
	{
		// don't allow button presses
		buttonEnabled = false;
		
		// The object must carry a tk2dSprite. Without one, the colour access below throws.
		tk2dSprite _sprite = (tk2dSprite) transform.GetComponent(typeof(tk2dSprite));

		// start the button off screen without an image shown
		transform.position = anchorPos;
		transform.localPosition = hiddenDestPos;
		// Alpha starts at 0 so the fade-in begins from invisible.
		Color c = _sprite.color;		c.a = 0;		_sprite.color = c;
		
		// move the buttons to its position
		HOTween.To(transform, animSpeed, new TweenParms().Prop("localPosition", visibleDestPos).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutElastic));

		// show the button image
		HOTween.To(_sprite, animSpeed, new TweenParms().Prop("color",new Color(1,1,1,1)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.Linear).OnComplete(ShowFinished));
	}

	/// <summary>
	/// Animation when the button will be removed from the screen.
	/// </summary>
	public virtual void HideButton()
	{
		// don't allow button presses
		buttonEnabled = false;
		
		tk2dSprite _sprite = (tk2dSprite) transform.GetComponent(typeof(tk2dSprite));

		// move button to destination
		HOTween.To(transform, animSpeed, new TweenParms().Prop("localPosition", hiddenDestPos).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.Linear));
		
		// fade the button out.
		HOTween.To(_sprite, animSpeed, new TweenParms().Prop("color",new Color(1,1,1,0)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.Linear).OnComplete(HideFinished));
	}

	/// <summary>
	/// Called when the Hide animation is finished (if any).
	/// </summary>
	public virtual void HideFinished()
	{
		// The button stays unpressable once hidden, until the next ShowButton finishes.
		buttonEnabled = false;
	}
	
	/// <summary>
	/// Called when the Show animation is finished (if any).
	/// </summary>
	public virtual void ShowFinished()
	{
		// A button marked inactive never re-enables itself after showing.
		if (inactive == false)
			buttonEnabled = true;
	}
	
	/// <summary>
	/// Show the children of a certain button.
	/// </summary>
	/// <param name='tag'>
	/// Children tag name. All the children has to have the same Tag as the tag parameter.
	/// </param>
	public virtual void ShowChildren(string tag)
	{
		// FindGameObjectsWithTag returns only active objects. It throws if the tag is not defined
		// in the project.
		GameObject[] buttons = GameObject.FindGameObjectsWithTag(tag);
		
		foreach(GameObject go in buttons) {
			if (go != null)
			{
				// Every tagged object needs a MenuButtonBase. The cast yields null otherwise, and
				// the next call throws.
				MenuButtonBase _button = (MenuButtonBase) go.GetComponent(typeof(MenuButtonBase));
				_button.ShowButton();
			}
		}
	}

	/// <summary>
	/// Hide the children of a certain button.
	/// </summary>
	/// <param name='tag'>
	/// Children tag name. All the children has to have the same Tag as the tag parameter.
	/// </param>
	public virtual void HideChildren(string tag)
	{
		GameObject[] buttons = GameObject.FindGameObjectsWithTag(tag);
		
		foreach(GameObject go in buttons) {
			if (go != null)
			{
				// Every tagged object needs a MenuButtonBase. The cast yields null otherwise, and
				// the next call throws.
				MenuButtonBase _button = (MenuButtonBase) go.GetComponent(typeof(MenuButtonBase));
				_button.HideButton();
			}
		}
	}
}
