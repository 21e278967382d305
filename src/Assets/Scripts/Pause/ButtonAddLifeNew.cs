using System;
using UnityEngine;

[Serializable]
public class ButtonAddLifeNew : BasicButton
{
	public string imageDisabled;
	public int price;
	public tk2dTextMesh theLabel;
	private int disabledId;

	/// <summary>
	/// Constructor for ButtonAddLifeNew.
	/// </summary>
	public ButtonAddLifeNew()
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
		
		if (imageDisabled.Length > 0)
			disabledId = baseSprite.GetSpriteIdByName(imageDisabled);
		else
			disabledId = -1;

		theLabel.text = price.ToString("N0");
		theLabel.Commit();

		// Runs before SetCallback. Awake still goes on to set the callback even if this
		// deactivates the object.
		NeedToDisable();
		
		// NewShopPanel is looked up at press time, not here. The price arrives boxed as args[0].
		SetCallback(new DelegateCallable((args) => ((NewShopPanel)FindObjectOfType(typeof(NewShopPanel))).AddLife((int)args[0])));
	}
	
	/// <summary>
	/// Function to do when the button is pressed.
	/// </summary>
	public override void OnButtonPress()
	{
		// With no callback set, a press only re-checks the state.
		if (callbackFn != null)
			callbackFn.Call(new object[] { price });
		
		NeedToDisable();
	}
	
	public virtual void NeedToDisable()
	{
		if (GameManager.GetInstance().stolenTreasures > 0) {
			buttonEnabled = true;
		} else {
			// With no stolen treasures, the parent panel turns red and this object is deactivated.
			buttonEnabled = false;
			
			// Set parent panel to released colour.
			tk2dBaseSprite _sprite = (tk2dBaseSprite) transform.parent.gameObject.GetComponent(typeof(tk2dBaseSprite));
			// The button needs a parent, because transform.parent is dereferenced above.
			if (_sprite != null)
				_sprite.color = new Color(1.0f, 0, 0, 1);

			gameObject.SetActive(false);
		}
	}
}
