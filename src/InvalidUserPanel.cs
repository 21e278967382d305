/*
 * Shows a panel whose OK button, or the Escape key, leads to Dismiss, which shows the dashboard
 * through Swarm and then calls PanelManager.RemovePanel. Awake sets the positions and scales that
 * PanelsBase tweens between, with the visible scale taken from the panel size ratio.
 */
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core.Enums;

using UnityEngine;

    [System.Serializable]
    public class InvalidUserPanel:PanelsBase
    {
        public Transform okButton;




        public InvalidUserPanel ()
        {
        }

        public override void Awake ()
        {
            animSpeed = 0.5f;

            float ratio = PanelManager.GetInstance ().panelSizeRatio;

            visibleDestPos = new Vector3 (0, 0, -260.0f);
            hiddenDestPos = new Vector3 (0, -1100.0f, -260.0f);

            scaleToVisible = new Vector3 (ratio, ratio, 1.0f);
            // The hidden state shrinks the panel to a tenth of its size, so it zooms as it slides
            // up from 1100 units below.
            scaleToHidden = new Vector3 (0.1f, 0.1f, 0.1f); 

            ((ButtonInvalidUser)okButton.GetComponent (typeof(ButtonInvalidUser))).SetCallback (new CallableAdapter (args => Dismiss ()));
        }
		

		public virtual void Dismiss ()
		{
            Swarm.showDashboard();
            PanelManager.GetInstance().RemovePanel();
        }
		
		public virtual void Update ()
        {
            // Escape goes to the OK button's BasicButton press handler instead of calling Dismiss
            // directly.
            if (Input.GetKeyDown (KeyCode.Escape))
                    ((BasicButton)okButton.GetComponent (typeof(BasicButton))).OnButtonPress ();
		}
    }
