/*
 * Sets up each game day's scene. Start and each later SetBackground call reset the daily counters
 * and place the cheerleader and fly meter. The background prefab and looping ambient sound are
 * swapped only when the day's background number changes. SetBackground then asks GameManager to
 * hide the black mask, passing ShowHelpScreen as the callback. ShowHelpScreen runs the DisplayHelp
 * coroutine, which pauses time, shows unseen help panels, offers practice on days 0 and 3, shows
 * the shop, and ends by calling StartGame. Help panel lists set in the inspector are indexed by id
 * in Awake so DisplayHelp can look them up by the day count as a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Inspector-set list of help panel ids for the day whose number, written as a string, is stored in
/// id.
/// </summary>
[Serializable]
public class HelpPanels
{
	public String id;

	public String[] dailyHelp;
}

public class BackgroundManager : MonoBehaviour
{
	/// <summary>
	/// Copied into myHelpPanels in Awake, where two entries with the same id make Dictionary.Add
	/// throw.
	/// </summary>
	public HelpPanels[] helpPanelsDaily;

	private Dictionary<String, HelpPanels> myHelpPanels = new Dictionary<String, HelpPanels>();

	private GameObject bgPrefab;

	/// <summary>
	/// -1 means no background is loaded, so the next SetBackground always builds one; RemoveAmbient
	/// sets it back to -1.
	/// </summary>
	private Int32 currentBgIndex;

	private String currentAmbientId = String.Empty;

	private String[] ambientIds;

	private GameObject readyButton;

	public BackgroundManager()
	{
	}

	public virtual void Awake()
	{
		bgPrefab = null;
		currentBgIndex = -1;
		currentAmbientId = String.Empty;
		// Indexed by background number minus one, so background numbers 1 to 10 map here;
		// background 5 reads index 4, AMBIENT_DESERT1.
		ambientIds = new String[]
		{
			"AMBIENT_TOWN", "AMBIENT_TOWN", "AMBIENT_FOREST", "AMBIENT_FOREST", "AMBIENT_DESERT1", "AMBIENT_FOREST", "AMBIENT_DESERT2", "AMBIENT_FOREST", "AMBIENT_DESERT1", "AMBIENT_DESERT2"
		};
		foreach (HelpPanels hp in helpPanelsDaily)
		{
			myHelpPanels.Add(hp.id, hp);
		}
	}

	public virtual void Start()
	{
		SetBackground();
	}

	public virtual void SetBackground()
	{
		AchievementManager.GetInstance().ResetDailyCounters();
		// Removes a practice-done button left over from an earlier day, if one exists.
		readyButton = GameObject.Find("PracticeDoneButton(Clone)");
		if (readyButton != null)
		{
			Destroy(readyButton);
		}
		Int32 bgDay = GameManager.GetInstance().dayCount;
		// Days past 39 reuse day 39's background; StartGame handles those days separately.
		if (bgDay > 39)
		{
			bgDay = 39;
		}
		Int32 bgNumber = Spawn.GetInstance().GetBgNumberForDay(bgDay);
		// Both the game and the spawner stay paused until StartGame runs at the end of the help
		// flow.
		GameManager.GetInstance().State = GameManager.GameState.PAUSED;
		Spawn.GetInstance().currentPlayState = PlayState.PAUSED;
		// Rebuilding only on a change keeps the same prefab and ambient loop running across days
		// that share a background.
		if (currentBgIndex != bgNumber)
		{
			currentBgIndex = bgNumber;
			if (bgPrefab != null)
			{
				Destroy(bgPrefab);
			}
			GameObject anchorGO = GameObject.Find("Anchor_MC");
			if (anchorGO != null)
			{
				bgPrefab = (GameObject)Instantiate(Resources.Load("Backgrounds/world" + currentBgIndex), new Vector3(0, 0, 0), Quaternion.identity);
				bgPrefab.transform.parent = anchorGO.transform;
				bgPrefab.transform.localPosition = new Vector3(0, 0, 120);
			}
			// Fades the previous ambient out over one second before the new one starts;
			// String.Empty marks that none is playing.
			if (currentAmbientId != String.Empty)
			{
				GameAudioManager.GetInstance().RemoveSource(currentAmbientId, 1f);
			}
			currentAmbientId = ambientIds[bgNumber - 1];
			GameAudioManager.GetInstance().PlaySound(ambientIds[bgNumber - 1], true);
		}
		// The spawner's day is reset before the current prefab's background colours are reset.
		Spawn.GetInstance().ResetDay();
		((BackgroundBase)bgPrefab.GetComponent(typeof(BackgroundBase))).ResetColors();
		GameObject daughterGO = GameObject.Find("Cheerleader");
		GameObject flyOMeterGO = GameObject.Find("FlyOMeter");
		if (flyOMeterGO != null && daughterGO != null)
		{
			// From day 3 through 39 the cheerleader is shown and the meter sits at z -160; on
			// other days she is hidden and the meter is pushed to z 600. While fluffy_food is
			// still 0, she is given 8 flies once and the flag is set.
			if (GameManager.GetInstance().dayCount >= 3 && GameManager.GetInstance().dayCount <= 39)
			{
				if (GameManager.GetInstance().GetHelpPanelStatus("fluffy_food") == 0)
				{
					GameManager.GetInstance().SetHelpPanelStatus("fluffy_food", 1);
					((Fluffy)daughterGO.GetComponent(typeof(Fluffy))).SetFlies(8);
				}
				daughterGO.renderer.enabled = true;
				Vector3 laPos = flyOMeterGO.transform.localPosition;
				laPos.z = -160;
				flyOMeterGO.transform.localPosition = laPos;
			}
			else
			{
				daughterGO.renderer.enabled = false;
				Vector3 laPos = flyOMeterGO.transform.localPosition;
				laPos.z = 600;
				flyOMeterGO.transform.localPosition = laPos;
			}
		}
		// The rest of the day setup continues in ShowHelpScreen once the mask has been hidden.
		GameManager.GetInstance().HideBlackMask(new BooCallable(ShowHelpScreen));
	}

	public virtual void ShowHelpScreen()
	{
		StartCoroutine(DisplayHelp());
	}

	/// <summary>
	/// Time.timeScale is 0 while the panels are up, but yield return null still resumes every
	/// frame, so the waits for panels and confirmations keep polling.
	/// </summary>
	public virtual IEnumerator DisplayHelp()
	{
		Int32 dCount = GameManager.GetInstance().dayCount;
		Boolean practice = false;
		Time.timeScale = 0;
		// Each panel id for this day is shown only while its status is 0, and it is set to 1
		// before waiting, so it is not shown again while the status stays 1.
		if (myHelpPanels.ContainsKey(dCount.ToString()))
		{
			for (Int32 i = 0; i < myHelpPanels[dCount.ToString()].dailyHelp.Length; i++)
			{
				if (GameManager.GetInstance().GetHelpPanelStatus(myHelpPanels[dCount.ToString()].dailyHelp[i]) == 0)
				{
					GameManager.GetInstance().State = GameManager.GameState.PAUSED;
					PanelManager.GetInstance().ShowPanel(myHelpPanels[dCount.ToString()].dailyHelp[i]);
					GameManager.GetInstance().SetHelpPanelStatus(myHelpPanels[dCount.ToString()].dailyHelp[i], 1);
					while (PanelManager.GetInstance().HasActivePanels())
					{
						yield return null;
					}
				}
			}
		}
		if (dCount == 0 && GameManager.GetInstance().GetHelpPanelStatus("gun_practice") == 0)
		{
			GameManager.GetInstance().State = GameManager.GameState.PAUSED;
			PanelManager.GetInstance().ShowConfirmPanel("ConfirmPanelGun");
			// The code waits while the status is -1, treats 1 as acceptance and any other value as
			// declining.
			while (PanelManager.GetInstance().GetConfirmStatus() == -1)
			{
				yield return null;
			}
			if (PanelManager.GetInstance().GetConfirmStatus() == 1)
			{
				practice = true;
				Spawn.GetInstance().InitPractice();
				PanelManager.GetInstance().InitHand("GunHandle", HandDirections.BR, new Vector3(100f, 0f, -50f), 0);
				AchievementManager.GetInstance().practiceStartTime = Time.realtimeSinceStartup;
				Spawn.GetInstance().currentPlayState = PlayState.PRACTICE_GUN;
				FlurryAndroid.logEvent("tutorial_start", false);
			}
			else
			{
				FlurryAndroid.logEvent("tutorial_skipped", false);
				// Declining marks gun_practice as done so the offer is not repeated.
				GameManager.GetInstance().SetHelpPanelStatus("gun_practice", 1);
			}
		}
		if (GameManager.GetInstance().dayCount == 1)
		{
			GameManager.GetInstance().UnlockWeapons();
		}
		if (dCount == 3 && GameManager.GetInstance().GetHelpPanelStatus("fluffy_practice") == 0)
		{
			GameManager.GetInstance().State = GameManager.GameState.PAUSED;
			PanelManager.GetInstance().ShowConfirmPanel("ConfirmPanelFluffy");
			while (PanelManager.GetInstance().GetConfirmStatus() == -1)
			{
				yield return null;
			}
			if (PanelManager.GetInstance().GetConfirmStatus() == 1)
			{
				practice = true;
				Spawn.GetInstance().InitPractice();
				Spawn.GetInstance().currentPlayState = PlayState.PRACTICE_FLUFFY;
				GameObject daughterGO = GameObject.Find("Cheerleader");
				if (daughterGO != null)
				{
					((Fluffy)daughterGO.GetComponent(typeof(Fluffy))).SetFlies(42);
				}
			}
			else
			{
				GameManager.GetInstance().SetHelpPanelStatus("fluffy_practice", 1);
			}
		}
		// Day 0 and practice runs skip the shop. Time resumes so the shop runs at normal speed,
		// and after it closes the code waits for the mask to cover the screen, then half a second
		// more.
		if (GameManager.GetInstance().dayCount > 0 && !practice)
		{
			Time.timeScale = 1;
			GameManager.GetInstance().State = GameManager.GameState.PLAYING;
			PanelManager.GetInstance().ShowPanel("NewShopPanel");
			while (PanelManager.GetInstance().HasActivePanels())
			{
				yield return null;
			}
			if (GameManager.GetInstance().dayCount == 1)
			{
				GameManager.GetInstance().SetHelpPanelStatus("ArrowShopOnDay2", 1);
				if (GameManager.GetInstance().GetHelpPanelStatus("help_double_arrow") == 0)
				{
					GameObject goButtonContainer = GameObject.Find("ArrowButtonContainer");
					if (goButtonContainer != null)
					{
						// Points a hand at the second arrow button, Buttons[1], while
						// help_double_arrow is unset.
						Transform laHand = PanelManager.GetInstance().InitHand(((RadioGroup)goButtonContainer.GetComponent(typeof(RadioGroup))).Buttons[1].GetTransform().name, HandDirections.TL, new Vector3(0f, 0f, -10f), 0);
						((RadioGroup)goButtonContainer.GetComponent(typeof(RadioGroup))).Buttons[1].SetHand(laHand);
					}
				}
			}
			while (!GameManager.GetInstance().isMaskOnScreen)
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
		}
		// Set again for the paths that skipped the block above.
		Time.timeScale = 1;
		StartGame(practice);
	}

	/// <summary>
	/// In practice only the game state is set to PLAYING. A normal day records day dayCount + 1,
	/// starts the background tweening and plays the day-begin sound. Both paths display the 1-based
	/// day number.
	/// </summary>
	public virtual void StartGame(Boolean practice)
	{
		if (!practice)
		{
			Int32 dCount = GameManager.GetInstance().dayCount;
			AchievementManager.GetInstance().Days(dCount + 1);

					GameManager.GetInstance().UpdateTreasureDisplay();
			GameManager.GetInstance().State = GameManager.GameState.PLAYING;
			Spawn.GetInstance().currentPlayState = PlayState.PLAYING;
			// dayCount is not clamped here, so every day after 39 calls BringTheKing.
			if (dCount > 39)
			{
				Spawn.GetInstance().BringTheKing();
			}
			((BackgroundBase)bgPrefab.GetComponent(typeof(BackgroundBase))).StartTweening();

			GameAudioManager.GetInstance().PlaySound("DAY_BEGIN", false);

			GameManager gameManager = GameManager.GetInstance();
			// Day-start events are logged only for the first 20 days, and dCount is incremented
			// first so that day 0 logs day_1_start. The treasure value is 8 minus stolen
			// treasures, so 3 stolen gives 5.
			if ((gameManager != null) & (dCount < 20))
			{
				dCount++;
				Dictionary<String, String> dayParams = new Dictionary<String, String>();
				dayParams.Add("Tuzero", gameManager.GetFirepower().ToString());
				dayParams.Add("Kincsek szama", (8 - gameManager.GetStolenTreasures()).ToString());
				dayParams.Add("Legyek szama", gameManager.GetFlies().ToString());
				dayParams.Add("Osszes coin", gameManager.amountOfCoins.ToString());
				FlurryAndroid.logEvent("day_" + dCount.ToString() + "_start", dayParams, false);
			}
		}
		else
		{
			GameManager.GetInstance().State = GameManager.GameState.PLAYING;
		}
		AlertDisplay.GetInstance().DisplayDay(GameManager.GetInstance().dayCount + 1);
	}

	/// <summary>
	/// Fades out the current ambient and forces the next SetBackground to reload the background,
	/// even when the background number is unchanged.
	/// </summary>
	public virtual void RemoveAmbient()
	{
		GameAudioManager.GetInstance().RemoveSource(currentAmbientId, 1f);
		currentBgIndex = -1;
	}
}
