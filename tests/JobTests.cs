/*
 * Drives the game's scripts end to end through the example host. Each test starts from a reset
 * store, ready ads and normal time. Open loads a scene and runs one frame, so Awake and Start have
 * run. Do sends one step, then runs three seconds of frames, so Invoke calls and camera easing
 * finish before the asserts. Shown goes by GameObject.Find, so it means active in the hierarchy,
 * not merely existing. The facts cover the bus menu (browsing, buying, selecting, video ads,
 * unlocking) and Level1 (checkpoints, the finish line, the game-complete panel).
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// Each test opens a scene of the example host and sends its steps through it. The stand-in's state is
// static, so the tests stay in this one class, which xunit runs one test at a time.
public class JobTests
{
    /// <summary>
    /// Program.Load resets only objects and Invoke calls, so the store, the ad state and the time
    /// scale are reset here.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.ints.Clear();
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Time.timeScale = 1;
    }

    static void Open(string scene)
    {
        Program.Load(scene);
        Program.Run(1);
    }

    static void Do(string step)
    {
        Program.Step(step);
        // 180 frames at 1/60 s give three seconds of game time after the step.
        Program.Run(180);
    }

    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static string Text(string name)
    {
        // Fails with a null reference when the object is not shown or has no Text.
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static bool Played(string name)
    {
        return GameObject.Find(name).GetComponent<AudioSource>().isPlaying;
    }

    /// <summary>
    /// Sets the level counter before the scene opens, then reaches the finish with the root Bus and
    /// presses Next on the game-complete panel.
    /// </summary>
    static void FinishAndClickNext(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        Open("Level1");
        Do("FinishLine.OnTriggerEnter:Bus");
        Do("GameComplete.NextButtonClicked");
    }

    static bool LockShown()
    {
        // The lock counts as shown only when both the padlock and the Buy button are.
        return Shown("locked") && Shown("Buy");
    }

    [Fact]
    public void OpeningShowsCashAndFirstBusAndRestoresTimeScale()
    {
        PlayerPrefs.SetInt("UserCash", 300);
        // A zero time scale, as after a paused level, must be set back to 1 by the menu.
        Time.timeScale = 0;
        Open("MainMenu");
        // The opening text has a leading space, unlike the text after a purchase ("0") or a video
        // ("500"); the tests pin each exact form.
        Assert.Equal(" 300", Text("Cash"));
        Assert.True(Shown("Bus5"));
        Assert.False(Shown("Bus6"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BrowsingShowsEachSlotsBusEasesTheCameraAndHidesArrowsAtTheEnds()
    {
        // Marks the third slot's bus as owned, so the second right click must show no lock.
        PlayerPrefs.SetInt("Bus3Status", 1);
        Open("MainMenu");
        Assert.False(Shown("Left"));
        Do("BusSelection.RightButtonClicked");
        Assert.True(Played("buttonclick"));
        Assert.True(Shown("Bus6") && !Shown("Bus5"));
        Assert.True(LockShown());
        Assert.Equal("500XP", Text("BusPrice"));
        // -2062.2 + 20 = -2042.2 after one click; the tolerance of 0.01 absorbs float error.
        Assert.Equal(-2042.2f, GameObject.Find("Main Camera").transform.localPosition.x, 0.01f);
        Assert.True(Shown("Left") && Shown("Right"));
        Do("BusSelection.RightButtonClicked");
        Assert.False(LockShown());
        Do("BusSelection.RightButtonClicked");
        Assert.True(Shown("Bus8") && !Shown("Right"));
        Assert.Equal(-2002.2f, GameObject.Find("Main Camera").transform.localPosition.x, 0.01f);
        Do("BusSelection.LeftButtonClicked");
        Assert.True(Shown("Bus7") && !Shown("Bus8"));
    }

    [Fact]
    public void BuyingWithCashEqualToThePriceSavesTheBusAndLeavesZero()
    {
        // Cash exactly equal to the 500 price must still buy, leaving 0.
        PlayerPrefs.SetInt("UserCash", 500);
        Open("MainMenu");
        Do("BusSelection.RightButtonClicked");
        Do("BusSelection.BuyButtonClicked");
        Assert.True(Shown("BuyDialog") && !LockShown());
        Do("BusSelection.YesButtonClickedBuyDialog");
        Assert.False(Shown("BuyDialog"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bus2Status"));
        Assert.Equal(0, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal("0", Text("Cash"));
    }

    [Fact]
    public void TooLittleCashOrNoClosesTheDialogAndBringsBackTheLock()
    {
        // One short of the 500 price.
        PlayerPrefs.SetInt("UserCash", 499);
        Open("MainMenu");
        Do("BusSelection.RightButtonClicked");
        Do("BusSelection.BuyButtonClicked");
        Assert.True(Shown("NotEnoughCashDialog") && !Shown("BuyDialog"));
        Do("BusSelection.OkButtonNotEnoughCash");
        Assert.True(!Shown("NotEnoughCashDialog") && LockShown());
        // Cash is raised to the price without reopening, so No is pressed with enough cash, and
        // the bus must still stay unowned.
        PlayerPrefs.SetInt("UserCash", 500);
        Do("BusSelection.BuyButtonClicked");
        Do("BusSelection.NoButtonClickedBuyDialog");
        Assert.True(!Shown("BuyDialog") && LockShown());
        Assert.Equal(0, PlayerPrefs.GetInt("Bus2Status"));
    }

    [Fact]
    public void SelectingAnOwnedBusSavesItAndShowsLoadingForAMoment()
    {
        Open("MainMenu");
        Image loading = GameObject.Find("Loading").GetComponent<Image>();
        // Step and Run are used instead of Do so that Loading can be checked midway: it is on 45
        // frames (0.75 s) after the click and off by 51 frames (0.85 s).
        Program.Step("BusSelection.SelectButtonClicked");
        Assert.True(Played("buttonclick"));
        // The first slot's bus is saved as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedBus"));
        Assert.True(Shown("LevelSelection") && !Shown("BusSelection") && !Shown("Home"));
        Program.Run(45);
        Assert.True(loading.enabled);
        Program.Run(6);
        Assert.False(loading.enabled);
    }

    [Fact]
    public void SelectingALockedBusGoesToBuying()
    {
        Open("MainMenu");
        Do("BusSelection.RightButtonClicked");
        Do("BusSelection.SelectButtonClicked");
        // With no cash, a locked bus opens the not-enough-cash dialog and the selection panel
        // stays.
        Assert.True(Shown("NotEnoughCashDialog") && Shown("BusSelection"));
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedBus", 0));
    }

    [Fact]
    public void BackShowsOnlyTheHomePanel()
    {
        Open("MainMenu");
        Do("BusSelection.BackButtonClicked");
        Assert.True(Played("buttonclick"));
        Assert.True(Shown("Home") && !Shown("BusSelection") && !Shown("LevelSelection"));
    }

    [Fact]
    public void AWatchedVideoAdds500()
    {
        Open("MainMenu");
        Assert.True(Shown("Video"));
        Do("BusSelection.VideoButtonClicked");
        Assert.True(Played("buttonclick"));
        Assert.Equal(500, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal("500", Text("Cash"));
    }

    [Fact]
    public void ASkippedOrFailedVideoAddsNothingAndNoAdHidesTheButton()
    {
        Open("MainMenu");
        Do("Ad:Skipped");
        Do("BusSelection.VideoButtonClicked");
        Do("Ad:Failed");
        Do("BusSelection.VideoButtonClicked");
        Assert.Equal(0, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal(" 0", Text("Cash"));
        Do("Ad:NotReady");
        // Once no ad is ready, the Video button is hidden within the three seconds that Do runs.
        Assert.False(Shown("Video"));
    }

    [Fact]
    public void UnlockingEverythingOwnsAllBusesAndHidesTheLock()
    {
        Open("MainMenu");
        Do("BusSelection.RightButtonClicked");
        Do("BusSelection.UnLockEveryThing");
        // Three statuses of 1 each sum to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("Bus2Status") + PlayerPrefs.GetInt("Bus3Status") + PlayerPrefs.GetInt("Bus4Status"));
        Assert.False(Shown("locked") || Shown("Buy") || Shown("unlockall"));
    }

    [Fact]
    public void TheBusAtACheckpointPlaysItsSoundAndHidesIt()
    {
        Open("Level1");
        // BusBody, tagged Vehicle, is what a checkpoint reacts to.
        Do("Checkpoint1.OnTriggerEnter:BusBody");
        Assert.True(Played("checkPointSound"));
        Assert.True(!Shown("Checkpoint1") && Shown("Checkpoint2"));
    }

    [Fact]
    public void TheBusAtTheFinishStopsTheCameraAndShowsGameComplete2sLater()
    {
        Open("Level1");
        EVP.VehicleCameraController camera = GameObject.Find("VehicleCamera").GetComponent<EVP.VehicleCameraController>();
        // After 110 frames (about 1.83 s) the camera is off and the particles show but the panel
        // does not; 12 more (about 2.03 s) bring the panel and a zero time scale.
        Program.Step("FinishLine.OnTriggerEnter:Bus");
        Program.Run(110);
        Assert.True(!camera.enabled && Shown("FinishParticles") && !Shown("GameComplete"));
        Program.Run(12);
        Assert.True(Shown("GameComplete"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void OtherCollidersLeaveCheckpointsAndTheFinishAsTheyWere()
    {
        Open("Level1");
        Do("Checkpoint1.OnTriggerEnter:Cone");
        Do("Checkpoint1.OnTriggerEnter:Bus");
        Do("FinishLine.OnTriggerEnter:Cone");
        // At the finish only the root Bus counts, the reverse of the checkpoints, so BusBody must
        // leave it untouched.
        Do("FinishLine.OnTriggerEnter:BusBody");
        Assert.True(Shown("Checkpoint1") && !Played("checkPointSound"));
        Assert.True(!Shown("FinishParticles") && !Shown("GameComplete"));
        Assert.True(GameObject.Find("VehicleCamera").GetComponent<EVP.VehicleCameraController>().enabled);
    }

    [Fact]
    public void NextLoadsTheNextLevelAndHomeTheMenu()
    {
        // Level 3 becomes 4 and Level1 is built again, with the panel hidden and time running at
        // 1.
        FinishAndClickNext(3);
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("Level1", Program.scene);
        Assert.False(Shown("GameComplete"));
        Assert.Equal(1, Time.timeScale);
        Do("FinishLine.OnTriggerEnter:Bus");
        Do("GameComplete.HomeButtonClicked");
        Assert.Equal("MainMenu", Program.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextPastLevel10GoesHome()
    {
        // Past level 10 the counter still rises to 11, but the menu opens instead.
        FinishAndClickNext(10);
        Assert.Equal(11, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("MainMenu", Program.scene);
    }
}
