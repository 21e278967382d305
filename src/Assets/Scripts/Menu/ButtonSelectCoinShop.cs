/*
 * Pressing this button only closes the current panel through PanelManager.
 */
using System;

[Serializable]
public class ButtonSelectCoinShop : BasicButton
{

	public ButtonSelectCoinShop()
	{
	}

	public override void OnButtonPress ()
	{
		PanelManager.GetInstance().RemovePanel();
	}
}
