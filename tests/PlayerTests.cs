/*
 * Drives Player through whole frames of the example scene and checks the results through the
 * player's animator flags, the visible sprites, the Open flags of kitchen objects and the sound
 * count. xUnit creates a new PlayerTests for each test, so the field initializer rebuilds the
 * scene, and Host.Reset clears the shared static clock, input and quit state first. Walks are
 * counted in frames from the speed, and waits at 60 frames a second, e.g. 90 frames for 1.5 s.
 */
using UnityEngine;
using Xunit;

// Each test builds the example's scene and runs it a frame at a time (1/60 s), as the example does.
public class PlayerTests
{
    private Player player = Program.BuildScene();

    private Animator animator => player.GetComponent<Animator>();
    private bool On(string flag) => animator.GetBool(flag);
    private int sound => player.GetComponent<AudioSource>().play_count;

    /// <summary>
    /// The same keys are held on every frame, so GetKeyDown reports them only on the first frame,
    /// and only if they were not held the frame before.
    /// </summary>
    private static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(keys);
        }
    }

    private static bool Shown(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<SpriteRenderer>().enabled;
    private static bool Open(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<Animator>().GetBool("Open");

    // Starts a run and walks x units: 1 unit takes 12 frames at speed 5.
    private void RunTo(float x)
    {
        // The Space frame starts the run, and the walking frames are Abs(x * 12) truncated:
        // RunTo(-5) holds A for 60 frames, and RunTo(0) only starts the run.
        Frames(1, KeyCode.Space);
        Frames((int)System.Math.Abs(x * 12), x < 0 ? KeyCode.A : KeyCode.D);
    }

    [Fact]
    public void EscapeQuits()
    {
        Frames(1, KeyCode.Escape);
        Assert.True(Application.quit_called);
    }

    [Fact]
    public void CutsceneIsShownThenHiddenAfter136Seconds()
    {
        Frames(1);
        Assert.True(Shown("Cutscene"));
        // Counting the first frame, the cutscene is still shown after 8160 frames, which is 136 s,
        // and gone after one more.
        Frames(136 * 60 - 1);
        Assert.True(Shown("Cutscene"));
        Frames(1);
        Assert.False(Shown("Cutscene"));
    }

    [Fact]
    public void SpaceOnTheStartScreenStartsARun()
    {
        NPCSpawn spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<NPCSpawn>();
        // A nonzero value first, so that the check for 0 shows the run start reset it.
        spawner.stage_change = 3;
        Frames(1, KeyCode.Space);
        Assert.False(Shown("Start") || Shown("Title") || Shown("Cutscene"));
        Assert.True(spawner.enabled);
        Assert.Equal(0, spawner.stage_change);
        Assert.True(Shown("Present") && Shown("Present1") && Shown("Present2"));
        Assert.True(GameObject.FindGameObjectWithTag("Present2").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void ANewRunShowsNoCutsceneAndPutsThePlayerBack()
    {
        // Placed at -2 before any frame runs. It walks 36 frames to x 1 and cries, and after a
        // return to the start screen a new run must put it back at -2, no longer crying, with no
        // cutscene.
        player.transform.position = new Vector3(-2, 0, 0);
        RunTo(3);
        player.StartCrying();
        player.start_screen = true;
        Frames(1);
        Assert.False(Shown("Cutscene"));
        Frames(1, KeyCode.Space);
        Assert.Equal(-2, player.transform.position.x);
        Assert.False(On("Crying"));
    }

    [Fact]
    public void WalkLeftAndRightOnlyOnceARunHasStarted()
    {
        // Before a run, one unit's worth of D frames leaves x at 0.
        Frames(12, KeyCode.D);
        Assert.Equal(0, player.transform.position.x);
        RunTo(1);
        // Steps of 1/12 in float add up only approximately, so x is compared to 3 decimals.
        Assert.Equal(1, player.transform.position.x, 3);
        Assert.Equal(1, animator.GetInteger("Movement"));
        Frames(24, KeyCode.A);
        Assert.Equal(-1, player.transform.position.x, 3);
        Assert.Equal(2, animator.GetInteger("Movement"));
        Frames(1);
        Assert.Equal(0, animator.GetInteger("Movement"));
    }

    [Fact]
    public void LeftWinsAndXStaysWithin25()
    {
        RunTo(0);
        // With both arrows held the player goes left, one unit in 12 frames.
        Frames(12, KeyCode.LeftArrow, KeyCode.RightArrow);
        Assert.Equal(-1, player.transform.position.x, 3);
        // 400 frames would carry it about 33 units further, past -25, so it stops at exactly -25.
        // Then 700 frames right, about 58 units, stop at exactly 25.
        Frames(400, KeyCode.LeftArrow);
        Assert.Equal(-25, player.transform.position.x);
        Frames(700, KeyCode.RightArrow);
        Assert.Equal(new Vector3(25, 0, 0), player.transform.position);
    }

    [Fact]
    public void TakeABeerOnlyWithEmptyHands()
    {
        RunTo(5);
        // At x 5 the player overlaps the refrigerator. No sound after 89 frames; on the 90th the
        // sound plays and both PickUp and the door clear.
        Frames(1, KeyCode.Space);
        Assert.Equal(Player.BEER, player.holding_what);
        Assert.True(On("GotBeer") && On("PickUp") && Open("Refrigerator"));
        Frames(89);
        Assert.Equal(0, sound);
        Frames(1);
        Assert.False(On("PickUp") || Open("Refrigerator"));
        Assert.Equal(1, sound);
        // A second press while holding the beer must not open the refrigerator again.
        Frames(1, KeyCode.Space);
        Assert.False(Open("Refrigerator"));
    }

    [Fact]
    public void TakeCookiesFromTheOvenIn3Seconds()
    {
        RunTo(10);
        Frames(1, KeyCode.Space);
        Assert.Equal(Player.COOKIE, player.holding_what);
        Assert.True(On("GotCookie") && On("OvenTransition") && Open("Oven"));
        Frames(179);
        Assert.True(On("OvenTransition"));
        Frames(1);
        Assert.False(On("OvenTransition") || Open("Oven"));
        Assert.Equal(1, sound);
    }

    [Fact]
    public void WashADishAtTheSink()
    {
        RunTo(15);
        Frames(1, KeyCode.Space);
        Assert.Equal(Player.DISH_CLEAN, player.holding_what);
        Assert.True(On("Clean") && On("Washing") && Open("Sink"));
        Frames(90);
        Assert.False(On("Washing") || Open("Sink"));
        Assert.Equal(1, sound);
    }

    [Fact]
    public void ANotReadyOvenOrSinkGivesNothing()
    {
        GameObject.FindGameObjectWithTag("Oven").GetComponent<Object>().not_ready = true;
        GameObject.FindGameObjectWithTag("Sink").GetComponent<Object>().not_ready = true;
        // Space at the oven at 10, then 60 frames of D to the sink at 15 and Space again.
        RunTo(10);
        Frames(1, KeyCode.Space);
        Frames(60, KeyCode.D);
        Frames(1, KeyCode.Space);
        Assert.Equal(Player.EMPTY, player.holding_what);
        Assert.False(Open("Oven") || Open("Sink"));
    }

    [Fact]
    public void EachPickUpClearsTheFlagItSet()
    {
        // Oven, then sink, then refrigerator, with the hands emptied in between. 120 frames of A
        // walk 10 units back from the sink to x 5, and the beer taken there must leave the oven's
        // and sink's flags off.
        RunTo(10);
        Frames(1, KeyCode.Space);
        Frames(180);
        player.holding_what = Player.EMPTY;
        Frames(60, KeyCode.D);
        Frames(1, KeyCode.Space);
        Frames(90);
        player.holding_what = Player.EMPTY;
        Frames(120, KeyCode.A);
        Frames(1, KeyCode.Space);
        Assert.True(On("PickUp"));
        Assert.False(On("OvenTransition") || On("Washing"));
    }

    [Fact]
    public void TakeABandageFromTheMedKit()
    {
        RunTo(20);
        // Set first so that seeing it false afterwards shows the pickup cleared it.
        animator.SetBool("GotItem", true);
        Frames(1, KeyCode.Space);
        Assert.False(On("GotItem"));
        Assert.Equal(Player.BANDAGE, player.holding_what);
        Assert.True(On("Bandaid") && On("PickUp") && Open("MedKit"));
        Frames(90);
        Assert.False(Open("MedKit"));
        Assert.Equal(1, sound);
    }

    [Fact]
    public void ThrowAwayOnlyWhatIsInHand()
    {
        string[] flags = { "GotBeer", "GotCookie", "Burnt", "Clean", "Bandaid", "Dirty" };
        // At the trash, at x -5, with empty hands, Space sets GotItem but throws nothing away, so
        // the lid stays shut.
        RunTo(-5);
        Frames(1, KeyCode.Space);
        Assert.True(On("GotItem"));
        Assert.False(Open("Trash"));
        player.holding_what = Player.BURNT_COOKIES;
        foreach (string flag in flags)
        {
            animator.SetBool(flag, true);
        }
        // A frame with no keys releases Space, so the next frame counts as a new press.
        Frames(1);
        Frames(1, KeyCode.Space);
        Assert.Equal(Player.EMPTY, player.holding_what);
        Assert.DoesNotContain(flags, On);
        Assert.True(Open("Trash") && GameObject.FindGameObjectWithTag("Trash").GetComponent<Animator>().GetBool("Trash"));
        Frames(90);
        Assert.Equal(1, sound);
    }

    [Fact]
    public void CallsFromOtherScriptsSetTheirFlags()
    {
        // One frame runs Start first. Each flag is then set to the opposite of its expected value,
        // so it can only match if the call changed it.
        Frames(1);
        (System.Action call, string flag, bool value)[] calls =
        {
            (player.GotBeer, "GotBeer", false), (player.GotCookie, "GotCookie", true), (player.Burnt, "Burnt", true),
            (player.DontHaveCookie, "GotCookie", false), (player.HaveDirty, "Dirty", true), (player.DropDirty, "Dirty", false),
            (player.HaveClean, "Clean", true), (player.GiveDirty, "Clean", false), (player.GiveBandaid, "Bandaid", false),
            (player.StartCrying, "Crying", true),
        };
        foreach (var (call, flag, value) in calls)
        {
            animator.SetBool(flag, !value);
            call();
            Assert.Equal(value, On(flag));
        }
    }
}
