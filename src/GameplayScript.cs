/*
 * Runs one gameplay level. Awake moves the selected vehicle to a checkpoint saved in PlayerPrefs
 * for its vehicle type, and Start clears the static game flags and hides GameButtons. Failure and
 * completion each run a chain of Invoke calls (result image, wait image, interstitial, dialog)
 * spaced about a second apart. The last step of each chain sets timeScale to 0, so the chain must
 * start while time is running. A rewarded ad moves the vehicle back to PointScript.lastCheckPoint
 * only when the ad finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameplayScript : MonoBehaviour {

	public GameObject[] GameButtons;
	public static bool isGameStarted;
    public static bool isGameComplete;

    public Text TimeText;
    public float LevelTime;
    float currentTime;

    public GameObject GameCompleteDialog;
    public GameObject GameFailDialog;
    public GameObject pausedialouge;
    public GameObject waitImg;
    public GameObject internetImg;
    //Pause
    public static bool isGamePaused;

    void Awake()
    {
        // Keys carry the vehicle type as a suffix, so each type keeps its own checkpoint.
        float x = PlayerPrefs.GetFloat("LastCheckpoint X" + MyVehicleManager.defaultVehicle);
        float y = PlayerPrefs.GetFloat("LastCheckpoint Y" + MyVehicleManager.defaultVehicle);
        float z = PlayerPrefs.GetFloat("LastCheckpoint Z" + MyVehicleManager.defaultVehicle);

        float rotY = PlayerPrefs.GetFloat("LastCheckpointRotation Y" + MyVehicleManager.defaultVehicle);
        float rotZ = PlayerPrefs.GetFloat("LastCheckpointRotation Z" + MyVehicleManager.defaultVehicle);


        // Missing keys read 0, so a saved position with any coordinate exactly 0 is treated as no
        // checkpoint.
        if (x != 0 && y != 0 && z != 0)
        {
            // Placed 2 units above the saved point; only the saved Y and Z angles are kept, with X
            // set to 0.
            MyVehicleManager.SelectedPlayer.transform.localPosition = new Vector3(x, y + 2, z);
            MyVehicleManager.SelectedPlayer.transform.localEulerAngles = new Vector3(0, rotY, rotZ);
        }
    }

	// Use this for initialization
    

    Transform lastcheckpoint;
	void Start () {

        isGameStarted = false;
        isGameComplete = false;
        isGamePaused = false;

		HideGameButtons ();


        currentTime = LevelTime;

    }

	public void HideGameButtons()
	{
		foreach (var item in GameButtons) {

			item.SetActive (false);
		}
	}
	public void ShowGameButtons()
	{
		foreach (var item in GameButtons) {

			item.SetActive (true);
		}
	}

	public void PauseClicked()
	{
        pausedialouge.SetActive(true);

        isGamePaused = true;

        // Shows a Unity ad if one is ready, otherwise the interstitial of the component found in
        // the scene; FindObjectOfType returns null when there is none.
        if (Advertisement.IsReady())
            Advertisement.Show();
        else
        {
         GoogleMobileAdsDemoScript mScript = FindObjectOfType<GoogleMobileAdsDemoScript>();
        mScript.ShowInterstitial();
        }

        // timeScale 0 freezes physics and scaled timers until a handler sets it back.
        Time.timeScale = 0;
    }

    public void ResetVehicleFunctoin()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // HandleShowResult receives how the ad ended; only Finished resets the vehicle.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
		else {
			// Without a ready rewarded ad, internetImg is shown for one second instead.
			StartCoroutine (CheckInternet ());
		}
    }
		
	IEnumerator CheckInternet() {
		// WaitForSeconds uses scaled time, so timeScale is forced to 1 first; at 0 the image would
		// never be hidden.
		Time.timeScale = 1;
			internetImg.SetActive(true);
		yield return new WaitForSeconds (1);
			internetImg.SetActive(false);
	}
    
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                ResetVehicle();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
   
	public void ResetVehicle()
	{
        print("RESSERERERERE");
        Time.timeScale = 1;

        // GameObject.Find returns only active objects, so an object named GameOver must be active
        // when this runs.
        GameObject.Find("GameOver").SetActive(false);

        Rigidbody rb = MyVehicleManager.SelectedPlayer.GetComponent<Rigidbody>();
        // Puts the vehicle upright on the checkpoint's Y heading, 1.6 units above it, and zeroes
        // both velocities so it doesn't keep its momentum.
        rb.MoveRotation(Quaternion.Euler(0, PointScript.lastCheckPoint.transform.eulerAngles.y, 0));

        rb.MovePosition(PointScript.lastCheckPoint.transform.position + Vector3.up * 1.6f);

        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        PointScript.over = true;
    }
    public void ResetVehicleAKWari()
    {
        print("RESSERERERERE");
        Time.timeScale = 1;


        Vector3 currentAngles = MyVehicleManager.SelectedPlayer.transform.localEulerAngles;

        Rigidbody rb = MyVehicleManager.SelectedPlayer.GetComponent<Rigidbody>();
        // Turns 10 degrees about Y from the current heading, drops pitch and roll, then lifts the
        // vehicle 1.6 units where it stands.
        rb.MoveRotation(Quaternion.Euler(0, currentAngles.y + 10f, 0));

        rb.MovePosition(rb.position + Vector3.up * 1.6f);

        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    public void ShowGameOver()
    {
        GameObject.Find("FailedIMG").GetComponent<Image>().enabled = true;
        // Set on failure as well, so the flag marks the level as ended either way.
        isGameComplete = true;
        HideGameButtons();
        GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("LevelFailsound").GetComponent<AudioSource>().Play();
        // Failure chain: result image for 1 s, wait image for 1 s, interstitial, then the dialog
        // 0.7 s later, all on scaled time.
        Invoke("Wait_Img_Fun",1f);
    }
    void Wait_Img_Fun()
    {
        waitImg.SetActive(true);
        GameObject.Find("FailedIMG").GetComponent<Image>().enabled = false;
        Invoke("ShowAdGameOver", 1f);
    }
    void ShowAdGameOver()
    {
        GoogleMobileAdsDemoScript mScript = FindObjectOfType<GoogleMobileAdsDemoScript>();
        mScript.ShowInterstitial();
        Invoke("GameOVER_Dialouge", 0.7f);
    }
    void GameOVER_Dialouge()
    {
        waitImg.SetActive(false);
        GameFailDialog.SetActive(true);
        // Play is frozen only once the dialog is up, because freezing earlier would stall the
        // scaled Invoke chain.
        Time.timeScale = 0;
    }
	public void ShowGameComplete()
	{
        GameObject.Find("ComplteIMG").GetComponent<Image>().enabled = true;
        int SelectedMission = PlayerPrefs.GetInt("SelectedMode");

        // Level counts are kept per mode from SelectedMode; both default to 1 when unset.
        int totalLevels=  PlayerPrefs.GetInt("totalLevels" + SelectedMission, 1);
        int CurrentLevel = PlayerPrefs.GetInt("CurrentLevel" + SelectedMission, 1);

        //Add 1000 cash on mission complete
        int userCash = PlayerPrefs.GetInt("UserCash");
        userCash += 1000;
        PlayerPrefs.SetInt("UserCash", userCash);

        // Only clearing the highest unlocked level unlocks another, e.g. CurrentLevel 3 with
        // totalLevels 3 stores 4; replaying a lower level only earns the cash.
        if (CurrentLevel == totalLevels)
        {
            totalLevels = totalLevels + 1;
            PlayerPrefs.SetInt("totalLevels" + SelectedMission, totalLevels);
        }
        isGameComplete = true;

        HideGameButtons();
        GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();

        Invoke("Wait_Img_Fun2", 1f);

    }

    void Wait_Img_Fun2()
    {
        waitImg.SetActive(true);
        GameObject.Find("ComplteIMG").GetComponent<Image>().enabled = false;
        Invoke("ShowADGameComplete", 1f);
    }

    void ShowADGameComplete()
    {
        GoogleMobileAdsDemoScript mScript = FindObjectOfType<GoogleMobileAdsDemoScript>();
        mScript.ShowInterstitial();
        Invoke("GameComplete_Dialouge", 0.7f);
    }
    void GameComplete_Dialouge()
    {
        waitImg.SetActive(false);
        GameCompleteDialog.SetActive(true);
        Time.timeScale = 0;
    }

	
	string ToMinuteSeconds(float time){
		
		// Truncates to whole seconds, e.g. 125.7 gives 2 and 5 and returns "2 : 05".
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;
		
		if (seconds < 10) {
			return minutes + " : 0"+ seconds ;
		} else {
			return minutes + " : " + seconds ;
		}
	}

    //Pause Buttons
	public void pausebuttonclicked(){

        Time.timeScale = 0;

        // A persistent counter that shows an interstitial on even counts, i.e. on every other
        // pause, starting with the first because the default is 0.
        int adCallCount = PlayerPrefs.GetInt("AdCallNo", 0);
        if (adCallCount % 2 == 0)
        {
            print("Call to unity ad");
            GoogleMobileAdsDemoScript mScript = FindObjectOfType<GoogleMobileAdsDemoScript>();
            mScript.ShowInterstitial();

        }
        else 
        {
        }
        adCallCount++;
        PlayerPrefs.SetInt("AdCallNo", adCallCount);
		pausedialouge.SetActive(true);
	}
}
