// The arrow shop (NewShopPanel, its row prefabs and items), the coin shop and the shops' confirm panels; art is blank.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Registers the arrow shop, the coin shop and the shop confirm panels as prefabs. Items turns
/// ItemTable and the coin packs into item descriptions. Row builds the four row prefabs that
/// NewShopPanel copies per item, with parts in a fixed order that the callbacks in Register index
/// into. The arrow shop also gets five upgrade buttons and stock labels placed on the same row
/// grid.
/// </summary>
static class Shops
{
    /// <summary>
    /// Row spacing shared by the panel's itemHeight, the upgrade buttons and the stock labels, so
    /// those stay on the rows' y.
    /// </summary>
    const int Height = 100;
    /// <summary>
    /// Names used only for panel ids and texts; index i matches ArrowTypes i, though "double" is
    /// the shop's name for multi.
    /// </summary>
    static readonly string[] Kinds = { "normal", "double", "fire", "metal", "heavy" };
    static readonly int[] UpgradePrices = { 4000, 8000, 12000, 16000, 20000 };
    /// <summary>
    /// Packs[i] coins cost PackPrices[i]; both have six entries.
    /// </summary>
    static readonly int[] Packs = { 50000, 100000, 400000, 1000000, 2000000, 3000000 }, PackPrices = { 1, 2, 7, 15, 25, 35 };

    // kind | arrow type | sprite | upgraded sprite | label | upgraded label | amount | price (coin rows follow from Packs)
    const string ItemTable = @"arrow|normal|shop_normal|shop_normal_upgr|Normal arrows|Sharp normal arrows|10|500
arrow|multi|shop_double|shop_double_upgr|Double arrows|Triple arrows|10|1000
arrow|fire|shop_fire|shop_fire_upgr|Fire arrows|Blazing fire arrows|10|2000
arrow|metal|shop_metal|shop_metal_upgr|Metal arrows|Steel arrows|10|3000
arrow|heavy|shop_heavy|shop_heavy_upgr|Heavy arrows|Crushing heavy arrows|10|6000
dragon||shop_flies||Flies for Fluffy||10|1000
treasure||shop_treasure||Buy back a treasure||1|2000";

    static ItemDescription[] Items()
    {
        // Trim strips the trailing '\r' and indentation from each line, and Enum.Parse<T> throws
        // on a name that is not in the enum.
        return ItemTable.Split('\n').Select(l => l.Trim().Split('|')).Select(f => new ItemDescription
        {
            id = "", itemType = Enum.Parse<NewShopItemType>(f[0]), arrowType = f[1] == "" ? ArrowTypes.normal : Enum.Parse<ArrowTypes>(f[1]),
            itemSpriteName = f[2], upgradedItemSpritenName = f[3], label = f[4], upgradedLabel = f[5], amount = int.Parse(f[6]), price = int.Parse(f[7])
        }).Concat(Packs.Select((a, i) => new ItemDescription
        {
            id = "00" + (i + 1), itemType = NewShopItemType.coin, itemSpriteName = "shop_coins" + (i + 1), upgradedItemSpritenName = "",
            label = a.ToString("N0") + " coins", upgradedLabel = "", amount = a, price = PackPrices[i]
        })).ToArray();
    }

    static Transform Label(Transform parent, float x = 0, float y = 0, string text = "")
    {
        GameObject g = Make.Obj("Label", parent, x, y, -1);
        g.Text(text);
        return g.transform;
    }

    // A row: its sprite; children ProductBg, ProductImg, Label, AmountBg, AmountLabel and the button "buy" with its Label.
    static GameObject Row<T, B>(string name, Action<T, B, Transform[]> set) where T : NewShopItem where B : BasicButton
    {
        return Make.Prefab(null, () =>
        {
            GameObject g = Make.Obj(name);
            g.Sprite();
            Transform t = g.transform;
            // Text parts get a text mesh, the others a sprite.
            Transform Part(string n, float x, bool text) { GameObject p = Make.Obj(n, t, x, 0, -1); if (text) p.Text(); else p.Sprite(); return p.transform; }
            B buy = Make.Button<B>("buy", t, 150, 0, -2, 200, 80);
            // The set callbacks index this order: 0 ProductBg, 1 ProductImg, 2 Label, 3 AmountBg,
            // 4 AmountLabel, 5 the buy button, 6 its label.
            Transform[] parts = { Part("ProductBg", -800, false), Part("ProductImg", -800, false), Part("Label", -550, true),
                Part("AmountBg", -200, false), Part("AmountLabel", -200, true), buy.transform, Label(buy.transform) };
            set(g.Add<T>(), buy, parts);
            return g;
        });
    }

