/*
 * Shop panel that shows the player's coin count. ShowPanel refreshes the label before the base
 * show runs, and Awake sets the slide positions and a scale taken from the panel size ratio.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CoinShopPanel	:	PanelsBase
{
	public tk2dTextMesh coinsLabel;
	
	public override void ShowPanel(float zPos)
	{
		UpdateCoinsLabel();
		base.ShowPanel(zPos);
	}
	
	public override void Awake()
	{
		animSpeed = 0.5f;
		
		float _panelSizeRatio = PanelManager.GetInstance().panelSizeRatio;
		visibleDestPos = new Vector3( 0, 0, -270.0f);
		hiddenDestPos = new Vector3( 0, -1300.0f, -270.0f);
		scaleToVisible = new Vector3( _panelSizeRatio, _panelSizeRatio, 1.0f);
		scaleToHidden = new Vector3(0.1f, 0.1f, 0.1f);
	}
	
	public virtual void UpdateCoinsLabel()
	{
		if (coinsLabel != null)
		{
			// N0 adds group separators and no decimals in the current culture; for example, 12345
			// becomes "12,345" in en-US.
			coinsLabel.text = GameManager.GetInstance().amountOfCoins.ToString("N0");
			coinsLabel.Commit();
		}
	}
}
