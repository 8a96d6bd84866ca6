/*
 * Lets this object's spline movement play only on the first launch; later launches, or a call to
 * CloseCamera, activate the gameplay objects and turn this object off.
 */
using UnityEngine;
using SWS;

public class CloseCameraScript : MonoBehaviour
{
    
    public GameObject MainCamera;
    public GameObject Gameplay;
    public GameObject gameScenerio;
    public GameObject VehicleManager;
    public GameObject Controls;
    public GameObject objective;
    public GameObject skip;
    //Start is called before the first frame update
    void Start()
    {
        // A missing "FirstTime" key reads as 0, so only the first launch stores 1 and leaves the
        // movement running.
        if (PlayerPrefs.GetInt("FirstTime") == 0)
        {
            PlayerPrefs.SetInt("FirstTime", 1);
        }
        else
        {
            CloseCamera();
        }


    }

    public void CloseCamera(){
        print("CLASEEE");
        objective.SetActive(true);
        Controls.SetActive(true);
        VehicleManager.SetActive(true);
        MainCamera.SetActive(true);
        Gameplay.SetActive(true);
        gameScenerio.SetActive(true);
        GetComponent<splineMove>().enabled = false;
        // The method keeps running after its own object is deactivated, so the skip object is
        // still hidden.
        gameObject.SetActive(false);
        skip.SetActive(false);
    }
}
