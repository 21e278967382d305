/*
 * Checks GameManager's coin and ammunition rules on the singleton, reset by a fresh boot that
 * starts with 5,000 coins and the fire type locked.
 */
using UnityEngine;
using Xunit;

// GameManager's coin and arrow rules, on the running game.
public class RulesTests
{
    [Fact]
    public void CoinsNeverGoBelowZero()
    {
        Run.Boot();
        GameManager gm = GameManager.GetInstance();
        // A removal above the balance is refused and changes nothing, while removing the exact
        // balance succeeds and leaves 0.
        Assert.False(gm.RemoveCoins(gm.GetCoins() + 1));
        Assert.Equal(5000, gm.GetCoins());
        Assert.True(gm.RemoveCoins(5000));
        Assert.Equal(0, gm.GetCoins());
    }

    [Fact]
    public void ArrowsAddUpUnlockALockedTypeAndCountInFirepower()
    {
        Run.Boot();
        GameManager gm = GameManager.GetInstance();
        Assert.Equal(-1, gm.ammunition[(int)ArrowTypes.fire]);
        Assert.Equal(10 * 1, gm.GetFirepower());
        // A locked type (-1) takes the amount as is (fire -1 becomes 4), while an unlocked one
        // adds to it (normal 10 becomes 15).
        gm.SetArrowAmount(ArrowTypes.fire, 4, false);
        Assert.Equal(4, gm.ammunition[(int)ArrowTypes.fire]);
        gm.SetArrowAmount(ArrowTypes.normal, 5, false);
        Assert.Equal(15, gm.ammunition[(int)ArrowTypes.normal]);
        gm.arrowUpgradeStatus[(int)ArrowTypes.fire] = 1;
        // Expected: 15*1 + 4*6 = 39.
        Assert.Equal(15 * 1 + 4 * 6, gm.GetFirepower());
    }

    [Fact]
    public void RewardedArrowsAddUpUntilTheyAreMerged()
    {
        Run.Boot();
        GameManager gm = GameManager.GetInstance();
        gm.AddToRewAmmunition(ArrowTypes.metal, 3);
        gm.AddToRewAmmunition(ArrowTypes.metal, 2);
        // Rewarded arrows add up apart (3 + 2), then merging moves them into the stock and empties
        // the rewarded slot.
        gm.AddRewaerdedToNormalAmmo();
        Assert.Equal(5, gm.ammunition[(int)ArrowTypes.metal]);
        Assert.Equal(0, gm.rewAmmunition[(int)ArrowTypes.metal]);
    }
}
