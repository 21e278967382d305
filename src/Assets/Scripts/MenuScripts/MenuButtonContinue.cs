using System;
using UnityEngine;

[Serializable]
public class MenuButtonContinue : MenuButtonBase
{
	public string imageDisabled;
	private int disabledId;

	/// <summary>
	/// Constructor for MenuButtonContinue.
	/// </summary>
	public MenuButtonContinue()
		: base()
	{
		disabledId = -1;
	}
	
	/// <summary>
	/// Called at Awake().
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();

		// imageDisabled must not be null. An empty name leaves disabledId at -1.
		if (imageDisabled.Length > 0)
			disabledId = baseSprite.GetSpriteIdByName(imageDisabled);
		else
			disabledId = -1;
	}
	
	/// <summary>
	/// Called at Start().
	/// </summary>
	public override void Start ()
	{
		base.Start ();
		
		// Disabled when no day has been played, more than 7 treasures are stolen, or dayCount is
		// above 40. For example, 8 treasures or day 41 disables it.
		if ((GameManager.GetInstance().dayCount == 0) || (GameManager.GetInstance().stolenTreasures > 7) || (GameManager.GetInstance().dayCount > 40)) {
			buttonEnabled = false;
			// inactive stops ShowFinished from enabling the button again.
			inactive = true;
			baseSprite.spriteId = disabledId;
		}
	}

	/// <summary>
	/// Function to do when the button is pressed.
	/// </summary>
	public override void OnButtonPress()
	{
		// don't allow button presses
		if (GameManager.GetInstance().State == GameManager.GameState.MENU) {
			buttonEnabled = false;
			// Needs a scene object named MenuScript that carries a MenuScript component.
			GameObject _menu = GameObject.Find("MenuScript");
			MenuScript _script = (MenuScript) _menu.GetComponent(typeof(MenuScript));
			
			_script.ContinueGame();
		}
	}
}
