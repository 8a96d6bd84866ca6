/*
 * Drives a bus selection screen that shows one model from Vehicles at a time. The current bus is
 * tracked by the 1-based currentBus, and the arrow buttons step through the buses with
 * wrap-around, each step publishing the number in the static vehicleNo. Ownership and cash are
 * kept in PlayerPrefs under "BusNStatus" and "UserCash". SelectButtonClicked either stores
 * "SelectedBus" and loads Level1 after two Invoke delays, or opens the buy flow. The buy dialogs
 * hide the arrows until a Yes, No or Ok handler closes them. Start writes status 1 for buses 1 to
 * 10 before anything reads those keys.
 */
#pragma warning disable 219
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BusSelectionScriptNew : MonoBehaviour {

    public Text cashText;
    public Text BusPriceText;

    public GameObject BuyButton;
    public GameObject Locked;
    public GameObject BuyDialog;
    public GameObject NotEnoughCashDialog;
    public GameObject leftButton;
    public GameObject rightButton;

    public GameObject VideoButton;
    public GameObject unlockAll;




    /// <summary>
    /// Order sets the bus numbers: bus n is Vehicles[n - 1], and Update and the arrow handlers
    /// treat Vehicles.Length as the highest bus number.
    /// </summary>
    public GameObject[] Vehicles;

    //Prices of the Buses
    public int[] busPrices;

    //current Bus
    int currentBus;

    void  Awake()
    {
        // Awake runs before Start, so a bus number left in the static vehicleNo from an earlier
        // visit is reset to 1 before this screen is used.
        vehicleNo = 1;           
    }
    /// <summary>
    /// Static, so it outlives scene loads; BusStatus overwrites it with each bus the arrows land
    /// on.
    /// </summary>
    public static int vehicleNo = 0;


    // Use this for initialization
    void Start()
    {

        //unlock allbuses
        currentBus = 1;
        // Writes status 1 for buses 1 to 10, so SelectButtonClicked finds each of those numbers
        // owned and goes straight to loading.
        Cheat();

        // Time.timeScale persists across scene loads, and the gameplay dialogs leave it at 0;
        // without this the scaled Invoke delays in SelectButtonClicked would never fire.
        Time.timeScale = 1;

        HideAllBuses();

        // Matches currentBus = 1, whose model is Vehicles[0].
        Vehicles[0].SetActive(true);
        // A missing UserCash key reads as 0.
        cashText.text = " " + PlayerPrefs.GetInt("UserCash");

    }

    // Update is called once per frame
    void Update()
    {
        // While the buy or not-enough-cash dialog is open the arrows stay hidden, so the bus can't
        // change under it.
        if (BuyDialog.activeSelf || NotEnoughCashDialog.activeSelf)
        {
            return;
        }

        if (currentBus == 1)
        {
            leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }

        // The arrows hide at the ends of the range, e.g. with 10 vehicles the right arrow is
        // hidden at bus 10 and the left one at bus 1.
        if (currentBus == Vehicles.Length)
        {
            rightButton.SetActive(false);
        }
        else
        {
            rightButton.SetActive(true);
        }

    }

    public void BackButtonClicked()
    {
        Application.LoadLevel("MainMenu");
    }

    public void LeftButtonClicked()
    {
        // Each branch shows the model one slot to the left, Vehicles[currentBus - 2]; branches
        // exist only for buses 2 to 10.
        if (currentBus == 1)
        {
            //Do Nothing

        }
        else if (currentBus == 2)
        {
            HideAllBuses();
            Vehicles[0].SetActive(true);

        }
        else if (currentBus == 3)
        {
            HideAllBuses();
            Vehicles[1].SetActive(true);
        }
        else if (currentBus == 4)
        {
            HideAllBuses();
            Vehicles[2].SetActive(true);
        }
        else if (currentBus == 5)
        {
            HideAllBuses();
            Vehicles[3].SetActive(true);
        }
        else if (currentBus == 6)
        {
            HideAllBuses();
            Vehicles[4].SetActive(true);
        }
        else if (currentBus == 7)
        {
            HideAllBuses();
            Vehicles[5].SetActive(true);
        }
        else if (currentBus == 8)
        {
            HideAllBuses();
            Vehicles[6].SetActive(true);
        }
        else if (currentBus == 9)
        {
            HideAllBuses();
            Vehicles[7].SetActive(true);
        }
        else if (currentBus == 10)
        {
            HideAllBuses();
            Vehicles[8].SetActive(true);
        }



        // currentBus moves after the model swap; from bus 1 it would wrap to Vehicles.Length,
        // though Update hides the left arrow there.
        if (currentBus == 1)
        {
            currentBus = Vehicles.Length;
        }
        else
        {
            currentBus--;

        }
        BusStatus(currentBus);

    }

    void HideAllBuses()
    {
        // Hiding every model first leaves exactly one visible once the caller activates its
        // choice.
        for (int i = 0; i < Vehicles.Length; i++)
        {
            Vehicles[i].SetActive(false);
        }
    }

    public void RightButtonClicked()
    {
        // Each branch shows Vehicles[currentBus], the model one slot to the right; branches exist
        // for buses 1 to 9.
        if (currentBus == 1)
        {
            HideAllBuses();
            Vehicles[1].SetActive(true);
        }
        else if (currentBus == 2)
        {
            HideAllBuses();
            Vehicles[2].SetActive(true);
        }
        else if (currentBus == 3)
        {
            HideAllBuses();
            Vehicles[3].SetActive(true);
        }
        else if (currentBus == 4)
        {
            HideAllBuses();
            Vehicles[4].SetActive(true);
        }
        else if (currentBus == 5)
        {
            HideAllBuses();
            Vehicles[5].SetActive(true);
        }
        else if (currentBus == 6)
        {
            HideAllBuses();
            Vehicles[6].SetActive(true);
        }
        else if (currentBus == 7)
        {
            HideAllBuses();
            Vehicles[7].SetActive(true);
        }
        else if (currentBus == 8)
        {
            HideAllBuses();
            Vehicles[8].SetActive(true);
        }
        else if (currentBus == 9)
        {
            HideAllBuses();
            Vehicles[9].SetActive(true);
        }


        // From the last bus it wraps to 1, e.g. 10 goes to 1, though Update hides the right arrow
        // at that bus.
        if (currentBus == Vehicles.Length)
        {
            currentBus = 1;
        }
        else
        {
            currentBus++;

        }
        BusStatus(currentBus);
    }

    void Cheat()
    {
        // The bound is fixed at 10 and does not follow Vehicles.Length.
        for (int i = 1; i <= 10; i++)
        {
            PlayerPrefs.SetInt("Bus" + i + "Status", 1);
        }
    }

    void BusStatus(int busNumber)
    {
        // Publishes the bus number through the static field so other scripts can read which bus
        // was last shown.
        vehicleNo = busNumber;
        if (busNumber != 1)
        {
            int busStatus = PlayerPrefs.GetInt("Bus" + busNumber + "Status");

            if (busStatus == 0)
            {
            }
            else if (busStatus == 1)
            {
            }


        }
        else if (busNumber == 1)
        {
        }




    }

    public void BuyButtonClicked()
    {
        //Check if Cash is Enough
        int UserCash = PlayerPrefs.GetInt("UserCash");
        // Prices start at bus 2: bus n costs busPrices[n - 2], e.g. bus 3 uses busPrices[1]. Bus 1
        // never gets here from SelectButtonClicked because it counts as owned.
        if (UserCash < busPrices[currentBus - 2])
        {
            NotEnoughCashDialog.SetActive(true);
            // Buy, lock and arrow buttons go away while a dialog is open, and Update returns early
            // meanwhile, so it doesn't bring the arrows back.
            HideLockedButtons();

        }
        else
        {
            BuyDialog.SetActive(true);
            HideLockedButtons();
        }
    }

    void HideLockedButtons()
    {
        BuyButton.SetActive(false);
        Locked.SetActive(false);
        leftButton.SetActive(false);
        rightButton.SetActive(false);
    }

    void ShowLockedButtons()
    {
        BuyButton.SetActive(true);
        Locked.SetActive(true);
        leftButton.SetActive(true);
        rightButton.SetActive(true);
    }

    public void OkButtonNotEnoughCash()
    {
        //Ok Clicked
        NotEnoughCashDialog.SetActive(false);
        ShowLockedButtons();

    }

    public void NoButtonClickedBuyDialog()
    {
        BuyDialog.SetActive(false);
        ShowLockedButtons();

    }

    public void YesButtonClickedBuyDialog()
    {
        BuyDialog.SetActive(false);
        // Only the arrows come back; BuyButton and Locked stay hidden after a purchase.
        leftButton.SetActive(true);
        rightButton.SetActive(true);

        // The bus is marked owned before cash is deducted, so a later SelectButtonClicked loads
        // the level for it.
        PlayerPrefs.SetInt("Bus" + currentBus + "Status", 1);

        //Minus the cash
        int UserCash = PlayerPrefs.GetInt("UserCash");
        UserCash -= busPrices[currentBus - 2];

        PlayerPrefs.SetInt("UserCash", UserCash);

        //Update Cash TExt
        cashText.text = UserCash.ToString();

    }

    public void nextButtonClicked()
    {

    }

    public void SelectButtonClicked()
    {


        // A missing key reads 0, which counts as not owned for every bus but bus 1.
        int busStatus = PlayerPrefs.GetInt("Bus" + currentBus + "Status");

        if (busStatus == 1 || currentBus == 1)
        {
            PlayerPrefs.SetInt("SelectedBus", currentBus);
            // Invoke runs on scaled time; LoadingImg waits another 0.5 s, so the level loads about
            // 1.5 s after the press.
            Invoke("LoadingImg", 1);
            return;
        }
        BuyButtonClicked();
    }

    void LoadingImg()
    {
        // Requires an active object named "Loading" that carries an Image.
        GameObject.Find("Loading").GetComponent<Image>().enabled = true;
        Invoke("LoadLevels", 0.5f);
    }

    void LoadLevels()
    {
        Application.LoadLevel("Level1");
    }

    public void VideoButtonClicked()
    {
        // Adds 500 cash as soon as an ad is ready, before Advertisement.Show is called and without
        // a result callback.
        if (Advertisement.IsReady())
        {
            int UserCash = PlayerPrefs.GetInt("UserCash");
            UserCash += 500;

            PlayerPrefs.SetInt("UserCash", UserCash);

            //Update Cash TExt
            cashText.text = UserCash.ToString();

            Advertisement.Show();
        }
    }

}
