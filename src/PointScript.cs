/*
 * Reacts to trigger contacts by tag: checkpoint objects are hidden and their local position and
 * rotation saved to PlayerPrefs, and completion or failure triggers call GameplayScript once per
 * run.
 */
using UnityEngine;

public class PointScript : MonoBehaviour {
    /// <summary>
    /// Static, so shared by every instance; Start sets it to true and either end trigger clears it.
    /// </summary>
    public static bool over;
    public static GameObject lastCheckPoint;

	// Use this for initialization
	void Start () {
        over = true;
	}


    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Points")
        {
            lastCheckPoint = other.gameObject;
            other.gameObject.SetActive(false);

            // Keys end with MyVehicleManager.defaultVehicle, so each vehicle keeps its own saved
            // checkpoint, stored in local rather than world coordinates.
            PlayerPrefs.SetFloat("LastCheckpoint X" + MyVehicleManager.defaultVehicle, lastCheckPoint.transform.localPosition.x);
            PlayerPrefs.SetFloat("LastCheckpoint Y" + MyVehicleManager.defaultVehicle, lastCheckPoint.transform.localPosition.y);
            PlayerPrefs.SetFloat("LastCheckpoint Z" + MyVehicleManager.defaultVehicle, lastCheckPoint.transform.localPosition.z);

            PlayerPrefs.SetFloat("LastCheckpointRotation X" + MyVehicleManager.defaultVehicle, lastCheckPoint.transform.localEulerAngles.x);
            PlayerPrefs.SetFloat("LastCheckpointRotation Y" + MyVehicleManager.defaultVehicle, lastCheckPoint.transform.localEulerAngles.y);
            PlayerPrefs.SetFloat("LastCheckpointRotation Z" + MyVehicleManager.defaultVehicle, lastCheckPoint.transform.localEulerAngles.z);
        }

        if ((other.gameObject.tag == "Complete") && (over))
        {
            // Cleared before showing the result, so any later Complete or failed trigger is
            // ignored.
            over = false;

            other.gameObject.SetActive(false);
            FindObjectOfType<GameplayScript>().ShowGameComplete();
        }

        if ((other.gameObject.tag == "failed") && (over))
        {
            over = false;
            FindObjectOfType<GameplayScript>().ShowGameOver();
        }
    }


}
