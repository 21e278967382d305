/*
 * Help panel that closes through PanelManager.RemovePanel. Awake sets the slide and scale targets
 * and registers Dismiss as the OK button's callback. Update makes Escape work the same as tapping
 * OK.
 */
using UnityEngine;
using System;

[System.Serializable]
public class HelpPanel	:	PanelsBase	{
	
	public Transform okButton;
	
	public override void Awake()
	{
		animSpeed = 0.5f;
		
		float _panelSizeRatio = PanelManager.GetInstance().panelSizeRatio;
		visibleDestPos = new Vector3( 0, 0, -260.0f);
		hiddenDestPos = new Vector3( 0, -1100.0f, -260.0f);
		scaleToVisible = new Vector3( _panelSizeRatio, _panelSizeRatio, 1.0f);
		scaleToHidden = new Vector3(0.1f, 0.1f, 0.1f);

		(okButton.GetComponent(typeof(ButtonOK)) as ButtonOK).SetCallback(new CallableAdapter(args => Dismiss()));
	}
		
	public virtual void Dismiss()
	{
		PanelManager.GetInstance().RemovePanel();
	}
	
	public virtual void Update()
	{
		// Escape goes through the button's own press handler, so it follows the same path as a
		// tap.
		if (Input.GetKeyDown(KeyCode.Escape)) 
			(okButton.GetComponent(typeof(BasicButton)) as BasicButton).OnButtonPress();
	}
}
