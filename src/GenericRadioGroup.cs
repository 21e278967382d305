/*
 * Keeps a single selected button among Buttons. Start gives each button its array position as
 * group index and selects DeafaultIndex. SetIndex and Clicked then move the selection, deselecting
 * the previous button first. Only Clicked notifies the callback from SetCallback, passing the new
 * index in a one-element array.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class GenericRadioGroup : MonoBehaviour {
    
    public GenericRadioButton[] Buttons;
    public int DeafaultIndex;
    
    private int currentIndex;
    protected ICallable callbackFn;
    
    public virtual void Awake()
    {
    }
    
    public virtual void Start()
    {
        if(Buttons.Length > 0)
        {
            for(int i = 0; i < Buttons.Length; i++)
                Buttons[i].SetGroupIndex(i);

        Buttons[DeafaultIndex].Select();
        currentIndex = DeafaultIndex;
        }
    }
    
    public virtual void SetIndex(int idx)
    {
        // Out-of-range indexes are silently ignored.
        if(idx >= 0 && idx < Buttons.Length)
        {
            Buttons[currentIndex].Deselect();
            currentIndex = idx;
            Buttons[idx].Select();
        }
    }
    
    /// <summary>
    /// Expects an index within Buttons.
    /// </summary>
    public virtual void Clicked(int index)
    {
        Buttons[currentIndex].Deselect();
        Buttons[index].Select();
        currentIndex = index;
        
        if(callbackFn != null)
            callbackFn.Call(new object[] { index });
    }
    
    public virtual int GetSelectedIndex()
    {
        return currentIndex;
    }
    
    public virtual void SetCallback(ICallable callbackFunction)
    {
        callbackFn = callbackFunction;
    }
}
