/*
 * Manages arrow ammunition buttons. Start numbers each Radio and labels it with the GameManager's
 * ammunition count for that slot, or disables and blanks it when the count is -1. It then selects
 * the first button and marks upgraded slots. Clicked sets the arrow type and plays a sound. The
 * first time a nonzero slot is chosen, it also shows that slot's help panel.
 */
using UnityEngine;

[System.Serializable]
public class RadioGroup : MonoBehaviour {
    
    public Radio[] Buttons;

    private int currentIndex;
    private string[] helpPanelNames;
    
    private GameManager Manager;
    
    public RadioGroup()
    {
        // Indexed by button position; slot 0 has no help panel, which Clicked skips through
        // currentIndex > 0.
        helpPanelNames = new string[] { "NONE", "help_double_arrow", "help_fire_arrow", "help_metal_arrow", "help_heavy_arrow" };
    }

    public virtual void Awake()
    {
        this.Manager = GameManager.GetInstance();
    }
    
    public virtual void Start()
    {
        if(Buttons.Length > 0)
        {
            for(int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].SetGroupIndex(i);
                int ammo = Manager.ammunition[i];
                if(ammo != -1)
                Buttons[i].SetLabel(ammo);
                else
                {
                    Buttons[i].Disable();
                    Buttons[i].SetLabel(string.Empty);
                }
            }
            Buttons[0].Select();
        }
        
        this.SetUpgrades();
    }
    
    public virtual void Clicked(int index)
    {
        Buttons[currentIndex].Deselect();
        Buttons[index].Select();
        // Clicking the current button again only refreshes its visuals.
        if(currentIndex != index)
        {
            currentIndex = index;
            Manager.SetArrowType((ArrowTypes)index);
            GameAudioManager.GetInstance().PlaySound("AMMO_CHANGE", false);
            if(currentIndex > 0 && Manager.GetHelpPanelStatus(helpPanelNames[currentIndex]) == 0)
            {
                PanelManager.GetInstance().ShowPanel(helpPanelNames[currentIndex]);
                Manager.SetHelpPanelStatus(helpPanelNames[currentIndex], 1);
            }
        }
    }
    
    public virtual int GetSelectedArrowType()
    {
        return currentIndex;
    }
    
    public virtual void UpdateRadioLabel(int index)
    {
        Buttons[index].SetLabel(Manager.ammunition[index]);
    }
    
    public virtual void SetUpgrades()
    {
        for(int i = 0; i < Buttons.Length; i++)
        {
            if(Manager.arrowUpgradeStatus[i] == 1)
                Buttons[i].SetUpgrade();
        }
    }
}
