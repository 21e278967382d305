/*
 * A press disables the button and invokes the stored callback, if one was set.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonInvalidUser : BasicButton
{
public override void OnButtonPress (){
buttonEnabled = false;
if(callbackFn != null)
callbackFn.Call(new object[0]);
}
}
