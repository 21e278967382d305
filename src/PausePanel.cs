/*
 * Pause panel that slides in from 530 units to the left at the panel-ratio scale; both scales are
 * equal, so only the position animates.
 */
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core.Enums;

using UnityEngine;

[System.Serializable]
public class PausePanel:PanelsBase
{
	public PausePanel ()
	{
	}
	
	public override void Awake ()
	{
		
		animSpeed = 0.5f;
		
		float ratio = PanelManager.GetInstance ().panelSizeRatio;
		
		visibleDestPos = new Vector3 (0, 0, -260.0f);
		hiddenDestPos = new Vector3 (-530.0f, 0, -260.0f);
		
		scaleToVisible = new Vector3 (ratio, ratio, 1.0f);
		scaleToHidden = new Vector3 (ratio, ratio, 1.0f);
		
	}
}
