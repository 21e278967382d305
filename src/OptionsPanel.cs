/*
 * Binds the music and effects sliders, a blood switch and a control radio group to the audio and
 * game managers. Volume changes take effect during editing through the slider callbacks. The OK
 * button, which Escape also presses, runs SaveOptions. SaveOptions writes the final values,
 * updates the gun's control mode if a gun is present, saves prefs and removes the panel.
 */
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core.Enums;

using UnityEngine;

[System.Serializable]
public class OptionsPanel:PanelsBase
{
    public Transform musicSlider;
    public Transform sfxSlider;

    public Transform ctrlRadioGroup; 
    
	public Transform bloodSwitch;
    public Transform okButton;



    public OptionsPanel ()
    {
    }

    public override void Awake ()
    {
        animSpeed = 0.5f;

        visibleDestPos = new Vector3 (0, 0, -270.0f);
        hiddenDestPos = new Vector3 (0, -1100.0f, -270.0f);

        scaleToVisible = new Vector3 (1.0f, 1.0f, 1.0f);
        scaleToHidden = new Vector3 (0.1f, 0.1f, 0.1f); 

        // The lines below point OK at SaveOptions, start both sliders at the current volumes,
        // route slider and switch changes to the handlers, and preselect GameManager's control
        // scheme through DeafaultIndex.
        float ratio = PanelManager.GetInstance ().panelSizeRatio;

        ((ButtonOK)okButton.GetComponent (typeof(ButtonOK))).SetCallback (new CallableAdapter (args => SaveOptions ()));

        ((GenericSlider)musicSlider.GetComponent (typeof(GenericSlider))).SetValue (GameAudioManager.GetInstance ().GetMusicVolume ());
        ((GenericSlider)sfxSlider.GetComponent (typeof(GenericSlider))).SetValue (GameAudioManager.GetInstance ().GetSfxVolume ());

        ((GenericSlider)musicSlider.GetComponent (typeof(GenericSlider))).SetCallback (new CallableAdapter (args => UpdateMusicVolume ((float)args[0], (bool)args[1])));
        ((GenericSlider)sfxSlider.GetComponent (typeof(GenericSlider))).SetCallback (new CallableAdapter (args => UpdateSfxVolume ((float)args[0], (bool)args[1])));


        ((BasicSwitch)bloodSwitch.GetComponent (typeof(BasicSwitch))).SetCallback (new CallableAdapter (args => SetViolence ((int)args[0])));

		((GenericRadioGroup)ctrlRadioGroup.GetComponent (typeof(GenericRadioGroup))).DeafaultIndex = GameManager.GetInstance ().GetControl ();
    }

    public virtual void SaveOptions ()
    {
        GameAudioManager.GetInstance ().SetMusicVolume (((GenericSlider)musicSlider.GetComponent (typeof(GenericSlider))).GetValue ());
        GameAudioManager.GetInstance ().SetSfxVolume (((GenericSlider)sfxSlider.GetComponent (typeof(GenericSlider))).GetValue ());
        GameManager.GetInstance ().SetControl (((GenericRadioGroup)ctrlRadioGroup.GetComponent (typeof(GenericRadioGroup))).GetSelectedIndex ());

        // If no GunHandle object is found, the gun update is skipped, but prefs are still saved
        // and the panel is still removed.
        GameObject gun = GameObject.Find ("GunHandle");
        if (gun != null)((GunHandler)gun.GetComponent (typeof(GunHandler))).SetControlMode (GameManager.GetInstance ().GetControl ());
        GameManager.GetInstance ().SavePrefs ();

        PanelManager.GetInstance ().RemovePanel ();
    }

    /// <summary>
    /// Slider callbacks pass the value in args[0] and an updating flag in args[1]; music ignores
    /// the flag and applies every change.
    /// </summary>
    public virtual void UpdateMusicVolume (float v, bool updating)
    {
        GameAudioManager.GetInstance ().SetMusicVolume (v);
    }
    public virtual void UpdateSfxVolume (float v, bool updating)
    {
        // Effects volume and the preview click are applied only when the slider reports updating
        // as false.
        if (!updating) {
            GameAudioManager.GetInstance ().SetSfxVolume (v);
			GameAudioManager.GetInstance ().PlaySound ("BUTTONCLICK", false);	
		}
    }
    public virtual void SetViolence (int wannaseesomeblood)
    {

        // The switch's integer state is stored in GameManager as it is.
        GameManager.GetInstance ().violence = wannaseesomeblood;
    }
	
	
	public virtual void Update ()
	{
		// Escape presses the OK button through BasicButton.
		if (Input.GetKeyDown (KeyCode.Escape))
			((BasicButton)okButton.GetComponent (typeof(BasicButton))).OnButtonPress ();
	}
	

}
