/*
 * Keeps one instance across scene loads that sells the six coin packs on Android and credits them
 * to GameManager. BuyCoins starts a billing request and names this class's OnBillingResult as the
 * callback. That callback parses the result, adds the pack's coins, refreshes the shop's coin
 * label and logs Flurry events. The purchaseInProgress flag is set when a request starts and
 * cleared when the result comes in. While it is set, further BuyCoins calls are ignored and
 * pausing the app does not close the Flurry session.
 */
using System;

[Serializable]
public class Monetization : UnityEngine.MonoBehaviour {
  private bool spentSomeRealMoney;
  /// <summary>
  /// Maps a product ID to the coins it gives; it is filled in Awake, so lookups before Awake find
  /// nothing.
  /// </summary>
  private System.Collections.Generic.Dictionary<string, int> coinPacks;
  [NonSerialized]
  private static Monetization Instance;
  private bool purchaseInProgress;
  private GameManager Manager;
  public Monetization() {
    this.coinPacks = new System.Collections.Generic.Dictionary<string, int>();
  }
  public static Monetization GetInstance() {
    return Monetization.Instance;
  }
  public virtual void Awake() {
    // Survives scene loads, so the static Instance stays valid while the game changes levels.
    UnityEngine.Object.DontDestroyOnLoad(((UnityEngine.Object)(this)));
    Monetization.Instance = this;
    this.coinPacks.Add("001", 50000);
    this.coinPacks.Add("002", 100000);
    this.coinPacks.Add("003", 400000);
    this.coinPacks.Add("004", 1000000);
    this.coinPacks.Add("005", 2000000);
    this.coinPacks.Add("006", 3000000);
    this.purchaseInProgress = false;
    this.spentSomeRealMoney = false;
    // GameManager may not have set its instance yet, so this can be null; Start looks again.
    this.Manager = GameManager.GetInstance();
  }
  public virtual void Start() {
    this.InitPlugins();
    if ((((UnityEngine.Object)(this.Manager) == (UnityEngine.Object)(null)))) {
      this.Manager = GameManager.GetInstance();
    }
    
  }
  public virtual void InitPlugins() {
    try {
      FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
    }
    catch (System.Exception k) {
      UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("init flurry failed: ", k.Message));
    }
    
  }
  public virtual bool IsPurchaseInProgress() {
    return this.purchaseInProgress;
  }
  public virtual void BuyCoins(string productID) {
    // A second purchase request made while one is pending is dropped without notice.
    if (this.IsPurchaseInProgress()) {
      return;
    }
    
    UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("[Monetization].{BuyCoins}: PRODUCT ID: ", productID));
    // A request goes out only on Android, only for a product whose activate flag is false, and
    // only for a product in coinPacks. Otherwise nothing happens and the flag stays false.
    if (((UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) && !CmBillingAndroid.Instance.GetActivateFlag(productID) && this.coinPacks.ContainsKey(productID))) {
      this.purchaseInProgress = true;
      // The last two arguments are this class's name and the name of the result method below,
      // which the billing call is given for its answer.
      CmBillingAndroid.Instance.DoBilling(true, false, productID, string.Empty, "Monetization", "OnBillingResult");
    }
    
  }
  public virtual void OnBillingResult(string result) {
    UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("BillingResult=", result));
    // The result is read as "productID|code", and the code "1" means success. For example, "002|1"
    // adds 100000 to boughtCoins and also gives the player 100000 coins through AddCoins.
    string[] m = result.Split(new char[] {'|'});
    string n = m[0];
    if (("1" == m[1])) {
      System.Collections.Generic.Dictionary<string, string> c, l;
      string o;
      System.Collections.Generic.Dictionary<string, string> q;
      // A success for a product not in coinPacks credits nothing, but the Flurry events below are
      // still logged.
      if (this.coinPacks.ContainsKey(n)) {
        this.spentSomeRealMoney = true;
        int g = this.Manager.boughtCoins;
        this.Manager.boughtCoins = (g + this.coinPacks[n]);
        this.Manager.AddCoins(this.coinPacks[n]);
        // The shop's coin label is refreshed only if an object tagged arrowshop exists in the
        // current scene.
        UnityEngine.GameObject d = UnityEngine.GameObject.FindGameObjectWithTag("arrowshop");
        if (((UnityEngine.Object)(d) != (UnityEngine.Object)(null))) {
          ((NewShopPanel)((d).GetComponent(typeof(NewShopPanel)))).UpdateCoinsLabel();
        }
        
      }
      
      c = new System.Collections.Generic.Dictionary<string, string>();
      c.Add("Coin pack", n);
      // The day is logged as dayCount + 1.
      c.Add("Nap: ", ((GameManager.GetInstance().dayCount + 1)).ToString());
      FlurryAndroid.logEvent("coin_purchase", c, false);
      o = Boo.Lang.Runtime.RuntimeServices.op_Addition("coin_purchase_", n);
      q = new System.Collections.Generic.Dictionary<string, string>();
      q.Add("Nap: ", ((GameManager.GetInstance().dayCount + 1)).ToString());
      q.Add("Coins: ", GameManager.GetInstance().amountOfCoins.ToString());
      FlurryAndroid.logEvent(o, q, false);
      // The flag is cleared on both branches, so a failed purchase also lets the next one through.
      this.purchaseInProgress = false;
    }
    else {
      UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("PURCHASE FAILDE. Result Code: ", m[1]));
      this.purchaseInProgress = false;
    }
    
  }
  public virtual void InApp_FailLoadProductInfo(string error) {
  }
  public virtual void InApp_CancelTransaction(string productID) {
  }
  public virtual void InApp_TransactionError(string productID) {
  }
  public virtual void InApp_TransactionFinish(string productID) {
  }
  /// <summary>
  /// On pause the Flurry session ends unless a purchase is pending. On resume a session is started
  /// and app_resume is logged, whichever way the pause went.
  /// </summary>
  public virtual void OnApplicationPause(bool pause) {
    this.Manager = GameManager.GetInstance();
    if (pause) {
      UnityEngine.Debug.Log("[Monetization].{OnApplicationPause}: APP PAUSED");
      if (!this.purchaseInProgress) {
        FlurryAndroid.onEndSession();
        UnityEngine.Debug.Log("*********************************************** FLURRY SESSION CLOSED");
      }
      
    }
    else {
      FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
      FlurryAndroid.logEvent("app_resume", false);
    }
    
  }
  public virtual void OnEnable() {
  }
  public virtual void OnDisable() {
  }
  public virtual void OnApplicationQuit() {
    UnityEngine.Debug.Log("OnApplicationQuit *********************************************** Ending Flurry Session....");
    FlurryAndroid.onEndSession();
  }
}
