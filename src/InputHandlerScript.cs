/*
 * Chooses on-screen controls and input components from MyVehicleManager.defaultVehicle. Types 0
 * and 1 use the cycle controls with controlHub. Types 2 and 3 use the bike controls, which drive a
 * BikeControl through the public Bike methods. Any other value uses the car controls with
 * VehicleStandardInput.
 */
using UnityEngine;

public class InputHandlerScript : MonoBehaviour
{
    public GameObject CarControls;
    public GameObject BikeControls;
    public GameObject CycleControls;

    BikeControl bikeScript;
    void Start()
    {
        if (MyVehicleManager.defaultVehicle == 2 || MyVehicleManager.defaultVehicle == 3)
        {
            // Only bike types look up the BikeControl; for other types bikeScript stays null, so
            // the Bike handlers must be wired only to bike controls.
            bikeScript = FindObjectOfType<BikeControl>();
        }

        EnableControls();
    }

    void EnableControls()
    {
        switch (MyVehicleManager.defaultVehicle)
        {
            case 0:
            case 1:
                //Cycle
                CycleControls.SetActive(true);
                CarControls.SetActive(false);
                BikeControls.SetActive(false);

                GetComponent<controlHub>().enabled = true;
                GetComponent<EVP.VehicleStandardInput>().enabled = false;
                break;
            case 2:
            case 3:
                //Bike
                CycleControls.SetActive(false);
                CarControls.SetActive(false);
                BikeControls.SetActive(true);

                // Both input components are off for bikes because the Bike handlers write straight
                // into BikeControl.
                GetComponent<controlHub>().enabled = false;
                GetComponent<EVP.VehicleStandardInput>().enabled = false;
                break;
            default:
                //Car
                CycleControls.SetActive(false);
                CarControls.SetActive(true);
                BikeControls.SetActive(false);

                GetComponent<controlHub>().enabled = false;
                GetComponent<EVP.VehicleStandardInput>().enabled = true;
                break;
        }
    }

    #region Bike

    public void BikeAccelForward(float amount)
    {
        bikeScript.accelFwd = amount;
    }

    public void BikeAccelBack(float amount)
    {
        bikeScript.accelBack = amount;
    }

    public void BikeSteer(float amount)
    {
        bikeScript.steerAmount = amount;
    }

    /// <summary>
    /// The brake stays in this state until a later call passes a different value.
    /// </summary>
    public void BikeHandBrake(bool handBraking)
    {
        bikeScript.brake = handBraking;
    }

    #endregion
}
