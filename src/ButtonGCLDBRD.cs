/*
 * Logs the press, then shows login when initialized but logged out, and in every other case opens
 * leaderboard 17075.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonGCLDBRD : BasicButton
{
public override void OnButtonPress (){
Debug.Log("LEADERBOARD BUTTON PRESSED");
if(Swarm.isInitialized() && !Swarm.isLoggedIn())	
Swarm.showLogin();
else
SwarmLeaderboard.showLeaderboard(17075);
}
}
