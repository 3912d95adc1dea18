/*
 * Checks game rules directly in the test process. Bike upgrade costs, high-score and money totals,
 * level unlocking, triangulation and movement direction call the game's types straight away. The
 * flip rule is played through ExampleRun, and the store purchase drives the scene host in this
 * process. Before each test the constructor points the save file at a fresh temporary path and
 * initialises SecurePlayerPrefs. Tests that set GameManager's statics rely on xUnit running one
 * class's tests one after another.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, run in this process: one class, so its tests that touch the
/// game's statics run one at a time.
/// </summary>
public class GameRuleTests
{
    public GameRuleTests()
    {
        // xUnit builds a new instance for each test, so every test gets its own save path; the
        // variable is set before Init runs, and it is the same one ExampleRun hands its child
        // process.
        Environment.SetEnvironmentVariable("SECURE_PLAYER_PREFS_FILE", Path.Combine(Path.GetTempPath(), "rules-save-" + Guid.NewGuid() + ".txt"));
        SecurePlayerPrefs.Init();
    }

    [Fact]
    public void UpgradeCostsGrowWithTheLevelAndStopPastTen()
    {
        // Only upgradesTotalCost is set, so all four parts start at their default level, and each
        // part gets its own cost from that one total.
        GameManager.BikeData data = new GameManager.BikeData { upgradesTotalCost = 11000 };
        Assert.Equal(55, data.GetEngineUpgradeCost());
        Assert.Equal(30, data.GetBrakesUpgradeCost());
        Assert.Equal(70, data.GetArmourUpgradeCost());
        Assert.Equal(45, data.GetHandlingUpgradeCost());
        // Level 9 is the last level that still has a price; at 10 the getter returns -1 instead of
        // a cost.
        data.engineUpgradeLevel = 9;
        Assert.Equal(560, data.GetEngineUpgradeCost());
        data.engineUpgradeLevel = 10;
        Assert.Equal(-1, data.GetEngineUpgradeCost());
    }

    [Fact]
    public void HighScoreChangesOnlyWhenBeatenWhileEveryRunCounts()
    {
        GameManager.LevelData level = new GameManager.LevelData { score = 100 };
        // An equal score does not count as beaten, so only 150 replaces the stored 100, while
        // totalMoney still takes every run: 100 + 150 + 50 = 300.
        Assert.False(level.UpdateHighScore(100));
        Assert.True(level.UpdateHighScore(150));
        Assert.False(level.UpdateHighScore(50));
        Assert.Equal(150, level.score);
        Assert.Equal(300, level.totalMoney);
    }

    [Fact]
    public void LevelsUnlockOnlyFromTheHighestLevelAndNeverPastTheLast()
    {
        // Three play scenes cap unlocking at 3; with selectedLevelIndex at -1 the unlock goes
        // ahead, from 1 to 2.
        GameManager.PLAY_SCENES_CREATED = 3;
        GameManager.levelsUnlocked = 1;
        GameManager.selectedLevelIndex = -1;
        GameManager.UnlockNextLevel();
        Assert.Equal(2, GameManager.levelsUnlocked);
        // Index 1 is below the 2 unlocked levels, so nothing changes; index 2 matches the highest
        // unlocked level and moves it to 3.
        GameManager.selectedLevelIndex = 1;
        GameManager.UnlockNextLevel();
        Assert.Equal(2, GameManager.levelsUnlocked);
        GameManager.selectedLevelIndex = 2;
        GameManager.UnlockNextLevel();
        Assert.Equal(3, GameManager.levelsUnlocked);

        // The victory path keeps the same rule: winning level 1 with 2 unlocked leaves 2, winning
        // level 2 unlocks 3, and winning level 3 of 3 scenes stays at 3 instead of passing the
        // last scene.
        GameManager.levelsUnlocked = 2;
        GameManager.selectedLevelIndex = 1;
        GameManager.UnlockNextLevelAtVictory();
        Assert.Equal(2, GameManager.levelsUnlocked);
        GameManager.selectedLevelIndex = 2;
        GameManager.UnlockNextLevelAtVictory();
        Assert.Equal(3, GameManager.levelsUnlocked);
        GameManager.selectedLevelIndex = 3;
        GameManager.UnlockNextLevelAtVictory();
        Assert.Equal(3, GameManager.levelsUnlocked);
    }

    [Fact]
    public void TriangulatorCoversBothWindingsAndRefusesTooFewPoints()
    {
        // A 2 by 1 rectangle, tried in its given order and reversed, must split into two triangles
        // (six indices) whose areas add up to 2.
        Vector2[] square = { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(0, 1) };
        foreach (Vector2[] outline in new[] { square, square.Reverse().ToArray() })
        {
            int[] triangles = new Triangulator(outline).Triangulate();
            Assert.Equal(6, triangles.Length);
            float area = 0;
            for (int i = 0; i < 6; i += 3)
            {
                Vector2 a = outline[triangles[i]], b = outline[triangles[i + 1]], c = outline[triangles[i + 2]];
                // Half the absolute cross product is each triangle's area, so the check holds
                // whatever winding the triangulator outputs.
                area += Math.Abs((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2;
            }
            Assert.Equal(2, area, 3);
        }
        // Two points make no polygon, and the result is an empty index array.
        Assert.Empty(new Triangulator(new[] { new Vector2(0, 0), new Vector2(1, 0) }).Triangulate());
    }

    [Fact]
    public void MovementDirectionFollowsInputThenMotion()
    {
        // With both inputs held, forward input wins over backward motion: a velocity of -3 still
        // gives 1.
        BikeController.MovementDirection direction = new BikeController.MovementDirection { isMovingForward = true, isMovingBackward = true };
        direction.UpdateMovementDirection(-3);
        Assert.Equal(1, direction.movementDirection);
        // Backward input alone overrides forward motion; with no input the sign of the velocity
        // decides, and zero velocity gives 0.
        direction.isMovingForward = false;
        direction.UpdateMovementDirection(3);
        Assert.Equal(-1, direction.movementDirection);
        direction.isMovingBackward = false;
        direction.UpdateMovementDirection(-0.5f);
        Assert.Equal(-1, direction.movementDirection);
        direction.UpdateMovementDirection(0);
        Assert.Equal(0, direction.movementDirection);
    }

    [Fact]
    public void FlipsCountOnlyThroughEveryStageInOrder()
    {
        // Compared with BackFlip and FrontFlip in LevelJobTests, the back-flip poses here step
        // back to 80 between 200 and 280, and the front-flip poses skip -200, so neither rotation
        // passes every stage in order.
        string[] shows = ExampleRun.Shows(new ExampleRun().Play("wait 0.5; click level 1; wait 1; click go; wait 3.5; pose 10 0 0 0; wait 0.2; " +
            "pose 40 3 100 5; wait 0.1; pose 40 3 200 5; wait 0.1; pose 40 3 80 5; wait 0.1; pose 40 3 280 5; wait 0.1; pose 40 3 320 5; wait 0.1; " +
            "pose 40 3 0 5; wait 0.1; pose 40 3 -100 5; wait 0.1; pose 40 3 -280 5; wait 0.1; pose 40 3 0 5; wait 0.1; pose 10 0 0 0; wait 3; show"));
        // Airing and the landing alone: no flip's 500.
        Assert.Contains("Canvas/Score/Money: $605", shows[0]);
    }

    [Fact]
    public void StorePurchaseFailsBeforeTheStoreIsReadyAndPaysWhenPaid()
    {
        // Console output is captured so the store and analytics log lines can be checked; finally
        // restores the real writer even when an assertion fails.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            // A Purchaser created before any scene loads must refuse to buy, and it logs that the
            // store is not initialized.
            new GameObject("early shop").AddComponent<Purchaser>().BuyConsumableCash(0);
            Scenes.Register();
            // Half a second of host time after loading MainScene comes before the completed
            // purchase, and another half second after it comes before the balance and the no-ads
            // flag are read.
            Host.LoadFirst("MainScene");
            Host.Run(0.5f);
            int money = GameManager.money;
            // Completing cash pack 1 adds 125000 to the money and sets dontShowAds; by then
            // exactly one Purchaser must exist, showing the success message.
            Assert.Equal(PurchaseProcessingResult.Complete, UnityPurchasing.TestOnlyCompletePurchase(Purchaser.consumableCash1));
            Host.Run(0.5f);
            Assert.Equal(money + 125000, GameManager.money);
            Assert.True(GameManager.dontShowAds);
            Assert.Equal("purchase successful!", GameObject.FindObjectsOfType(typeof(Purchaser)).Cast<Purchaser>().Single().purchaseMessage.text);
        }
        finally
        {
            Console.SetOut(console);
        }
        // These checks run after the console is restored, against the text captured inside the try
        // block.
        Assert.Contains("BuyProductID FAIL. Not initialized.", log.ToString());
        Assert.Contains("Analytics transaction cash_125k: 1.99 USD", log.ToString());
        Assert.Contains("Analytics event InAppPurchasePerformed: levels_unlocked=1", log.ToString());
    }
}
