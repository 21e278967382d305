/*
 * Runs the shop panel where coins buy arrows, arrow upgrades, a life and a fly refill. Every
 * purchase goes through GameManager.RemoveCoins; a false result sends the player to the coin shop
 * through NotEnoughCoins, and a true result changes GameManager state and then refreshes the
 * labels. Start reads the ammo total once and sets a tutorial hand on day index 1. The flag it
 * sets, outOfAmmo, is read later by CheckArrowAmounts. Coin text lives in a scene object that is
 * looked up by name, not in a field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class ArrowShopPanel	:	PanelsBase
{	
	public ButtonArrowShopBack doneButton;
	
	public Transform handSprite;
	
	public tk2dTextMesh[] amountLabels;
	public tk2dTextMesh lifeLabel;
	public tk2dTextMesh fliesLabel;
	
	private bool outOfAmmo = false;
	
	public override void Awake()
	{
		// The panel slides between y 0 and y -1300 at a fixed depth. When visible it is scaled by
		// the manager's panelSizeRatio, and when hidden it shrinks to 0.1.
		animSpeed = 0.5f;

		float _panelSizeRatio = PanelManager.GetInstance().panelSizeRatio;
		visibleDestPos = new Vector3( 0, 0, -270.0f);
		hiddenDestPos = new Vector3( 0, -1300.0f, -270.0f);
		scaleToVisible = new Vector3( _panelSizeRatio, _panelSizeRatio, 1.0f);
		scaleToHidden = new Vector3(0.1f, 0.1f, 0.1f);
	}
	
	public virtual void Start()
	{
		// Day index 1 is reported as day 2 in events, which add 1. If help status
		// "ArrowShopOnDay2" is still 0, a hand points at the first buy button and Done is disabled
		// until something is bought.
		if (GameManager.GetInstance().dayCount == 1 && GameManager.GetInstance().GetHelpPanelStatus("ArrowShopOnDay2") == 0)
 		{
			handSprite = PanelManager.GetInstance().InitHand("buy1", HandDirections.BR, new Vector3(0, 0, -10), 0);
			if (doneButton != null) doneButton.DisableButton();
		}
		
        // This is checked only once, here, so outOfAmmo reflects the ammo at Start and not any
        // arrows bought later.
        if (GameManager.GetInstance().GetAllAmmoAmount() == 0)
        	outOfAmmo = true;
        else
			outOfAmmo = false;
		
		UpdateLabels();
	}

	public override void ShowPanel(float zPos)
	{
		FlurryAndroid.logEvent("weapon_shop", false);
		// Refreshes the coin text before the base slide-in starts, so the panel never shows a
		// stale balance.
		UpdateCoinsLabel();
		base.ShowPanel(zPos);
	}
	
	public virtual void BuySomeArrows(int amount, ArrowTypes type, int price)
	{
		// An amount of zero does nothing at all: no event is logged, no coins are taken and no
		// tutorial step runs.
		if (amount != 0)
		{				
			GameManager _GM = GameManager.GetInstance();

			// The first buy press ends the tutorial step whether or not the payment succeeds. It
			// removes the hand and enables Done, and while the help condition still holds it moves
			// a hand to the back button.
			if (handSprite != null)
			{
				GameObject.Destroy(handSprite.gameObject);
				handSprite = null;
				
				if (doneButton != null) doneButton.EnableButton();
				if (GameManager.GetInstance().dayCount == 1 && GameManager.GetInstance().GetHelpPanelStatus("ArrowShopOnDay2") == 0)
					handSprite = PanelManager.GetInstance().InitHand("ButtonBack", HandDirections.BL, new Vector3(0, 0, -10), 0);
			}
			
			// The event number is the enum index plus one, so arrow type 0 logs
			// "buy_arow_1_click".
			FlurryAndroid.logEvent("buy_arow_" + (((int)(type)) + 1) + "_click", false);

			Dictionary<string, string> _dict;
			string _eventName;
			
			if (_GM.RemoveCoins(price))
			{
				_dict = new Dictionary<string, string>();
				_dict.Add("Nap", "" + (_GM.dayCount + 1));
				
				_eventName = "buy_arow_" + (((int)(type)) + 1);
				// Upgraded arrow types get an "_upgrade" suffix on the purchase event, for example
				// "buy_arow_2_upgrade".
				if (_GM.arrowUpgradeStatus[(int)type] != 0)
					_eventName += "_upgrade";
				
				FlurryAndroid.logEvent( _eventName, _dict, false);
				_GM.SetArrowAmount(type, amount, false);
				_GM.AddToBoughtArrows(type, amount);
				UpdateCoinsLabel();
				UpdateLabels();
			} else {
				// The tag sent to the coin-shop event follows the same numbering, for example
				// "arrow_1".
				NotEnoughCoins("arrow_" + (((int)(type)) + 1));
			}
		}
	}
	
	public virtual void UpdateLabels()
	{
		GameManager _GM = GameManager.GetInstance();
		
		if (_GM != null)
		{
			// Each label i shows GameManager.ammunition[i], so ammunition must have at least as
			// many entries as amountLabels.
			for (int i=0; i<amountLabels.Length; i++)
			{
				int ammountValue = _GM.ammunition[i];
				Color _color;
				
				// Counts of 5 or fewer are tinted red as a low-ammo warning. For example, 6 is
				// shown in white and 3 in red.
				if (ammountValue > 5)
					_color = new Color(1, 1, 1, 1);
				else
					_color = new Color(1, 0.2f, 0.2f, 1);
				
				// A value of -1 overrides the red tint: it is shown as "0" in grey.
				if (ammountValue == -1)
				{
					ammountValue = 0;
					_color = new Color(0.8f, 0.8f, 0.8f, 1);
				}
				
				amountLabels[i].text = ammountValue.ToString();
				amountLabels[i].color = _color;
				amountLabels[i].Commit();
			}
			
			// Lives are 8 minus the stolen treasures, so 3 stolen shows 7.
			lifeLabel.text = (8 - _GM.stolenTreasures).ToString();
			lifeLabel.Commit();
			
			int _fliesAmount = 0;
			
			
			// The fly count stays 0 unless a scene object named "Cheerleader" exists.
			GameObject _cheerleader = GameObject.Find("Cheerleader");
			if (_cheerleader != null)
				_fliesAmount = Fluffy.GetInstance().GetFlies();
			
			fliesLabel.text = _fliesAmount.ToString();
			fliesLabel.Commit();
		}		
	}
	
	public virtual bool UpgradeArrow(ArrowTypes type, int price)
	{
		int imprArrow = (int)type;
		FlurryAndroid.logEvent("buy_upgrade" + (imprArrow+1) + "_click", false);
		
		GameManager _GM = GameManager.GetInstance();
		
		// An arrow type that is already upgraded returns false without charging coins or opening
		// the coin shop. The click event above is still logged.
		if (_GM.arrowUpgradeStatus[(int)type] == 0)
		{
			if (_GM.RemoveCoins(price))
			{
					// Marks the type as upgraded, saves upgrade state and PlayerPrefs right away,
					// and lets any RadioGroup in the scene refresh its upgrade display.
					GameManager.GetInstance().arrowUpgradeStatus[(int)type] = 1;
					_GM.SetArrowUpdatesForSaving();
					PlayerPrefs.Save();
					
					RadioGroup _radio;
					_radio = GameObject.FindObjectOfType(typeof(RadioGroup)) as RadioGroup;
					if (_radio != null) _radio.SetUpgrades();
					
					UpdateCoinsLabel();
					
					FlurryAndroid.logEvent("buy_upgrade" + (imprArrow+1), false);
					
					return true;
			} else {
				NotEnoughCoins("upgrade_" + (imprArrow+1));
			}
		}
		return false;
	}
	
	public virtual void AddLife(int price)
	{
		FlurryAndroid.logEvent("buy_life_click", false);
		
		if (GameManager.GetInstance().RemoveCoins(price))
		{
			// A bought life takes one stolen pig away from both the current and the saved count,
			// then saves.
			GameManager.GetInstance().RemoveOnePig();
			GameManager.GetInstance().RemoveOnePigFromSaved();
			GameManager.GetInstance().SavePrefs();
			
			UpdateCoinsLabel();
			UpdateLabels();
			
			FlurryAndroid.logEvent("buy_life", false);
		} else {
			NotEnoughCoins("add_life");
		}
	}
	
	public virtual void AddSomeFlies(int price)
	{
		FlurryAndroid.logEvent("buy_fluffy_click", false);
		
		if (GameManager.GetInstance().RemoveCoins(price))
		{
			GameObject _cheerleader = GameObject.Find("Cheerleader");
			if (_cheerleader != null)
			{
				(_cheerleader.GetComponent(typeof(Fluffy))as Fluffy).AddSomeFlies(10);
				GameManager.GetInstance().SavePrefs();
				
				FlurryAndroid.logEvent("buy_fluffy", false);
				UpdateLabels();
			}
			UpdateCoinsLabel();
		} else {
			NotEnoughCoins("Fluffy_refill");
		}
	}

	public virtual void UpdateCoinsLabel()
	{
		tk2dTextMesh _coinGUI = GameObject.Find("AmountOfCoinsLabel").GetComponent(typeof(tk2dTextMesh)) as tk2dTextMesh;
		
		// "N0" adds group separators and no decimals, so 12500 becomes "12,500" in an English
		// culture.
		_coinGUI.text = GameManager.GetInstance().amountOfCoins.ToString("N0");
		_coinGUI.Commit();
	}
	
	public virtual void NotEnoughCoins()
	{
		NotEnoughCoins(string.Empty);
	}
	
	public virtual void NotEnoughCoins(string fromWhere)
	{
		// An empty tag skips the analytics event, but the coin shop panel is always opened.
		if (fromWhere != string.Empty)
		{
			Dictionary<string, string> _dict = new Dictionary<string, string>();
			_dict.Add("Nap: ", "" + (GameManager.GetInstance().dayCount + 1));
			_dict.Add("Miert_jott_ide: ", fromWhere);
			FlurryAndroid.logEvent("coin_shop", _dict, false);
		}
		
		PanelManager.GetInstance().ShowPanel("CoinShopPanel");
	}
	
	public virtual void CheckArrowAmounts()
	{
		// Only acts when Start found no ammo, passing that flag on to GameManager.SetCurrentArrow.
		if (outOfAmmo)
        	GameManager.GetInstance().SetCurrentArrow(outOfAmmo);
	}
}
