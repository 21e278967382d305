/*
 * Shows the login screen when initialized but logged out, and shows achievements in every other
 * case.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonGC : BasicButton
{
public override void OnButtonPress (){
if(Swarm.isInitialized() && !Swarm.isLoggedIn())
Swarm.showLogin();
else
Swarm.showAchievments();
}
}
