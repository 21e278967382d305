/*
 * A toggle that starts on when the saved violence setting is 1 and reports its state to the
 * callback as 1 or 0.
 */
using UnityEngine;

[System.Serializable]
public class ViolenceSwitch : BasicSwitch
{
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
		if(GameManager.GetInstance().violence == 1)
			this.SetState(true);
	}
	
	override public void OnButtonPress()
	{
		if(callbackFn != null)
		{
			int switchStatus = switched == true ? 1 : 0;
			callbackFn.Call(new object[]{switchStatus});
		}
	}
}
