/*
 * Base for panels that slide and scale between a hidden state and a visible state with
 * time-scale-independent HOTween tweens. Subclasses set animSpeed and the two positions and scales
 * in Awake. ShowPanel tweens the panel in, HidePanel tweens it out, and Hidden then runs the
 * stored callback and destroys the object if asked to.
 */
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core.Enums;

using Boo.Lang;

using UnityEngine;

[System.Serializable]
public class PanelsBase : MonoBehaviour {

    public float animSpeed;
    public Vector3 visibleDestPos;
    public Vector3 hiddenDestPos;
    public Vector3 scaleToVisible;
    public Vector3 scaleToHidden;

    bool destroyPanel = true;
    protected ICallable callbackFn = null;


    // Use this for initialization
    public virtual void Awake() {
        callbackFn = null;
    }


    /// <summary>
    /// Overrides the depth of both targets, so the panel keeps the same z whether shown or hidden.
    /// </summary>
    public virtual void ShowPanel(float zPos) {
        visibleDestPos.z = zPos;
        hiddenDestPos.z = zPos;
        ShowPanel();
    }

    public virtual void ShowPanel() {
        HOTween.To(transform, animSpeed, new TweenParms().Prop("localPosition", visibleDestPos).Prop("localScale", scaleToVisible).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseOutExpo));
    }

    public virtual void HidePanel(ICallable cbfn) {
        callbackFn = cbfn;
        // A hide with a callback always destroys the panel.
        HidePanel(true); //destroy
    }

    public virtual void HidePanel(bool kill) {
        destroyPanel = kill;
        HOTween.To(transform, animSpeed, new TweenParms().Prop("localPosition", hiddenDestPos).Prop("localScale", scaleToHidden).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseInExpo).OnComplete(Hidden));
    }

    public virtual void Hidden() {
        // The callback runs before Destroy and receives an empty argument array.
        if (callbackFn != null) callbackFn.Call(new object[0]);
        if (destroyPanel) Destroy(gameObject);
    }
}
