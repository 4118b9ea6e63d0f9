/*
 * Drives a bus-selection menu for four buses, turning bus unlocks and player cash kept in
 * PlayerPrefs into the visible lock, price, buy and arrow controls. The fields Bus5 to Bus8 are
 * the models for buses 1 to 4; the arrow handlers swap which one is active and change currentBus.
 * Update then glides the camera toward that bus's slot. BusStatus refreshes the lock, buy button
 * and price text after every change. Buying, selecting and rewarded-ad handlers read and write the
 * same "UserCash" and "Bus{n}Status" keys, so the cash label is rewritten after each change.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BusSelectionScriptNew : MonoBehaviour
{
    public Text cashText;
    public GameObject BuyButton;
    public GameObject Locked;
    /// <summary>
    /// Prices for buses 2 to 4 only: bus n uses index n-2, because bus 1 is always unlocked.
    /// </summary>
    public int[] busPrices;
    public Text BusPriceText;
    public GameObject BuyDialog;
    public GameObject NotEnoughCashDialog;
    public GameObject leftButton, rightButton;
    public GameObject VideoButton;
    public GameObject Bus5,Bus6,Bus7,Bus8;


    public Transform Cam;
    public static bool inBusSelection = false;
    /// <summary>
    /// One-based bus number from 1 to 4. Code subtracts 1 from it to index the camera arrays and 2
    /// to index busPrices.
    /// </summary>
    int currentBus =0;
    /// <summary>
    /// Camera target per bus, indexed by currentBus-1. For example, bus 3 aims at x -2022.2 and z
    /// -190.6, so the buses sit 20 units apart along x.
    /// </summary>
    float[] myzval = new float[4] { -190.6f, -190.6f, -190.6f, -190.6f };

    float[] myxval = new float[4] { -2062.2f, -2042.2f, -2022.2f, -2002.2f };
    public GameObject unlockAll;

    void Awake()
    {
        // GetInt returns 0 when the key has never been written, so a new player sees 0.
        cashText.text = " " + PlayerPrefs.GetInt("UserCash");
    }
	void Start ()
    {
        // Starts on bus 1, whose model is Bus5, so the camera arrays and the lock display begin
        // from a valid state.
        currentBus = 1;
        // Restores normal time in case an earlier screen left the game paused.
        Time.timeScale = 1;
        Bus5.SetActive(true);
        if (PlayerPrefs.GetInt("InAppDone", 0) == 1)
        {
            UnLockEveryThing();
        }
    }

    /// <summary>
    /// Marks buses 2 to 4 as owned, then calls BusStatus so the current bus's lock and price
    /// disappear straight away.
    /// </summary>
    public void UnLockEveryThing()
    {

        PlayerPrefs.SetInt("Bus2Status", 1);
        PlayerPrefs.SetInt("Bus3Status", 1);
        PlayerPrefs.SetInt("Bus4Status", 1);
        BusStatus(currentBus);
        if (unlockAll)
        {
            unlockAll.SetActive(false);
        }
        else if (unlockAll != null)
        {

            GameObject.Find("unlockall").SetActive(false);
        }
    }
	// Update is called once per frame
	void Update ()
    {
        // The arrows are re-evaluated every frame, so the left arrow is hidden on bus 1 and the
        // right arrow on bus 4.
        if (currentBus == 1)
        {
            leftButton.SetActive(false);

        }
        else
        {
            leftButton.SetActive(true);
        }
        if (currentBus == 4)
        {
            rightButton.SetActive(false);

        }
        else
        {
            rightButton.SetActive(true);
        }
        // Uses the default ad placement to decide visibility, while VideoButtonClicked checks the
        // "rewardedVideo" placement.
        if (Advertisement.IsReady())
        {
            VideoButton.SetActive(true);
        }
        else
        {
            VideoButton.SetActive(false);
        }
        // SmoothStep clamps t to 0..1, so at 60 fps t is about 0.17 and each frame moves the
        // camera part of the remaining distance. The camera eases in rather than snapping.
        Cam.transform.localPosition = new Vector3(Mathf.SmoothStep(Cam.transform.localPosition.x, myxval[currentBus - 1], Time.deltaTime *10) , Cam.transform.localPosition.y, Mathf.SmoothStep(Cam.transform.localPosition.z, myzval[currentBus -1], Time.deltaTime * 10));
    }

    public void BackButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

        // Hides every menu panel, then shows panel 0 of MainMenuScriptNew's controls.
        foreach( GameObject g in FindObjectOfType<MainMenuScriptNew>().controls)
        {
            g.SetActive(false);
        }

       FindObjectOfType<MainMenuScriptNew>().controls[0].SetActive(true);
    }

    public void LeftButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        HideAllBuses();
        // Activates the model of the previous bus (one number lower). Bus 1 wraps to bus 4, whose
        // model is Bus8.
        if (currentBus == 1)
        {
            Bus8.SetActive(true);
        }
        else if (currentBus == 2)
        {
            Bus5.SetActive(true);
        }
        else if (currentBus == 3)
        {
            Bus6.SetActive(true);
        }
        else if (currentBus == 4)
        {
            Bus7.SetActive(true);
        }
        if (currentBus == 1)
        {
            currentBus = 4;
        }
        else
        {
            currentBus--;
        }
        BusStatus(currentBus);
    }

    void HideAllBuses()
    {
        Bus5.SetActive(false);
        Bus6.SetActive(false);
        Bus7.SetActive(false);
        Bus8.SetActive(false);
    }
    public void RightButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        HideAllBuses();
        // Activates the model of the next bus, wrapping from bus 4 back to bus 1 (Bus5).
        if (currentBus == 1)
        {
            Bus6.SetActive(true);
        }
        else if (currentBus == 2)
        {
            Bus7.SetActive(true);
        }
        else if (currentBus == 3)
        {
            Bus8.SetActive(true);
        }
        else if (currentBus == 4)
        {
            Bus5.SetActive(true);
        }
        if (currentBus == 4)
        {
            currentBus = 1;
        }
        else
        {
            currentBus++;
        }
        BusStatus(currentBus);
    }

    void BusStatus(int busNumber)
    {
        // A missing key reads as 0, so any bus never bought shows as locked. A status other than 0
        // or 1 leaves the display unchanged.
        if (busNumber!=1)
        {
            int status = PlayerPrefs.GetInt("Bus" + busNumber + "Status");
            if (status == 0)
            {
                Locked.SetActive(true);
                BuyButton.SetActive(true);
                // For example, bus 3 shows busPrices[1] followed by "XP".
                BusPriceText.text = busPrices[busNumber-2] + "XP";
            }
            else if(status == 1)
            {
                HideLockAndResetPriceAfterInApp();
            }
        }
        else if(busNumber == 1)
        {
            HideLockAndResetPriceAfterInApp();
        }
    }

    /// <summary>
    /// Clears the lock icon, buy button and price text for a bus that is owned, or that is bus 1.
    /// </summary>
    void HideLockAndResetPriceAfterInApp()
    {
        if (Locked)
        {
            Locked.SetActive(false);
        }
        else if (Locked != null)
        {

            GameObject.Find("locked").SetActive(false);
        }
        if (BuyButton)
        {
            BuyButton.SetActive(false);
        }
        else if(BuyButton != null)
        {
            GameObject.Find("Buy").SetActive(false);
        }
        if (BusPriceText)
        {
            BusPriceText.text = string.Empty;
        }
        else if(BusPriceText != null)
        {
            GameObject.Find("BusPrice").GetComponent<Text>().text = string.Empty;
        }
    }

    
    public void BuyButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        int cash = PlayerPrefs.GetInt("UserCash");

        // Only reached for a locked bus, which is never bus 1, so currentBus-2 is at least 0. The
        // price check here decides which dialog appears.
        if (cash >= busPrices[currentBus-2])
        {
            BuyDialog.SetActive(true);
            // Hides the lock and the arrows while a dialog is open. The matching Ok and No
            // handlers show them again.
            HideLockedButtons();
        }
        else
        {
            NotEnoughCashDialog.SetActive(true);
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
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        NotEnoughCashDialog.SetActive(false);
        ShowLockedButtons();
    }
    public void NoButtonClickedBuyDialog()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        BuyDialog.SetActive(false);
        ShowLockedButtons();
    }
    /// <summary>
    /// Completes a purchase already checked against cash in BuyButtonClicked: it stores the unlock,
    /// subtracts the price and rewrites the label.
    /// </summary>
    public void YesButtonClickedBuyDialog()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        BuyDialog.SetActive(false);
        leftButton.SetActive(true);
        rightButton.SetActive(true);
        PlayerPrefs.SetInt("Bus" + currentBus + "Status", 1);
        int cash = PlayerPrefs.GetInt("UserCash");
        cash = cash - busPrices[currentBus-2];
        PlayerPrefs.SetInt("UserCash", cash);
        cashText.text = cash + string.Empty;
    }

    public void nextButtonClicked()
    {

    }
    public void SelectButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        int busStatus = PlayerPrefs.GetInt("Bus" + currentBus + "Status");

        // Bus 1 can be selected without a stored status. Any other bus that is not owned goes to
        // the buy flow.
        if (busStatus == 1 || currentBus == 1)
        {
            PlayerPrefs.SetInt("SelectedBus", currentBus);
            currentlevel = PlayerPrefs.GetInt("CurrentLevel");
            GameObject.Find("Loading").GetComponent<Image>().enabled = true;
            // The string must match the loadingFalse method name. The loading image is hidden 0.8
            // seconds later.
            Invoke("loadingFalse", 0.8f);
            foreach (GameObject g in FindObjectOfType<MainMenuScriptNew>().controls)
            {
                g.SetActive(false);
            }

            // Switches the menu to panel 2 of MainMenuScriptNew's controls after saving
            // SelectedBus.
            FindObjectOfType<MainMenuScriptNew>().controls[2].SetActive(true);
        }
        else
        {
            BuyButtonClicked();
        }
    }

    public void loadingFalse()
    {
        GameObject.Find("Loading").GetComponent<Image>().enabled = false;
    }
   void loadlevel()
    {
        Application.LoadLevel("LevelSelection");
    }

    void showad()
    {
    }

    int currentlevel;





    public void VideoButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            // Only a fully watched ad adds 500 to the stored cash. Skipped or failed ads change
            // nothing.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                int cash = PlayerPrefs.GetInt("UserCash");
                cash += 500;
                PlayerPrefs.SetInt("UserCash", cash);
                cashText.text = cash + string.Empty;
                break;
        }
    }
}
