/*
 * Tracks a slider value driven by a Knob on knobSprite. Start and SetValue both read the width of
 * this object's sliced sprite. They pass it to the Knob with a starting value and a callable that
 * routes Knob reports into OnSlide. OnSlide stores the value and forwards it with the updating
 * flag to the callback from SetCallback.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class GenericSlider : MonoBehaviour {

    public Transform knobSprite;
    public float defaultValue;

    private Vector2 sliderDimensions;
    private float currentValue;
    private ICallable callbackFn;
    
    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        // The lambda expects args[0] as a float and args[1] as a bool; other types throw on cast.
        sliderDimensions = ( (tk2dSlicedSprite)GetComponent(typeof(tk2dSlicedSprite)) ).dimensions;
        ((Knob)knobSprite.GetComponent(typeof(Knob))).Initialize(sliderDimensions.x, defaultValue, new DelegateCallable((args) => OnSlide((float)args[0], (bool)args[1])));
    }
    
    /// <summary>
    /// Set to specific value in range 0 and 1
    /// </summary>
    public virtual void SetValue(float v)
    {
        // Updates state without invoking the callback.
        currentValue = v;
        defaultValue = v;
        sliderDimensions = ( (tk2dSlicedSprite)GetComponent(typeof(tk2dSlicedSprite)) ).dimensions;
        ((Knob)knobSprite.GetComponent(typeof(Knob))).Initialize(sliderDimensions.x, currentValue, new DelegateCallable((args) => OnSlide((float)args[0], (bool)args[1])));
    }
    
    /// <summary>
    /// Called by Knob
    /// </summary>
    /// <param name='updating'>
    /// flag indicating whether its slide in progress
    /// if false its release
    /// </param>
    public virtual void OnSlide(float v, bool updating)
    {
        currentValue = v;
        
        if(callbackFn != null)
        callbackFn.Call(new object[] { v, updating });
    }
    
    public virtual float GetValue()
    {
        return currentValue;
    }
    
    public virtual void SetCallback(ICallable cb)
    {
        callbackFn = cb;
    }
}
