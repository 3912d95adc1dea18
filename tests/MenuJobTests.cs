/*
 * Plays the menu through ExampleRun and checks what each `show` prints, along with the log lines
 * from store, analytics and login calls. The run field keeps one save file per test, so a second
 * Play in the same test starts from what the first one saved; poor gets a fresh save. A single
 * click of next-level or engine changes nothing and the second click carries it out, while buying
 * a bike needs buy and then buy-confirm.
 */
using Xunit;

/// <summary>One test per job of the menu, each played through the example program.</summary>
public class MenuJobTests
{
    private readonly ExampleRun run = new ExampleRun();

    [Fact]
    public void SecondStartResumesSavedProgress()
    {
        // Two next-level clicks buy level 2 for 5000, and the second Play reads that save back.
        run.Play("wait 0.5; click next-level; click next-level; wait 1");
        string output = run.Play("wait 2; show");
        string show = ExampleRun.Shows(output)[0];
        Assert.Contains("OnInitialized: PASS", output);
        // Buying a level spends money without adding to Total Earned, which stays $0, and the
        // income line counts both unlocked levels.
        Assert.Contains("money 5000, levels unlocked 2", show);
        Assert.Contains("Canvas/Cash/Money: + $5,000", show);
        Assert.Contains("Total Earned: $0", show);
        Assert.Contains("Average Income/Play for 2 unlocked levels", show);
    }

    [Fact]
    public void BrowsingBikesMovesSelectionIndicatorsArrowsAndCamera()
    {
        // The first show comes before any browsing; two next-bike clicks reach the last bike,
        // where next-bike is hidden and one more click leaves the camera at x 20.
        string[] shows = ExampleRun.Shows(run.Play("wait 0.5; show; click next-bike; click next-bike; wait 2; show; click next-bike; scroll 0; wait 0.5; show; click previous-bike; wait 0.2; show"));
        Assert.Contains("camera Bike camera at (0, 12.4)", shows[0]);
        Assert.DoesNotContain("previous-bike", shows[0]);
        Assert.Contains("Dot [deselected]\nCanvas/Pages/Viewport/Content/Garage/Bike indicators/Indicator/Dot [deselected]\nCanvas/Pages/Viewport/Content/Garage/Bike indicators/Indicator/Dot [selected]", shows[1]);
        Assert.Contains("camera Bike camera at (20, 12.4)", shows[1]);
        Assert.DoesNotContain("next-bike", shows[1]);
        Assert.Contains("camera Bike camera at (20, 2.4)", shows[2]);
        Assert.Contains("next-bike: >", shows[3]);
        Assert.Contains("previous-bike: <", shows[3]);
    }

    [Fact]
    public void BuyingABikeNeedsTheMoneyAndSavesTheBike()
    {
        // The third bike costs 25,000, more than the starting 10000, so buy opens the cash shop
        // instead; the second bike is then bought and confirmed.
        string output = run.Play("wait 0.5; click next-bike; click next-bike; wait 0.5; show; click buy; wait 0.5; show; click previous-bike; wait 0.5; click buy; click buy-confirm; wait 2; show");
        string[] shows = ExampleRun.Shows(output);
        Assert.Contains("Buy bike/Price: $25,000", shows[0]);
        Assert.Contains("state SHOP, money 10000", shows[1]);
        Assert.Contains("Canvas/Shop/Pack 0/Price: $0.99", shows[1]);
        Assert.Contains("Analytics event BikePurchasePerformed: bike_name=racer, levels_unlocked=1", output);
        // 10000 minus the second bike's price leaves 2000, and that bike's garage page shows
        // upgrades in place of the buy panel.
        Assert.Contains("money 2000", shows[2]);
        Assert.Contains("Upgrades/Rows/engine/Cost: $110", shows[2]);
        Assert.DoesNotContain("Buy bike", shows[2]);

        string again = ExampleRun.Shows(run.Play("wait 0.5; click next-bike; wait 0.5; show"))[0];
        Assert.Contains("money 2000", again);
        Assert.Contains("Upgrades/Rows/engine/Cost: $110", again);
    }

