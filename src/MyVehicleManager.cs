using UnityEngine;

/// <summary>
/// Sits on the VehicleManager object: shows only the bus saved as "SelectedBus" and hands it to the
/// other scripts as SelectedPlayer.
/// </summary>
public class MyVehicleManager : MonoBehaviour {

    /// <summary>
    /// Indexed from 0 while "SelectedBus" counts from 1, so bus n is Vehicles[n - 1].
    /// </summary>
    public GameObject[] Vehicles;

    public static GameObject SelectedPlayer;

    /// <summary>
    /// Vehicle type read by the controls and the checkpoint keys: 0-1 cycle, 2-3 bike, any other
    /// car. Every bus is driven as a car.
    /// </summary>
    public static int defaultVehicle = 4;

    void Awake()
    {
        for (int i = 0; i < Vehicles.Length; i++)
        {
            Vehicles[i].SetActive(false);
        }
        SelectedPlayer = Vehicles[PlayerPrefs.GetInt("SelectedBus", 1) - 1];
        SelectedPlayer.SetActive(true);
    }
}
