using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from fresh PlayerPrefs, time scale and ad service; the example's scene builders
/// start a fresh scene.
/// </summary>
public abstract class SceneTest
{
    static readonly int busType = MyVehicleManager.defaultVehicle;

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Advertisement.shown = 0;
        MyVehicleManager.defaultVehicle = busType;
    }

    /// <summary>
    /// Runs frames of a quarter second, exact in floating point, for the given time.
    /// </summary>
    protected static void Run(float seconds)
    {
        for (float time = 0; time < seconds; time += 0.25f)
            Engine.Frame(0.25f);
    }

    /// <summary>
    /// Level1 with the mission OK'd and the intro skipped, as a player starts it.
    /// </summary>
    protected static Level Play()
    {
        Level level = Scenes.Level1();
        Engine.Frame(0.25f);
        level.Mission.OkClicked();
        level.Intro.CloseCamera();
        Engine.Frame(0.25f);
        return level;
    }

    /// <summary>
    /// The indexes of the active objects among those given.
    /// </summary>
    protected static int[] Active(params GameObject[] items)
    {
        return Enumerable.Range(0, items.Length).Where(i => items[i].activeSelf).ToArray();
    }

    protected static Transform Bus { get { return MyVehicleManager.SelectedPlayer.transform; } }
}
