/*
 * Drives the shop screens through taps and drags on the booted game, then checks GameManager's
 * counts, the visible labels and saved preferences. OpenShop starts play and opens the arrow shop,
 * and the other tests build on it. TooFewCoins leads into the coin shop, whose billing stub fails
 * until its answerPaid flag is set. The restart test quits and boots again on the same preferences
 * file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The arrow shop and the coin shop, opened in play with the shop button (5,000 coins at start, prices of host/Shops.cs).
public class ShopTests
{
    /// <summary>
    /// Fails the test at once if no object tagged "arrowshop" appears after the tap.
    /// </summary>
    static GameManager OpenShop()
    {
        IngameTests.Play();
        Player.Tap("ArrowShop");
        Player.Wait(1);
        Assert.NotNull(GameObject.FindGameObjectWithTag("arrowshop"));
        return GameManager.GetInstance();
    }

    /// <summary>
    /// With parent given, that name is looked up among the siblings of the named object, and the
    /// first tk2dTextMesh below the result is read. A missing object ends in a
    /// NullReferenceException.
    /// </summary>
    static string Text(string name, string parent = null)
    {
        GameObject g = GameObject.Find(name);
        return ((tk2dTextMesh)(parent == null ? g.transform : g.transform.parent.Find(parent)).GetComponentInChildren(typeof(tk2dTextMesh))).text;
    }

    // Buys 10 heavy arrows for 6,000 coins (after their help, shown once): more than the player has.
    static void TooFewCoins()
    {
        Player.Tap("buy4");
        Player.Wait(1);
        Player.Tap("ConfirmYes");
        Player.Wait(1);
    }

    [Fact]
    public void TenNormalArrowsCostTheirPriceAndTooFewCoinsOpenTheCoinShop()
    {
        GameManager gm = OpenShop();
        Player.Tap("buy0");
        Player.Wait(1);
        // Ten normal arrows cost 500 (5,000 to 4,500), and the coin label uses a thousands
        // separator.
        Assert.Equal(4500, gm.amountOfCoins);
        Assert.Equal(40, gm.ammunition[0]);
        Assert.Equal("40", Text("Stock0"));
        Assert.Equal("40", Text("Radio_normal"));
        Assert.Equal("4,500", Text("AmountOfCoinsLabel"));

        // The coin shop opens in place of the purchase, so coins stay at 4,500 and heavy arrows
        // stay locked (-1).
        TooFewCoins();
        Assert.NotNull(GameObject.FindGameObjectWithTag("coinshop"));
        Assert.Equal(4500, gm.amountOfCoins);
        Assert.Equal(-1, gm.ammunition[4]);
        Run.Clean();
    }

    [Fact]
    public void ArrowsOfALockedTypeAreSavedAsBought()
    {
        GameManager gm = OpenShop();
        Player.Tap("buy1");
        Player.Wait(1);
        Player.Tap("ConfirmYes");
        Player.Wait(1);
        Assert.Equal(10, gm.ammunition[1]);
        // The bought count is also written to preferences as a float under "arrowMultiAmount".
        Assert.Equal(10f, PlayerPrefs.GetFloat("arrowMultiAmount", 0));
        Run.Clean();
    }

    [Fact]
    public void AnUpgradeConfirmedWithYesCostsItsPriceAndTheNextShotIsUpgraded()
    {
        GameManager gm = OpenShop();
        Player.Tap("upgrade0");
        Player.Wait(1);
        Player.Tap("ConfirmNo");
        Player.Wait(1);
        Assert.Equal(0, gm.arrowUpgradeStatus[0]);
        Player.Tap("upgrade0");
        Player.Wait(1);
        Player.Tap("ConfirmYes");
        Player.Wait(1);
        // ConfirmNo leaves the upgrade undone, and ConfirmYes charges 4,000 (5,000 to 1,000),
        // hides the button and renames the buy row.
        Assert.Equal(1000, gm.amountOfCoins);
        Assert.Equal(1, gm.arrowUpgradeStatus[0]);
        Assert.Null(GameObject.Find("upgrade0"));
        Assert.Equal("Sharp normal arrows", Text("buy0", "Label"));

        Player.Tap("ButtonBack");
        Player.Wait(1);
        // The single arrow fired must carry the HP of the upgraded prefab at index 5, not that of
        // the plain one at index 0.
        Player.Drag("GunHandle", -250, -100);
        Arrow shot = GameObject.FindGameObjectsWithTag("arrow").Single().GetComponent<Arrow>();
        Transform[] prefabs = Run.Find<GunHandler>("GunHandle").arrows;
        Assert.Equal(prefabs[5].GetComponent<Arrow>().HP, shot.HP);
        Assert.NotEqual(prefabs[0].GetComponent<Arrow>().HP, shot.HP);
        Run.Clean();
    }

    // An upgrade, then flies (buy5) or a bought-back treasure (buy6), are kept like their coins: the shop no longer
    // offers the upgrade, and the next run still has them.
    [Theory]
    [InlineData("buy5", 3000, 10, 2)]
    [InlineData("buy6", 2000, 0, 1)]
    public void AnUpgradeAndFliesOrATreasureBoughtAreKeptAfterARestart(string row, int coins, int flies, int stolen)
    {
        IngameTests.Play();
        GameManager gm = GameManager.GetInstance();
        // Coins are raised so the 4,000 upgrade still leaves 4,000: buy5 costs 1,000 for 10 flies,
        // and buy6 costs 2,000 and takes one stolen treasure back (2 to 1).
        gm.amountOfCoins = 8000;
        gm.stolenTreasures = 2;
        Player.Tap("ArrowShop");
        Player.Wait(1);
        Player.Tap("upgrade0");
        Player.Wait(1);
        Player.Tap("ConfirmYes");
        Player.Wait(1);
        Player.Tap(row);
        Player.Tap("ButtonBack");
        Player.Wait(1);
        Player.Tap("ArrowShop");
        Player.Wait(1);
        Assert.Null(GameObject.Find("upgrade0"));
        Run.Clean();

        Application.Quit();
        // Booting with Run.Prefs reuses the file just written, so Continue must restore the coins,
        // the upgrade, the flies and the treasures.
        Run.Boot(prefs: Run.Prefs);
        Player.Tap("MenuButtonContinue");
        Player.Wait(5);
        gm = GameManager.GetInstance();
        Assert.Equal(coins, gm.amountOfCoins);
        Assert.Equal(1, gm.arrowUpgradeStatus[0]);
        Assert.Equal(flies, gm.GetFlies());
        Assert.Equal(stolen, gm.stolenTreasures);
        Run.Clean();
    }

    [Fact]
    public void ACoinPackGoesUnpaidUntilTheBillingPays()
    {
        GameManager gm = OpenShop();
        TooFewCoins();
        Player.Tap("ButtonBuyCoins002");
        // With billing unpaid the pack adds nothing and a failure is logged.
        Assert.Equal(5000, gm.amountOfCoins);
        Assert.Contains("PURCHASE FAILDE. Result Code: 2", EngineHost.Log);

        // Once billing answers paid, the same pack adds 100,000 (5,000 to 105,000).
        CmBillingAndroid.Instance.answerPaid = true;
        Player.Tap("ButtonBuyCoins002");
        Assert.Equal(105000, gm.amountOfCoins);
        Assert.Equal("105,000", Text("AmountOfCoinsLabel"));
        Run.Clean();
    }
}
