/*
 * The press override has an empty body, so this button adds no action.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonFreeCoins : BasicButton
{
public override void OnButtonPress (){
}
}
