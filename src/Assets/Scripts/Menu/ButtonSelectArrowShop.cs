/*
 * Pressing this button only removes the current panel through PanelManager.
 */
using System;

[Serializable]
public class ButtonSelectArrowShop : BasicButton
{

	public ButtonSelectArrowShop()
	{
	}

	public override void OnButtonPress ()
	{
		PanelManager.GetInstance().RemovePanel();
	}
}
