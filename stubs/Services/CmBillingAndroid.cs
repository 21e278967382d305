// Stands in for the billing plug-in (Android), written from the game's calls (GameManager, Monetization): nothing is
// sold. DoBilling answers through the game's own callback (objectName.methodName with "productId|code") with a code
// other than "1" (unpaid); InitializeApp does nothing, IsMusicEnabled is true, GetActivateFlag false, ExitWithUI quits.
using UnityEngine;

public class CmBillingAndroid
{
    public static CmBillingAndroid Instance { get; } = new CmBillingAndroid();

    // Only a test's own call sets this (the game never does); a reset clears it.
    public bool answerPaid;

    static CmBillingAndroid() { EngineHost.Resetting += () => Instance.answerPaid = false; }

    public void InitializeApp() { }

    public bool IsMusicEnabled() { return true; }

    public bool GetActivateFlag(string productId) { return false; }

    public void ExitWithUI() { Application.Quit(); }

    public void DoBilling(bool a, bool b, string productId, string extra, string objectName, string methodName)
    {
        GameObject target = GameObject.Find(objectName);
        if (target != null) target.SendMessage(methodName, productId + "|" + (answerPaid ? "1" : "2"));
    }
}
