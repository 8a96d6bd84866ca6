/*
 * Checks the level scripts one behaviour per Fact: each builds Level1, runs frames, presses
 * buttons or drives into triggers, then asserts on which objects are active, PlayerPrefs, statics
 * and Time.timeScale. Play, Run, Active and Bus come from the base class SceneTest; Active is
 * compared with the positions of the listed objects it reports active. Tests set shared statics
 * such as MyVehicleManager.defaultVehicle, Advertisement.ready and result, and the GameplayScript
 * flags directly. The end-of-level timing is kept in one place, AssertEndsOn, which Fail matches
 * with its 2.75 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Equal to the start position Scenes.Level1 gives every bus, so a bus still here had no
    /// checkpoint restored.
    /// </summary>
    static readonly Vector3 busStart = new Vector3(0, 0.5f, 0);

    /// <summary>
    /// Each key gets the vehicle type appended, e.g. type 4 writes "LastCheckpoint X4" = 12 up to
    /// "LastCheckpointRotation Y4" = 90; no Z rotation key is written.
    /// </summary>
    static void SaveCheckpoint(int vehicleType, float y, float rotX)
    {
        string[] keys = { "LastCheckpoint X", "LastCheckpoint Y", "LastCheckpoint Z", "LastCheckpointRotation X", "LastCheckpointRotation Y" };
        float[] values = { 12, y, 40, rotX, 90 };
        for (int i = 0; i < keys.Length; i++)
            PlayerPrefs.SetFloat(keys[i] + vehicleType, values[i]);
    }

    static bool Playing(string sound)
    {
        // GameObject.Find sees only active objects, so the sound object must be active.
        return GameObject.Find(sound).GetComponent<AudioSource>().isPlaying;
    }

    /// <summary>
    /// After an end trigger: the image for 1 s, the wait image for 1 s, the interstitial, then the
    /// dialog 0.7 s later with time frozen.
    /// </summary>
    static void AssertEndsOn(Level level, Image image, GameObject dialog)
    {
        // Total run time is 1 + 1 + 0.75 = 2.75 s; the last step waits 0.75 s so the check falls
        // after the dialog's 0.7 s delay.
        Assert.True(image.enabled);
        Assert.False(Playing("GPSound"));
        Run(1);
        Assert.True(level.Gameplay.waitImg.activeSelf);
        Assert.False(image.enabled);
        Run(1);
        Assert.Equal(1, level.Ads.interstitialsShown);
        Assert.False(dialog.activeSelf);
        Run(0.75f);
        // Only position 1 being active means the wait image is hidden and the dialog is shown.
        Assert.Equal(new[] { 1 }, Active(level.Gameplay.waitImg, dialog));
        Assert.Equal(0, Time.timeScale);
    }

    static void Fail(Level level)
    {
        // The checkpoint is passed first so a checkpoint is saved for the continue tests to return
        // to.
        level.Drive(level.Checkpoint);
        level.Drive(level.Failed);
        // 2.75 s is the full end sequence traced in AssertEndsOn, so the fail dialog is up when
        // this returns.
        Run(2.75f);
    }

    [Fact]
    public void MissionBriefingFreezesTimeUntilOk()
    {
        Level level = Scenes.Level1();
        // The frame is needed because the mission panel acts in its Start, which runs only inside
        // Engine.Frame.
        Engine.Frame(0.25f);
        Assert.Equal(0, Time.timeScale);
        level.Mission.OkClicked();
        Assert.Equal(1, Time.timeScale);
        // An empty result means both the mission panel and Misi are hidden.
        Assert.Empty(Active(level.Mission.gameObject, level.Misi));
    }

    [Fact]
    public void SkippingTheIntroSwitchesOnTheGame()
    {
        Level level = Scenes.Level1();
        Engine.Frame(0.25f);
        CloseCameraScript intro = level.Intro;
        intro.CloseCamera();
        // Positions 0 to 5 active means objective through gameScenerio are switched on while the
        // intro camera itself and the skip button are switched off.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Active(intro.objective, intro.Controls, intro.VehicleManager, intro.MainCamera,
            intro.Gameplay, intro.gameScenerio, intro.gameObject, intro.skip));
        Assert.False(intro.GetComponent<SWS.splineMove>().enabled);
    }

    [Fact]
    public void IntroRunsOnTheFirstPlayOnly()
    {
        Level level = Scenes.Level1();
        Engine.Frame(0.25f);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
        Assert.Equal(new[] { 0 }, Active(level.Intro.gameObject, level.Gameplay.gameObject));
        // FirstTime in PlayerPrefs survives the reload, so the second build shows the gameplay
        // instead of the intro.
        level = Scenes.Level1();
        Engine.Frame(0.25f);
        Assert.Equal(new[] { 1 }, Active(level.Intro.gameObject, level.Gameplay.gameObject));
    }

    [Fact]
    public void SelectedBusSpawnsAloneAtTheSavedCheckpoint()
    {
        // SelectedBus counts from 1, so bus 3 is Vehicles[2].
        PlayerPrefs.SetInt("SelectedBus", 3);
        SaveCheckpoint(MyVehicleManager.defaultVehicle, 1, 30);
        Level level = Play();
        Assert.Equal(new[] { 2 }, Active(level.Vehicles.Vehicles));
        Assert.Same(level.Vehicles.Vehicles[2], MyVehicleManager.SelectedPlayer);
        // The saved Y of 1 is expected back as 3, and the saved X rotation of 30 is expected to be
        // dropped.
        Assert.Equal(new Vector3(12, 3, 40), Bus.position);
        Assert.Equal(new Vector3(0, 90, 0), Bus.eulerAngles);
    }

    [Fact]
    public void CheckpointRestoreNeedsEveryAxisSavedForTheVehicleType()
    {
        int type = MyVehicleManager.defaultVehicle;
        // A saved Y of 0 equals GetFloat's default, so the test expects it to count as unsaved and
        // the bus to stay at the start.
        SaveCheckpoint(type, 0, 0);
        Play();
        Assert.Equal(busStart, Bus.position);
        PlayerPrefs.DeleteAll();
        // DeleteAll removes the first save; keys for type 5 are not the ones the default type 4
        // reads.
        SaveCheckpoint(type + 1, 1, 0);
        Play();
        Assert.Equal(busStart, Bus.position);
    }

    [Fact]
    public void GameplayStartClearsTheFlagsAndHidesTheGameButtons()
    {
        // All three flags are set true first, so a false result shows that starting the level
        // reset them.
        GameplayScript.isGameStarted = GameplayScript.isGameComplete = GameplayScript.isGamePaused = true;
        Level level = Play();
        Assert.False(GameplayScript.isGameStarted || GameplayScript.isGameComplete || GameplayScript.isGamePaused);
        Assert.Empty(Active(level.Gameplay.GameButtons));
        level.Gameplay.ShowGameButtons();
        Assert.Equal(new[] { 0, 1, 2 }, Active(level.Gameplay.GameButtons));
        level.Gameplay.HideGameButtons();
        Assert.Empty(Active(level.Gameplay.GameButtons));
    }

    [Fact]
    public void BusesAreDrivenWithCarControls()
    {
        InputHandlerScript input = Play().Input;
        // With the default type 4, only position 0, the car controls, is shown.
        Assert.Equal(new[] { 0 }, Active(input.CarControls, input.BikeControls, input.CycleControls));
        Assert.True(input.GetComponent<EVP.VehicleStandardInput>().enabled);
        Assert.False(input.GetComponent<controlHub>().enabled);
    }

    [Fact]
    public void CycleAndBikeTypesGetTheirOwnControls()
    {
        MyVehicleManager.defaultVehicle = 0;
        InputHandlerScript input = Play().Input;
        Assert.Equal(new[] { 2 }, Active(input.CarControls, input.BikeControls, input.CycleControls));
        Assert.True(input.GetComponent<controlHub>().enabled);
        Assert.False(input.GetComponent<EVP.VehicleStandardInput>().enabled);

        MyVehicleManager.defaultVehicle = 2;
        Level level = Scenes.Level1();
        // The bike object exists before CloseCamera switches the controls on and before the frame
        // that runs their Start.
        BikeControl bike = new GameObject("Bike").AddComponent<BikeControl>();
        level.Intro.CloseCamera();
        Engine.Frame(0.25f);
        input = level.Input;
        Assert.Equal(new[] { 1 }, Active(input.CarControls, input.BikeControls, input.CycleControls));
        Assert.False(input.GetComponent<controlHub>().enabled || input.GetComponent<EVP.VehicleStandardInput>().enabled);
        input.BikeAccelForward(0.5f);
        input.BikeAccelBack(0.25f);
        input.BikeSteer(-1);
        input.BikeHandBrake(true);
        // Each input method is expected to pass its value straight into the matching BikeControl
        // field.
        Assert.Equal(new[] { 0.5f, 0.25f, -1 }, new[] { bike.accelFwd, bike.accelBack, bike.steerAmount });
        Assert.True(bike.brake);
    }

    [Fact]
    public void TrackIsTheTwoPrefabsPlusFiveRandomCopies()
    {
        Scenes.Level1();
        Engine.Frame(0.25f);
        GameObject[] copies = Engine.Objects.Where(item => item.name.EndsWith("(Clone)")).ToArray();
        Assert.Equal(7, Active(copies).Length);
        Assert.Equal(new[] { "Track1(Clone)", "Track2(Clone)" }, copies.Take(2).Select(copy => copy.name));
        // Seven copies, 100 apart from z 0 to 600, the first two copying Track1 at z 0 and Track2
        // at z 100.
        Assert.Equal(new[] { 0f, 100, 200, 300, 400, 500, 600 }, copies.Select(copy => copy.transform.position.z));
    }

    [Fact]
    public void PassingACheckpointSavesItForTheVehicleTypeAndHidesIt()
    {
        Level level = Play();
        level.Drive(level.Checkpoint);
        Assert.Same(level.Checkpoint, PointScript.lastCheckPoint);
        Assert.False(level.Checkpoint.activeSelf);
        int type = MyVehicleManager.defaultVehicle;
        // The expected values are the trigger's position (12, 1, 40) and Y angle 90 set in
        // Scenes.Level1.
        Assert.Equal(new[] { 12f, 1, 40, 90 }, new[] { "LastCheckpoint X", "LastCheckpoint Y", "LastCheckpoint Z", "LastCheckpointRotation Y" }
            .Select(key => PlayerPrefs.GetFloat(key + type)));
    }

    [Fact]
    public void CompletingPaysUnlocksAndEndsOnTheCompleteDialog()
    {
        PlayerPrefs.SetInt("UserCash", 200);
        Level level = Play();
        level.Drive(level.Complete);
        // Cash is expected to go from 200 to 1200, and totalLevels0 to read 2.
        Assert.Equal(new[] { 1200, 2 }, new[] { PlayerPrefs.GetInt("UserCash"), PlayerPrefs.GetInt("totalLevels0") });
        Assert.True(Playing("LevelCompleteSound"));
        AssertEndsOn(level, Scenes.Image("ComplteIMG"), level.Gameplay.GameCompleteDialog);
    }

    [Fact]
    public void OnlyTheHighestLevelUnlocksTheNextAndOnlyTheFirstEndTriggerCounts()
    {
        // Current level equals the highest unlocked level, so completing is expected to raise it
        // from 3 to 4.
        PlayerPrefs.SetInt("totalLevels0", 3);
        PlayerPrefs.SetInt("CurrentLevel0", 3);
        Level level = Play();
        level.Drive(level.Complete);
        Assert.Equal(4, PlayerPrefs.GetInt("totalLevels0"));
        level.Drive(level.Failed);
        // After completion, the fail trigger is expected to leave the failed image off.
        Assert.False(Scenes.Image("FailedIMG").enabled);
        PlayerPrefs.SetInt("totalLevels0", 3);
        PlayerPrefs.SetInt("CurrentLevel0", 2);
        // Called directly with current level 2 below the unlocked 3, completion is expected to
        // leave 3 unchanged.
        level.Gameplay.ShowGameComplete();
        Assert.Equal(3, PlayerPrefs.GetInt("totalLevels0"));
    }

    [Fact]
    public void FailingShowsTheImageThenEndsOnTheFailDialog()
    {
        Level level = Play();
        level.Drive(level.Failed);
        Assert.True(Playing("LevelFailsound"));
        AssertEndsOn(level, Scenes.Image("FailedIMG"), level.Gameplay.GameFailDialog);
    }

    [Fact]
    public void PausingShowsTheDialogWithAnAdAndFreezesTime()
    {
        Level level = Play();
        level.Gameplay.PauseClicked();
        Assert.True(level.Gameplay.pausedialouge.activeSelf && GameplayScript.isGamePaused);
        // PauseClicked is expected to show one Unity ad and no interstitial.
        Assert.Equal(new[] { 1, 0 }, new[] { Advertisement.shown, level.Ads.interstitialsShown });
        Assert.Equal(0, Time.timeScale);
        // The dialog and time scale are reset so the next call shows it and freezes time on its
        // own.
        level.Gameplay.pausedialouge.SetActive(false);
        Time.timeScale = 1;
        level.Gameplay.pausebuttonclicked();
        Assert.True(level.Gameplay.pausedialouge.activeSelf);
        Assert.Equal(1, level.Ads.interstitialsShown);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseInterstitialsComeEveryOtherPauseAndWhenNoAdIsReady()
    {
        Level level = Play();
        for (int i = 0; i < 5; i++)
            level.Gameplay.pausebuttonclicked();
        // Five presses are expected to count AdCallNo up to 5 and give 3 interstitials, one on
        // every other press starting with the first.
        Assert.Equal(new[] { 3, 5 }, new[] { level.Ads.interstitialsShown, PlayerPrefs.GetInt("AdCallNo") });
        Advertisement.ready = false;
        level.Gameplay.PauseClicked();
        // Advertisement.shown staying 0 means the loop above never called Advertisement.Show.
        Assert.Equal(new[] { 4, 0 }, new[] { level.Ads.interstitialsShown, Advertisement.shown });
    }

    [Fact]
    public void AFinishedVideoPutsTheBusBackUprightAtTheCheckpoint()
    {
        Level level = Play();
        Fail(level);
        Rigidbody body = Bus.GetComponent<Rigidbody>();
        // Tilting the bus and giving it speed makes the reset visible in each value checked below.
        body.velocity = body.angularVelocity = Bus.eulerAngles = new Vector3(20, 0, 80);
        level.Gameplay.ResetVehicleFunctoin();
        // The checkpoint was saved at Y 1, and the bus is expected back at 1 + 1.6 = 2.6.
        Assert.Equal(new[] { 12, 2.6f, 40 }, new[] { Bus.position.x, Bus.position.y, Bus.position.z });
        Assert.Equal(new[] { new Vector3(0, 90, 0), Vector3.zero, Vector3.zero }, new[] { Bus.eulerAngles, body.velocity, body.angularVelocity });
        Assert.False(level.Gameplay.GameFailDialog.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(PointScript.over);
    }

    [Fact]
    public void OnlyAFinishedVideoContinuesAndNoVideoShowsTheInternetImage()
    {
        Level level = Play();
        Fail(level);
        // Only a Finished result is expected to continue; Skipped and Failed leave the dialog up,
        // time frozen and the bus unmoved.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            level.Gameplay.ResetVehicleFunctoin();
            Assert.True(level.Gameplay.GameFailDialog.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(busStart, Bus.position);
        }
        Advertisement.ready = false;
        level.Gameplay.ResetVehicleFunctoin();
        Assert.Equal(1, Time.timeScale);
        // The internet image is expected at 0.75 s and gone by 1 s, so it shows for at most 0.25
        // s.
        Run(0.75f);
        Assert.True(level.Gameplay.internetImg.activeSelf);
        Run(0.25f);
        Assert.False(level.Gameplay.internetImg.activeSelf);
    }

    [Fact]
    public void FlippingPutsTheBusUprightInPlaceTurnedAndLifted()
    {
        Level level = Play();
        Rigidbody body = Bus.GetComponent<Rigidbody>();
        Bus.position = new Vector3(5, 1, 7);
        body.velocity = body.angularVelocity = Bus.eulerAngles = new Vector3(30, 50, 170);
        Time.timeScale = 0;
        level.Gameplay.ResetVehicleAKWari();
        // Position X and Z are expected unchanged and Y lifted from 1 to 2.6.
        Assert.Equal(new[] { 5, 2.6f, 7 }, new[] { Bus.position.x, Bus.position.y, Bus.position.z });
        // From (30, 50, 170) the bus is expected at (0, 60, 0): X and Z angles cleared and Y
        // turned by 10.
        Assert.Equal(new[] { new Vector3(0, 60, 0), Vector3.zero, Vector3.zero }, new[] { Bus.eulerAngles, body.velocity, body.angularVelocity });
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void GameOverDialogRestartsTheLevelOrGoesHome()
    {
        GameObject dialog = Play().Gameplay.GameFailDialog;
        dialog.SetActive(true);
        Time.timeScale = 0;
        dialog.GetComponent<GameOverScript>().RestartClicked();
        Assert.Equal("Level1", Application.loadedLevelName);
        // Loading the level empties the scene, and nothing rebuilds it until the next Play.
        Assert.Empty(Engine.Objects);
        Assert.Equal(1, Time.timeScale);
        Assert.False(dialog.activeSelf);
        // Play builds a fresh level after the restart emptied the scene, so the pause dialog comes
        // from that new build.
        dialog = Play().Gameplay.pausedialouge;
        dialog.SetActive(true);
        Time.timeScale = 0;
        dialog.GetComponent<GameOverScript>().HomeClicked();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Assert.False(dialog.activeSelf);
    }
}
