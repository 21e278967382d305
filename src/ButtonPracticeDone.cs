/*
 * Ends a practice session, but only when no panel is active. It destroys objects tagged fly and
 * sets the Cheerleader's flies to 8. In gun practice it reports popped balloons, and in every case
 * it sets the matching help panel status to 1 and restarts the day.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class ButtonPracticeDone : BasicButton
{
public override void OnButtonPress (){
if(PanelManager.GetInstance().HasActivePanels())
return;
GameObject  fluffy = GameObject.Find("Cheerleader");
if(fluffy != null){
GameObject[]  flies = GameObject.FindGameObjectsWithTag("fly");
if(flies.Length > 0){
for(int i = 0; i < flies.Length; i++)
Destroy(flies[i]);
}
((Fluffy)(fluffy.GetComponent(typeof(Fluffy)))).SetFlies(8);
GameManager.GetInstance().SetFliesAfterPracticing(8);
((Fluffy)(fluffy.GetComponent(typeof(Fluffy)))).KillAnim();
}
if(Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_GUN){
AchievementManager  achievementManager = AchievementManager.GetInstance();
if(achievementManager != null){
achievementManager.practiceEndTime = Time.realtimeSinceStartup;
achievementManager.ReportPracticePoppedBalloons();
}
}
// Gun practice first shows practice_gun_ctrl and restarts the day only after every panel has
// closed. Any other state sets fluffy_practice and restarts at once.
if(Spawn.GetInstance().currentPlayState == PlayState.PRACTICE_GUN){
GameManager.GetInstance().SetHelpPanelStatus("gun_practice",1);
StartCoroutine(ActionWithAd());
}else{
GameManager.GetInstance().SetHelpPanelStatus("fluffy_practice",1);
GameManager.GetInstance().RestartDay();
}
}
public virtual IEnumerator ActionWithAd (){
PanelManager.GetInstance().ShowPanel("practice_gun_ctrl");
while(PanelManager.GetInstance().HasActivePanels())yield return null;
GameManager.GetInstance().RestartDay();
}
}
