/*
 * Plays level runs through ExampleRun with one command script per test, and checks the text each
 * `show` prints: scene and state, money, unlocked levels and panel contents. The constants are
 * script fragments that tests join together. PlayLevel1 enters level 1 and waits until play is
 * under way. MeetLevel1Goals satisfies the level's three goals, BuyLevels2And3 spends the starting
 * 10000 on two unlocks, and BackFlip and FrontFlip each step through one full rotation. A test
 * reuses its run field when its steps share one save file, and makes a new ExampleRun when it
 * needs a fresh one.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One test per job of a level, each played through the example program.</summary>
public class LevelJobTests
{
    /// <summary>
    /// The 3.5s wait covers the countdown, so, as the first test shows, the run is in PLAY with the
    /// timer at 59.5 when this fragment ends.
    /// </summary>
    private const string PlayLevel1 = "wait 0.5; click level 1; wait 1; click go; wait 3.5; ";
    /// <summary>
    /// Earns the money, holds the wheelie and makes the perfect landing that level 1's objectives
    /// ask for (100, 1.0s and x1).
    /// </summary>
    private const string MeetLevel1Goals = "pose 10 0 30 5; wait 1.5; pose 20 2 0 5; wait 0.3; pose 30 0 0 0; wait 1; ";
    /// <summary>
    /// Unlocking a level takes two clicks of next-level, the second one paying 5000, so four clicks
    /// buy levels 2 and 3 and leave money at 0.
    /// </summary>
    private const string BuyLevels2And3 = "wait 0.5; click next-level; click next-level; click next-level; click next-level; wait 1; ";
    /// <summary>
    /// The third pose number steps through 100, 200, 280, 320 for a back flip and 0, -100, -200,
    /// -280, 0 for a front flip.
    /// </summary>
    private const string BackFlip = "pose 40 3 100 5; wait 0.1; pose 40 3 200 5; wait 0.1; pose 40 3 280 5; wait 0.1; pose 40 3 320 5; ";
    private const string FrontFlip = "pose 40 3 0 5; wait 0.1; pose 40 3 -100 5; wait 0.1; pose 40 3 -200 5; wait 0.1; pose 40 3 -280 5; wait 0.1; pose 40 3 0 5; ";
    private readonly ExampleRun run = new ExampleRun();

    [Fact]
    public void StartingALevelShowsObjectivesCountsDownAndSpawnsTheUpgradedBike()
    {
        // Engine is clicked twice because one click alone does not buy the upgrade; the level is
        // picked after browsing to another bike.
        string output = run.Play("wait 0.5; click engine; click engine; click next-bike; click next-bike; wait 0.5; click level 1; wait 1; show; click go; wait 0.5; show; wait 1; show; wait 1; show; wait 1; show; hold gas; show");
        string[] shows = ExampleRun.Shows(output);
        Assert.DoesNotContain("Error", output);
        Assert.Contains("scene 1, state PLAY_COUNT_DOWN", shows[0]);
        Assert.Contains("Canvas/Objectives/List/time limit/Amount: 60.0s", shows[0]);
        Assert.Contains("Canvas/Objectives/List/earn/Amount: 100", shows[0]);
        Assert.Contains("Canvas/Objectives/List/wheelie/Amount: 1.0s", shows[0]);
        Assert.Contains("Canvas/Objectives/Title: LEVEL 1", shows[0]);
        Assert.DoesNotContain("back flips", shows[0]);
        Assert.Contains("Canvas/Countdown/Text: Ready", shows[1]);
        Assert.DoesNotContain("Objectives", shows[1]);
        Assert.Contains("Canvas/Countdown/Text: set", shows[2]);
        Assert.Contains("Canvas/Countdown/Text: GO!", shows[3]);
        Assert.Contains("state PLAY,", shows[4]);
        Assert.DoesNotContain("Countdown", shows[4]);
        Assert.Contains("Canvas/Goal widgets/Money goal/Amount: 100\nCanvas/Goal widgets/Wheelie goal/Amount: 1.0S\nCanvas/Goal widgets/Perfect landing goal/Amount: x1", shows[4]);
        Assert.Contains("Canvas/Timer/Time: 59.5", shows[4]);
        // Against the speed of -800 and torque of 100 that an unupgraded run shows in the riding
        // test, -900 and 110 carry the one engine upgrade bought first.
        Assert.Contains("rear motor on speed -900 torque 110, front motor off", shows[5]);
    }

    [Fact]
    public void RidingSetsTheMotorsFromControlsAndKeysOnlyDuringPlay()
    {
        // The first key press comes during the countdown and the last gas hold comes after a
        // crash; both leave the idle state of speed 0, torque 25 and the front motor on.
        string[] shows = ExampleRun.Shows(run.Play("wait 0.5; click level 1; wait 1; click go; wait 1; key UpArrow down; show; wait 2.5; hold gas; show; key DownArrow down; show; release gas; show; key DownArrow up; show; key LeftArrow down; wait 0.5; key LeftArrow up; show; crash; wait 0.1; hold gas; show"));
        Assert.Contains("rear motor on speed 0 torque 25, front motor on", shows[0]);
        Assert.Contains("rear motor on speed -800 torque 100, front motor off", shows[1]);
        // Pressing DownArrow while gas is held turns the speed to 800, releasing gas keeps it
        // there, and letting go of DownArrow drops to speed 0 with torque 1.
        Assert.Contains("rear motor on speed 800 torque 100, front motor off", shows[2]);
        Assert.Contains("rear motor on speed 800 torque 100, front motor off", shows[3]);
        Assert.Contains("rear motor on speed 0 torque 1, front motor off", shows[4]);
        Assert.Contains("spin 10.4,", shows[5]);
        Assert.Contains("rear motor on speed 0 torque 25, front motor on", shows[6]);
    }

    [Fact]
    public void EachTrickPaysAndPopsUpInTurn()
    {
        // A pose with 30 gives the Wheelie and one with -30 the Stoppie; each show comes while
        // that trick's popup is still up, and the closing 3s wait lets the last popup clear before
        // the total is read.
        string[] shows = ExampleRun.Shows(run.Play(PlayLevel1 +
            "pose 10 0 30 5; wait 0.4; show; pose 10 0 0 0; wait 2; " +
            "pose 20 2 0 5; wait 0.3; show; pose 30 0 0 0; wait 0.8; show; wait 2; " +
            BackFlip + "wait 0.5; show; " +
            FrontFlip + "wait 1.1; show; " +
            "wait 2; pose 60 0 -30 5; wait 0.4; show; pose 60 0 0 0; wait 3; show"));
        Assert.Contains("Canvas/Trick/Name: Wheelie!", shows[0]);
        Assert.Contains("Canvas/Trick/Name: Airing!", shows[1]);
        Assert.Contains("Canvas/Trick/Name: Perfect Landing!", shows[2]);
        Assert.Contains("Canvas/Trick/Name: Back Flip", shows[3]);
        Assert.Contains("Canvas/Trick/Name: Front Flip", shows[4]);
        Assert.Contains("Canvas/Trick/Name: Stoppie!", shows[5]);
        Assert.DoesNotContain("Canvas/Trick", shows[6]);
        Assert.Contains("Canvas/Score/Money: $3,386", shows[6]);
    }

    [Fact]
    public void GoalWidgetsCountDownAndTurnDone()
    {
        string toMenu = "click pause; wait 0.5; click pause-exit; wait 1.5; ";
        string[] shows = ExampleRun.Shows(run.Play(BuyLevels2And3 +
            PlayLevel1 + "pose 10 0 30 5; wait 0.5; show; wait 1; pose 20 2 0 5; wait 0.3; pose 30 0 0 0; wait 1; show; " + toMenu +
            "click level 2; wait 1; click go; wait 3.5; show; " + BackFlip + "wait 0.5; " +
            FrontFlip + "wait 0.5; show; " + toMenu +
            "click level 3; wait 1; click go; wait 3.5; pose 60 0 -30 5; wait 0.6; show; wait 1; show"));
        // Half a second into a wheelie the goal has already counted down to 0.7S, and the money
        // goal shows what is still to earn.
        Assert.Contains("Money goal/Amount: 19\n", shows[0]);
        Assert.Contains("Wheelie goal/Amount: 0.7S", shows[0]);
        // A met goal marks its widget completed and replaces the amount with EARNED for money and
        // DONE for the rest.
        Assert.Contains("Canvas/Goal widgets/Money goal [completed]\nCanvas/Goal widgets/Money goal/Amount: EARNED", shows[1]);
        Assert.Contains("Canvas/Goal widgets/Wheelie goal [completed]\nCanvas/Goal widgets/Wheelie goal/Amount: DONE", shows[1]);
        Assert.Contains("Canvas/Goal widgets/Perfect landing goal [completed]\nCanvas/Goal widgets/Perfect landing goal/Amount: DONE", shows[1]);
        Assert.Contains("Front flip goal/Amount: x1\nCanvas/Goal widgets/Back flip goal/Amount: x1", shows[2]);
        Assert.Contains("Front flip goal/Amount: DONE\nCanvas/Goal widgets/Back flip goal [completed]\nCanvas/Goal widgets/Back flip goal/Amount: DONE", shows[3]);
        Assert.Contains("Stoppie goal/Amount: 0.6S", shows[4]);
        Assert.Contains("Stoppie goal/Amount: DONE", shows[5]);

        // A run that ends mid-wheelie or mid-stoppie stops that goal's countdown.
        string[] ended = ExampleRun.Shows(new ExampleRun().Play(BuyLevels2And3 + PlayLevel1 + "pose 10 0 30 5; wait 0.5; crash; wait 2; show; click over-exit; wait 2; " +
            "click level 3; wait 1; click go; wait 3.5; pose 60 0 -30 5; wait 0.5; crash; wait 2; show"));
        Assert.Contains("Wheelie goal/Amount: 0.7S", ended[0]);
        Assert.Contains("Stoppie goal/Amount: 0.7S", ended[1]);
    }

    [Fact]
    public void FinishingWithGoalsMetWinsSavesAndUnlocks()
    {
        string output = run.Play(PlayLevel1 + MeetLevel1Goals + "finish; wait 2; show; click win-exit; wait 2; show; " + PlayLevel1 + "finish; wait 1; show");
        string[] shows = ExampleRun.Shows(output);
        // The run pays 690, taking money from 10000 to 10690, and winning level 1 unlocks level 2.
        Assert.Contains("state GAME_WON, money 10690, levels unlocked 2", shows[0]);
        Assert.Contains("Canvas/Victory/Money: $690", shows[0]);
        // This exact analytics line, with its time, points and attempt number, must appear once in
        // the whole output.
        Assert.Single(Regex.Matches(output, "Analytics event LevelComplete: level_id=1, time_elapsed=4, points_earned=690, attempt_number=1"));
        Assert.Contains("Level item/Level: 1\nCanvas/Pages/Viewport/Content/Levels/Level list/Level item/Score: +$690\nCanvas/Pages/Viewport/Content/Levels/Level list/Level item/Plays/Count: 1", shows[1]);
        Assert.Contains("state GAME_WON", shows[2]);
        Assert.Contains("Goal widgets/Completed: level completed", shows[2]);

        ExampleRun unmet = new ExampleRun();
        string lost = ExampleRun.Shows(unmet.Play(PlayLevel1 + "finish; wait 1; show"))[0];
        Assert.Contains("state GAME_OVER", lost);
        Assert.Contains("Canvas/Game over/Best score: level not completed", lost);
    }

    [Fact]
    public void CrashOrBrokenJointEndsTheRun()
    {
        Assert.Contains("state GAME_OVER", ExampleRun.Shows(run.Play(PlayLevel1 + "crash; wait 1; show"))[0]);
        Assert.Contains("state GAME_OVER", ExampleRun.Shows(new ExampleRun().Play(PlayLevel1 + "break; wait 1; show"))[0]);
    }

    [Fact]
    public void RunningOutOfTimeIsGameOver()
    {
        // PlayLevel1 ends half a second into play, so 59 more seconds leave the clock running, and
        // 1.5s more passes the 60s limit.
        string[] shows = ExampleRun.Shows(run.Play(PlayLevel1 + "wait 59; show; wait 1.5; show"));
        Assert.Contains("state PLAY,", shows[0]);
        Assert.Contains("state GAME_OVER", shows[1]);
        Assert.Contains("Canvas/Game over/over-restart: restart", shows[1]);
    }

    [Fact]
    public void GameOverPanelCountsSavesAndUnlocksAfterEnoughPlays()
    {
        string crash = "pose 20 2 0 5; wait 0.5; pose 30 0 0 0; crash; wait 2; show; ";
        string[] shows = ExampleRun.Shows(run.Play(PlayLevel1 + crash + "click over-restart; wait 1; " + crash + "click over-restart; wait 1; " + crash + "click over-exit; wait 2; show"));
        Assert.Contains("state GAME_OVER, money 10425", shows[0]);
        // The game-over panel counts the plays still needed before the next level unlocks for
        // free: 2 left, then 1, then unlocked on the third.
        Assert.Contains("Canvas/Game over/Money: $425\nCanvas/Game over/Best score: level not completed\nCanvas/Game over/Next level hint/Plays left: 2", shows[0]);
        Assert.Contains("Next level hint/Plays left: 1", shows[1]);
        Assert.Contains("levels unlocked 2", shows[2]);
        Assert.Contains("Canvas/Game over/Next level hint [next level unlocked]", shows[2]);
        // Three attempts at 425 each take money from 10000 to 11275, and the level list records 3
        // plays with the level still Incomplete.
        Assert.Contains("money 11275, levels unlocked 2", shows[3]);
        Assert.Contains("Level item/Score: Incomplete\nCanvas/Pages/Viewport/Content/Levels/Level list/Level item/Plays/Count: 3", shows[3]);
    }

    [Fact]
    public void RewardedVideoDoublesTheRunsCash()
    {
        string output = run.Play(PlayLevel1 + "pose 20 2 0 5; wait 0.5; pose 30 0 0 0; crash; wait 2; click over-double; wait 2; show; click over-exit; wait 0.5; " + PlayLevel1 + MeetLevel1Goals + "finish; wait 2; click win-double; wait 2; show");
        string[] shows = ExampleRun.Shows(output);
        Assert.Contains("Rewarded Video opened", output);
        // The lost run's 425 doubles to 850, giving 10850, and the double button is gone once it
        // has been used.
        Assert.Contains("money 10850", shows[0]);
        Assert.Contains("Canvas/Game over/Money: $850", shows[0]);
        Assert.DoesNotContain("over-double", shows[0]);
        // The win's 690 doubles to 1,380, and 10850 + 1380 = 12230.
        Assert.Contains("money 12230", shows[1]);
        Assert.Contains("Canvas/Victory/Money: $1,380", shows[1]);
    }

    [Fact]
    public void PauseResumeRestartAndExit()
    {
        string output = run.Play(PlayLevel1 + "click pause; wait 2; show; click resume; wait 1; show; click pause; wait 0.5; click pause-restart; wait 0.5; show; click pause; wait 0.5; click pause-exit; wait 2; show");
        string[] shows = ExampleRun.Shows(output);
        Assert.Contains("state PAUSE", shows[0]);
        // The timer holds at 59.5 during 2s of pause; one second of play after resume brings it to
        // 58.5.
        Assert.Contains("Canvas/Timer/Time: 59.5", shows[0]);
        Assert.Contains("Canvas/Pause menu/resume: resume", shows[0]);
        Assert.Contains("state PLAY,", shows[1]);
        Assert.Contains("Canvas/Timer/Time: 58.5", shows[1]);
        // A restart drops straight into PLAY on the same scene, with no objectives panel and no
        // countdown.
        Assert.Contains("scene 1, state PLAY,", shows[2]);
        Assert.DoesNotContain("Objectives", shows[2]);
        Assert.DoesNotContain("Countdown", shows[2]);
        Assert.Contains("scene MainScene", shows[3]);
        // Across the restart and the exit, exactly one interstitial ad opens.
        Assert.Single(Regex.Matches(output, "Interstitial opened"));
    }

    [Fact]
    public void NextLevelFollowsVictoryOnlyWhereOneExists()
    {
        string[] shows = ExampleRun.Shows(run.Play(PlayLevel1 + MeetLevel1Goals + "finish; wait 2; show; click win-next; wait 1; show"));
        Assert.Contains("Canvas/Victory/win-next: next level", shows[0]);
        Assert.Contains("scene 2, state PLAY_COUNT_DOWN", shows[1]);
        Assert.Contains("Canvas/Objectives/Title: LEVEL 2", shows[1]);

        // Level 3 is reached by buying levels on a fresh save; a 2s stoppie meets its goal, and
        // the victory panel then has no next-level button.
        string last = ExampleRun.Shows(new ExampleRun().Play(BuyLevels2And3 + "click level 3; wait 1; click go; wait 3.5; pose 60 0 -30 5; wait 2; finish; wait 2; show"))[0];
        Assert.Contains("scene 3, state GAME_WON", last);
        Assert.DoesNotContain("win-next", last);
    }
}
