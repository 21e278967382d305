/*
 * Holds a touch snapshot and an optional callback. StartCallback passes the stored touch as the
 * callback's only argument and does nothing when no callback is set.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
[Serializable]
public class TouchTracker {
    public Touch theTouch;
    public ICallable callbackFn;
    public TouchTracker(Touch touch) {
        theTouch = touch;
    }
    public virtual void Awake() {
        callbackFn = null;
    }
    public virtual void SetCallback(ICallable cbFn) {
        callbackFn = cbFn;
    }
    public virtual void StartCallback() {
        if (!RuntimeServices.EqualityOperator(callbackFn, null)) {
            callbackFn.Call(new object[] {theTouch});
        }
    }
}
