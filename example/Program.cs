/*
 * Runs a scripted play-through of the bus menu and one level, printing after each step the state
 * it reads back from objects, PlayerPrefs, Time.timeScale and the ad counters. Scenes.Menu and
 * Scenes.Level1 each call Application.LoadLevel first, which empties Engine's object and timer
 * lists, and then build the new scene. References kept from an earlier scene are then no longer in
 * Engine.Objects. Scripts get Start and Update, and invokes and coroutines fire, only while
 * Engine.Frame runs, so Main and RunUntil run frames wherever timed steps must happen. PlayerPrefs
 * and static fields live for the whole run, so values written in the menu are still there for the
 * level.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// The engine's part: builds the objects the two scenes hold, runs frames and presses the buttons a
/// player would press. Each line tells what the scripts changed, read from the objects.
/// </summary>
public static class Program
{
    public static void Main()
    {
        BusSelectionScriptNew menu = Scenes.Menu();
        // Adding the script to an active object ran only its Awake; this frame runs its Start,
        // after Scenes.Menu has filled its fields.
        Engine.Frame(0.1f);
        Say("Menu opened: " + Menu(menu));
        menu.RightButtonClicked();
        menu.RightButtonClicked();
        menu.LeftButtonClicked();
        // Update runs only inside Engine.Frame, so a frame is run before reading anything an
        // Update may change.
        Engine.Frame(0.1f);
        Say($"Right, Right, Left: {Menu(menu)}, vehicleNo {BusSelectionScriptNew.vehicleNo}");
        menu.BuyButtonClicked();
        Say($"Buy: not-enough-cash dialog {Shown(menu.NotEnoughCashDialog)}, buy dialog {Shown(menu.BuyDialog)}");
        menu.OkButtonNotEnoughCash();
        Say($"OK: not-enough-cash dialog {Shown(menu.NotEnoughCashDialog)}, buy button {Shown(menu.BuyButton)}");
        menu.VideoButtonClicked();
        // Advertisement.shown is static and nothing in Main resets it, so it counts every Show
        // call made since the run began.
        Say($"Video for coins: {Menu(menu)}, ads shown {Advertisement.shown}");
        menu.BuyButtonClicked();
        Engine.Frame(0.1f);
        Say($"Buy, frame: buy dialog {Shown(menu.BuyDialog)}, {Menu(menu)}");
        menu.YesButtonClickedBuyDialog();
        Say($"Yes: {Menu(menu)}, Bus2Status {PlayerPrefs.GetInt("Bus2Status")}");
        menu.SelectButtonClicked();
        // GameObject.Find sees only active objects; the Loading object stays active with only its
        // Image disabled, so it is found.
        Image loading = Scenes.Image("Loading");
        // Timers fire only as the scaled clock passes them, and Frame adds seconds times
        // Time.timeScale, so this loop moves on only while the time scale is above 0.
        while (Application.loadedLevelName != "Level1")
        {
            Say($"Frame: loading image {Shown(loading.enabled)}, level {Application.loadedLevelName}");
            Engine.Frame(0.25f);
        }
        Say($"Select: SelectedBus {PlayerPrefs.GetInt("SelectedBus")}, level {Application.loadedLevelName}");

        // The name "Level1" is already in Application's level list, so its index does not change,
        // and the menu objects are dropped.
        Level level = Scenes.Level1();
        // Only scripts on active objects start here: the mission panel, intro camera and track
        // generator; VehicleManager, Gameplay and Controls are still switched off.
        Engine.Frame(0.1f);
        Say($"Level1 built: time scale {Time.timeScale}, mission panel {Shown(level.Mission.gameObject)}");
        level.Mission.OkClicked();
        Say($"Mission OK: time scale {Time.timeScale}, Misi {Shown(level.Misi)}");
        Say($"Intro: FirstTime {PlayerPrefs.GetInt("FirstTime")}, intro camera {Shown(level.Intro.gameObject)}");
        // SetActive(true) runs Awake at once on the scripts of each object it switches on, but
        // their Start waits for the next Engine.Frame, hence the frame that follows.
        level.Intro.CloseCamera();
        Engine.Frame(0.1f);
        Say($"Skip: intro camera {Shown(level.Intro.gameObject)}, gameplay {Shown(level.Gameplay.gameObject)}, {Bus()}");
        InputHandlerScript input = level.Input;
        Say($"Controls: car {Shown(input.CarControls)}, bike {Shown(input.BikeControls)}, cycle {Shown(input.CycleControls)}");
        // Object.Instantiate names each copy with a "(Clone)" suffix, so this lists the copies
        // only and leaves out the Track1 and Track2 prefabs.
        Say("Track pieces at z: " + string.Join(", ", Engine.Objects.Where(item => item.name.EndsWith("(Clone)")).Select(item => item.transform.position.z)));
        level.Gameplay.ShowGameButtons();
        Say($"Game buttons: {Shown(level.Gameplay.GameButtons[0])}");
        // The checkpoint keys end in the vehicle type, e.g. "LastCheckpoint X4" with the default
        // type 4.
        level.Drive(level.Checkpoint);
        Say($"Checkpoint: saved X {PlayerPrefs.GetFloat("LastCheckpoint X" + MyVehicleManager.defaultVehicle)}, checkpoint {Shown(level.Checkpoint)}");
        level.Gameplay.ResetVehicleAKWari();
        Say("Flip: " + Bus());
        level.Drive(level.Failed);
        Say($"Failed trigger: failed image {Shown(Scenes.Image("FailedIMG").enabled)}");
        // Checks come before each 0.25 s frame, so the dialog is seen at the first frame boundary
        // after it appears.
        RunUntil(() => level.Gameplay.GameFailDialog.activeSelf);
        Say($"Fail dialog shown: time scale {Time.timeScale}, interstitials {level.Ads.interstitialsShown}");
        level.Gameplay.ResetVehicleFunctoin();
        Say($"Continue: fail dialog {Shown(level.Gameplay.GameFailDialog)}, time scale {Time.timeScale}, {Bus()}");
        level.Drive(level.Complete);
        RunUntil(() => level.Gameplay.GameCompleteDialog.activeSelf);
        Say($"Complete dialog shown: cash {PlayerPrefs.GetInt("UserCash")}, levels unlocked {PlayerPrefs.GetInt("totalLevels0")}, time scale {Time.timeScale}");
        // GetComponent finds the GameOverScript that Scenes.Dialog added to this dialog object.
        level.Gameplay.GameCompleteDialog.GetComponent<GameOverScript>().RestartClicked();
        Say($"Restart: level {Application.loadedLevelName}, time scale {Time.timeScale}");

        // Restart loaded Level1 again, which emptied the scene, so it is rebuilt here and the old
        // level's references are replaced.
        level = Scenes.Level1();
        Engine.Frame(0.1f);
        level.Mission.OkClicked();
        // FirstTime was stored by the first build and survives the reload, so this shows how a
        // second play of the level begins.
        Say($"Level1 again, mission OK: intro camera {Shown(level.Intro.gameObject)}, {Bus()}");
        level.Gameplay.PauseClicked();
        Say($"Pause: pause dialog {Shown(level.Gameplay.pausedialouge)}, ads shown {Advertisement.shown}, time scale {Time.timeScale}");
        level.Gameplay.pausebuttonclicked();
        Say($"Pause button: interstitials {level.Ads.interstitialsShown}, AdCallNo {PlayerPrefs.GetInt("AdCallNo")}");
        level.Gameplay.pausedialouge.GetComponent<GameOverScript>().HomeClicked();
        Say($"Home: level {Application.loadedLevelName}, time scale {Time.timeScale}");

        menu = Scenes.Menu();
        Say("Menu opened again: level " + Application.loadedLevelName);
        menu.BackButtonClicked();
        Say("Back: level " + Application.loadedLevelName);
    }

    static void Say(string line)
    {
        Console.WriteLine(line);
    }

    static string Menu(BusSelectionScriptNew menu)
    {
        // FindIndex gives -1 when no bus is active, so the number printed is 0; otherwise it is
        // the 1-based position, e.g. Vehicles[1] active prints bus 2.
        int shown = Array.FindIndex(menu.Vehicles, bus => bus.activeSelf) + 1;
        return $"cash {menu.cashText.text.Trim()}, bus {shown} shown, left arrow {Shown(menu.leftButton)}, right arrow {Shown(menu.rightButton)}";
    }

    static string Bus()
    {
        // SelectedPlayer is static and is set only by MyVehicleManager.Awake, so this needs the
        // VehicleManager object switched on first.
        Transform bus = MyVehicleManager.SelectedPlayer.transform;
        return $"{bus.gameObject.name} at {bus.position} turned {bus.eulerAngles}";
    }

    static string Shown(GameObject item) { return Shown(item.activeSelf); }
    static string Shown(bool shown) { return shown ? "shown" : "hidden"; }

    static void RunUntil(Func<bool> done)
    {
        // A condition already true runs no frame.
        while (!done())
            Engine.Frame(0.25f);
    }
}

/// <summary>
/// Builds the objects a scene would hold: those the scripts get in public fields or find by name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The fields are set after AddComponent, which already ran Awake on the active object, so
    /// Awake sees them unset while Start, at the next frame, sees them filled.
    /// </summary>
    public static BusSelectionScriptNew Menu()
    {
        Application.LoadLevel("BusSelection");
        new GameObject("Loading").AddComponent<Image>().enabled = false;
        BusSelectionScriptNew menu = new GameObject("BusSelection").AddComponent<BusSelectionScriptNew>();
        menu.Vehicles = Enumerable.Range(1, 10).Select(n => new GameObject("Bus" + n)).ToArray();
        menu.cashText = new GameObject("Cash").AddComponent<Text>();
        menu.BuyButton = new GameObject("BuyButton");
        menu.Locked = new GameObject("Locked");
        menu.BuyDialog = Hidden("BuyDialog");
        menu.NotEnoughCashDialog = Hidden("NotEnoughCashDialog");
        menu.leftButton = new GameObject("Left");
        menu.rightButton = new GameObject("Right");
        menu.busPrices = new[] { 500, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500 };
        return menu;
    }

    public static Level Level1()
    {
        Application.LoadLevel("Level1");
        Level level = new Level();
        level.Mission = new GameObject("MissionPanel").AddComponent<CityLevelScript>();
        level.Misi = new GameObject("Misi");

        // Switched off until CloseCamera switches them on, so their Awake waits until then.
        GameObject vehicleManager = Hidden("VehicleManager"), gameplay = Hidden("Gameplay"), controls = Hidden("Controls");
        level.Vehicles = vehicleManager.AddComponent<MyVehicleManager>();
        // All buses start switched off, so their PointScript stays asleep until
        // MyVehicleManager.Awake switches on the chosen one.
        level.Vehicles.Vehicles = Enumerable.Range(1, 10).Select(n => Hidden("Bus" + n)).ToArray();
        foreach (GameObject bus in level.Vehicles.Vehicles)
        {
            // Every bus starts at (0, 0.5, 0); the tests treat this spot as meaning no checkpoint
            // was restored.
            bus.transform.position = new Vector3(0, 0.5f, 0);
            bus.AddComponent<Rigidbody>();
            bus.AddComponent<PointScript>();
        }

        level.Gameplay = gameplay.AddComponent<GameplayScript>();
        level.Ads = gameplay.AddComponent<GoogleMobileAdsDemoScript>();
        // The order Accelerate, Brake, PauseButton gives the positions 0, 1, 2 that the tests
        // check.
        level.Gameplay.GameButtons = new[] { new GameObject("Accelerate"), new GameObject("Brake"), new GameObject("PauseButton") };
        level.Gameplay.pausedialouge = Dialog("PauseDialog");
        level.Gameplay.GameFailDialog = Dialog("GameOver");
        level.Gameplay.GameCompleteDialog = Dialog("CompleteDialog");
        level.Gameplay.waitImg = Hidden("WaitImg");
        level.Gameplay.internetImg = Hidden("InternetImg");

        level.Input = controls.AddComponent<InputHandlerScript>();
        controls.AddComponent<controlHub>();
        controls.AddComponent<EVP.VehicleStandardInput>();
        level.Input.CarControls = Hidden("CarControls");
        level.Input.BikeControls = Hidden("BikeControls");
        level.Input.CycleControls = Hidden("CycleControls");

        GameObject camera = new GameObject("IntroCamera");
        camera.AddComponent<SWS.splineMove>();
        // The camera object is active, so CloseCameraScript's Awake runs here, before the fields
        // below are set.
        level.Intro = camera.AddComponent<CloseCameraScript>();
        level.Intro.MainCamera = Hidden("MainCamera");
        level.Intro.Gameplay = gameplay;
        level.Intro.gameScenerio = Hidden("Scenario");
        level.Intro.VehicleManager = vehicleManager;
        level.Intro.Controls = controls;
        level.Intro.objective = Hidden("Objective");
        level.Intro.skip = new GameObject("Skip");

        // Prefabs are not scene objects, so they stay switched off; their copies are made active.
        GenerateTrckScript tracks = new GameObject("TrackGenerator").AddComponent<GenerateTrckScript>();
        tracks.Tracks = new[] { Hidden("Track1"), Hidden("Track2") };
        // Track1 stays at z 0 and Track2 sits at z 100.
        tracks.Tracks[1].transform.position = new Vector3(0, 0, 100);

        new GameObject("FailedIMG").AddComponent<Image>().enabled = false;
        // Found by this exact name with GameObject.Find, so the spelling must match wherever it is
        // looked up.
        new GameObject("ComplteIMG").AddComponent<Image>().enabled = false;
        // The sound starts playing with the scene; the end-of-level tests check that it has
        // stopped.
        new GameObject("GPSound").AddComponent<AudioSource>().Play();
        new GameObject("LevelFailsound").AddComponent<AudioSource>();
        new GameObject("LevelCompleteSound").AddComponent<AudioSource>();

        // The three triggers get the same bare Collider, so only their name, tag and position tell
        // them apart.
        level.Checkpoint = Trigger("Checkpoint", "Points", new Vector3(12, 1, 40));
        // The Y angle of 90 is what the checkpoint tests expect to see saved as the rotation.
        level.Checkpoint.transform.eulerAngles = new Vector3(0, 90, 0);
        level.Failed = Trigger("FailZone", "failed", new Vector3(30, 1, 80));
        level.Complete = Trigger("Finish", "Complete", new Vector3(60, 1, 120));
        return level;
    }

    public static Image Image(string name)
    {
        return GameObject.Find(name).GetComponent<Image>();
    }

    /// <summary>
    /// The object has no scripts yet when it is switched off, so nothing wakes; scripts added later
    /// wait until SetActive(true).
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject item = new GameObject(name);
        item.SetActive(false);
        return item;
    }

    /// <summary>
    /// GameOverScript is added while the dialog is hidden, so its Awake waits until the dialog is
    /// first shown.
    /// </summary>
    static GameObject Dialog(string name)
    {
        GameObject dialog = Hidden(name);
        dialog.AddComponent<GameOverScript>();
        return dialog;
    }

    static GameObject Trigger(string name, string tag, Vector3 position)
    {
        GameObject trigger = new GameObject(name);
        trigger.tag = tag;
        trigger.transform.position = position;
        // Drive looks up this Collider and passes it to OnTriggerEnter.
        trigger.AddComponent<Collider>();
        return trigger;
    }
}

/// <summary>
/// What a built level scene holds for the player to press and drive into.
/// </summary>
public class Level
{
    public CityLevelScript Mission;
    public GameObject Misi;
    public CloseCameraScript Intro;
    public MyVehicleManager Vehicles;
    public GameplayScript Gameplay;
    public GoogleMobileAdsDemoScript Ads;
    public InputHandlerScript Input;
    public GameObject Checkpoint, Failed, Complete;

    /// <summary>
    /// The bus drives into a trigger: the engine sends OnTriggerEnter to the bus.
    /// </summary>
    public void Drive(GameObject trigger)
    {
        // SendMessage calls OnTriggerEnter on every script of the bus that has it, private or not,
        // and skips those without it.
        MyVehicleManager.SelectedPlayer.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
    }
}