    [Fact]
    public void UpgradingRaisesSavesAndSendsFullyUpgradedOnce()
    {
        // The first engine click leaves money at 10000; the second spends 10 and raises the engine
        // to level 1, with the next level costing 20.
        string output = run.Play("wait 0.5; click engine; show; click engine; wait 1; show");
        string[] shows = ExampleRun.Shows(output);
        Assert.Contains("money 10000", shows[0]);
        Assert.Contains("money 9990", shows[1]);
        Assert.Contains("Rows/engine/Level: 1/10", shows[1]);
        Assert.Contains("Rows/engine/Cost: $20", shows[1]);

        // On top of the level 1 engine saved above, ten rounds of paired clicks on all four parts
        // bring every part to 10/10, with engine clicks to spare.
        string taps = string.Concat(System.Linq.Enumerable.Repeat("click engine; click engine; click brakes; click brakes; click armour; click armour; click handling; click handling; ", 10));
        output = run.Play("wait 0.5; " + taps + "wait 1; show; click engine; click engine; wait 1; show; click next-bike; wait 0.5; show");
        shows = ExampleRun.Shows(output);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "Analytics event BikeUpgradedFully: bike_name=starter"));
        Assert.Contains("Rows/engine/Level: 10/10\nCanvas/Pages/Viewport/Content/Garage/Upgrades/Rows/engine/Cost: maxed", shows[0]);
        Assert.Contains("Rows/handling/Level: 10/10", shows[0]);
        // The third comma-separated field of the state line is the money; two more engine clicks
        // after maxing must leave it unchanged.
        string money = shows[0].Split(',')[2];
        Assert.Contains(money, shows[1]);
        Assert.DoesNotContain("Upgrades/Rows", shows[2]);
    }

    [Fact]
    public void LevelListBuysTheNextLevelUntilNoneIsLeft()
    {
        string output = run.Play("wait 0.5; show; click next-level; show; click next-level; wait 1; show; click next-level; click next-level; wait 1; show; click next-level; click next-level; wait 1; show");
        string[] shows = ExampleRun.Shows(output);
        Assert.Contains("Level item/Level: 1\nCanvas/Pages/Viewport/Content/Levels/Level list/Level item/Score: Incomplete", shows[0]);
        Assert.Contains("money 10000, levels unlocked 1", shows[1]);
        Assert.Contains("money 5000, levels unlocked 2", shows[2]);
        Assert.Contains("Next level/Unlock: unlock next level\nCanvas/Pages/Viewport/Content/Levels/Level list/Level item/Level: 2", shows[2]);
        Assert.Contains("Analytics event UnlockNextLevelPurchasePerformed: level_unlocked=2", output);
        // With all three levels unlocked, the slot shows coming soon and further clicks change
        // nothing.
        Assert.Contains("money 0, levels unlocked 3", shows[3]);
        Assert.Contains("Next level/Coming soon: coming soon", shows[3]);
        Assert.Contains("money 0, levels unlocked 3", shows[4]);

        ExampleRun poor = new ExampleRun();
        // Buying the second bike leaves 2000, which is under the 5000 a level costs, so the unlock
        // is refused.
        string denied = ExampleRun.Shows(poor.Play("wait 0.5; click next-bike; click buy; click buy-confirm; wait 2; click next-level; click next-level; wait 1; show"))[0];
        Assert.Contains("money 2000, levels unlocked 1", denied);
    }

    [Fact]
    public void CashShopShowsPricesAndTheStoreAnswersUnpaid()
    {
        // Clicking cash3 asks the store for the 750k pack, which the store declines, and restore
        // is not supported here, so money stays at 10000.
        string output = run.Play("wait 0.5; click shop; show; click cash3; wait 0.5; click restore; show; click close-shop; show");
        string[] shows = ExampleRun.Shows(output);
        Assert.Contains("state SHOP", shows[0]);
        Assert.Contains("Canvas/Shop/Pack 3/Price: $7.99", shows[0]);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'cash_750k', PurchaseFailureReason: PaymentDeclined", output);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", output);
        Assert.Contains("money 10000", shows[1]);
        Assert.Contains("Canvas/Shop/Message: any purchase removes all ads", shows[1]);
        Assert.Contains("state GAME_OPENED", shows[2]);
        Assert.DoesNotContain("Canvas/Shop", shows[2]);
    }

    [Fact]
    public void FacebookLoginLogsTheUserAndPermissions()
    {
        string output = run.Play("wait 0.5; click facebook");
        Assert.Contains(System.Environment.UserName + "\npublic_profile\nemail\nuser_friends", output);
    }

    [Fact]
    public void ResetPutsMoneyAndLevelsBack()
    {
        // The reset button restores 10000 and one unlocked level in the running game.
        string[] shows = ExampleRun.Shows(run.Play("wait 0.5; click next-level; click next-level; wait 1; show; click reset; show"));
        Assert.Contains("money 5000, levels unlocked 2", shows[0]);
        Assert.Contains("money 10000, levels unlocked 1", shows[1]);

        run.Play("wait 0.5; click next-level; click next-level; wait 1");
        // The --reset argument does the same to the saved progress before the first show.
        Assert.Contains("money 10000, levels unlocked 1", ExampleRun.Shows(run.Play("show", "--reset"))[0]);
    }
}
