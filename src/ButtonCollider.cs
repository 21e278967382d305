/*
 * Pairs a collider with a callback, so the two can be stored and passed around together.
 */
using System;
using UnityEngine;
using Boo.Lang;
[Serializable]
public class ButtonCollider {
    public Collider theCollider;
    public ICallable callbackFn;
    public ButtonCollider(Collider coll, ICallable cbFn) {
        theCollider = coll;
        callbackFn = cbFn;
    }
}