    public static void Register()
    {
        GameObject arrows = Row<NewShopItemArrows, ButtonBuyArrowsNew>("NewShopItemArrows", (r, b, p) =>
        { r.productBg = p[0]; r.productImg = p[1]; r.label = p[2]; r.amountBg = p[3]; r.amountLabel = p[4]; r.buyButton = p[5]; r.buyButtonLabel = p[6]; b.theLabel = p[6].GetComponent<tk2dTextMesh>(); });
        // Dragon and treasure rows leave p[3] and p[4] unassigned, though the prefab still has
        // them.
        GameObject dragon = Row<NewShopItemDragon, ButtonAddFliesNew>("NewShopItemDragon", (r, b, p) =>
        { r.productBg = p[0]; r.productImg = p[1]; r.label = p[2]; r.buyButton = p[5]; r.buyButtonLabel = p[6]; b.theLabel = p[6].GetComponent<tk2dTextMesh>(); });
        GameObject treasure = Row<NewShopItemTreasure, ButtonAddLifeNew>("NewShopItemTreasure", (r, b, p) =>
        { r.productBg = p[0]; r.productImg = p[1]; r.label = p[2]; r.buyButton = p[5]; r.buyButtonLabel = p[6]; b.theLabel = p[6].GetComponent<tk2dTextMesh>(); });
        // The coin buy button takes its label as a Transform in amountLabel, not as theLabel.
        GameObject coins = Row<NewShopItemCoins, ButtonBuyCoinsNew>("NewShopItemCoins", (r, b, p) =>
        { r.productBg = p[0]; r.productImg = p[1]; r.label = p[2]; r.amountBg = p[3]; r.amountLabel = p[4]; r.buyButton = p[5]; r.buyButtonLabel = p[6]; b.amountLabel = p[6]; });

        // Rows go under Items, row i at y -(i+1)*Height; beside the arrow rows: the upgrade buttons and the stock labels.
        Make.Prefab("Panels/NewShopPanel", () =>
        {
            GameObject g = Make.Obj("NewShopPanel", tag: "arrowshop");
            Transform t = g.transform, holder = Make.Obj("Items", t, 0, 700, -1).transform;
            Make.Obj("AmountOfCoinsLabel", t, 700, 700, -1).Text();
            // Stock label for row index row, at that row's y and x 750; rows 0 to 4 are the
            // arrows, 5 the flies and 6 the treasure, as in ItemTable.
            tk2dTextMesh Stock(string name, int row) { return Make.Obj(name, holder, 750, -(row + 1) * Height, -2).Text(); }
            for (int i = 0; i < 5; i++)
                Make.Button<ButtonUpgradeArrowsNew>("upgrade" + i, holder, 450, -(i + 1) * Height, -2, 200, 80,
                    set: b => { b.type = (ArrowTypes)i; b.price = UpgradePrices[i]; b.priceLabel = Label(b.transform); });
            g.Add<NewShopPanel>(p =>
            {
                // Height here replaces the panel's default itemHeight of 150.
                p.items = Items(); p.itemHeight = Height; p.itemHolder = holder;
                p.arrowsItemPrefab = arrows.transform; p.dragonItemPrefab = dragon.transform; p.treasureItemPrefab = treasure.transform; p.coinsItemPrefab = coins.transform;
                p.amountLabels = Enumerable.Range(0, 5).Select(i => Stock("Stock" + i, i)).ToArray();
                p.fliesLabel = Stock("FliesLabel", 5);
                p.lifeLabel = Stock("LifeLabel", 6);
                p.doneButton = Make.Button<ButtonArrowShopBack>("ButtonBack", t, -800, -700, -2);
            });
            return g;
        });

        Make.Prefab("Panels/CoinShopPanel", () =>
        {
            GameObject g = Make.Obj("CoinShopPanel", tag: "coinshop");
            Transform t = g.transform;
            g.Add<CoinShopPanel>(p => p.coinsLabel = Make.Obj("CoinsLabel", t, 700, 700, -1).Text());
            // Three buttons per line at x -500, 0 and 500, the first three at y 250 and the rest
            // at -150; e.g. pack 5 (i = 4) sits at (0, -150).
            for (int i = 0; i < Packs.Length; i++)
                Make.Button<ButtonBuyCoins>("ButtonBuyCoins00" + (i + 1), t, -500 + i % 3 * 500, i < 3 ? 250 : -150, -2, 400, 300,
                    set: b => { b.storeItemId = "00" + (i + 1); b.amount = Packs[i]; b.amountLabel = Label(b.transform); });
            Make.Button<ButtonInstantCoins>("ButtonInstantCoins", t, 0, -450, -2, 400, 100, set: b => b.amount = 10000);
            Make.Button<ButtonCoinShopBack>("ButtonCoinShopBack", t, -800, -700, -2);
            Make.Button<ButtonHideShop>("ButtonHideShop", t, 850, 700, -2, 100, 100);
            Make.Button<ButtonSelectArrowShop>("ButtonSelectArrowShop", t, -600, 700, -2);
            Make.Button<ButtonSelectCoinShop>("ButtonSelectCoinShop", t, -350, 700, -2);
            return g;
        });

        for (int i = 0; i < 5; i++)
        {
            string kind = Kinds[i];
            // Help panels only for the four kinds after normal, e.g. help_double_arrow_shop, and
            // with a yes button only.
            if (i > 0) Confirm("help_" + kind + "_arrow_shop", "New: " + kind + " arrows! Pick them with the arrow buttons in play.", false);
            // Capitalises the kind, giving ConfirmUpgrNormal, ConfirmUpgrDouble and so on, each
            // with yes and no.
            Confirm("ConfirmUpgr" + char.ToUpper(kind[0]) + kind.Substring(1), "Upgrade your " + kind + " arrows?", true);
        }
    }

    /// <summary>A confirm panel Panels/id: ConfirmPanel with its label, ConfirmYes and, when no, ConfirmNo.</summary>
    public static GameObject Confirm(string id, string text, bool no)
    {
        return Make.Prefab("Panels/" + id, () =>
        {
            GameObject g = Make.Obj(id);
            g.Add<ConfirmPanel>(p => p.label = Label(g.transform, 0, 100, text).GetComponent<tk2dTextMesh>());
            // Without a no button, yes is centred; with one, yes moves to x -200 and no takes 200.
            Make.Button<ConfirmYes>("ConfirmYes", g.transform, no ? -200 : 0, -150, -2);
            if (no) Make.Button<ConfirmNo>("ConfirmNo", g.transform, 200, -150, -2);
            return g;
        });
    }
}
