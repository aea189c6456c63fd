/*
 * Drives the main menu. Start sets up the ad banner and the interstitial. Escape opens an exit
 * dialog, and Update hides the play and more-apps buttons while that dialog is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{

    public GameObject exitDialog;
    public GameObject playbutton;
    public GameObject moreAppsbutton;
    public Button RemoveAdButton;
    // Use this for initialization
    void Start()
    {
        // A stored flag of 1 hides the remove-ad button; a missing key defaults to 0.
        if (PlayerPrefs.GetInt(MoPubAds._RemoveAdPrefs, 0) == 1)
        {
            RemoveAdButton.gameObject.SetActive(false);
        }
        MoPubAds.initBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);
        MoPubAds.loadAd(MoPubAds._interstitialOnStartId);
        MoPubAds.showBanner(MoPubAds._bannerAdUnitId);
    }
    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
            exitDialog.SetActive(true);
        }
        // Runs every frame, so the interstitial show call repeats for as long as the dialog stays
        // open.
        if (exitDialog.activeSelf)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);
            playbutton.SetActive(false);
            moreAppsbutton.SetActive(false);
        }
        else
        {
            playbutton.SetActive(true);
            moreAppsbutton.SetActive(true);
        }

    }

    public void OnPlayClick()
    {
        MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        Application.LoadLevel("LevelSelection");
    }

    public void OnMoreAppsButtonClick()
    {
        Application.OpenURL("market://search?q=pub:Sample+Game+Maker");
        Debug.Log(" MoreApps button Clicked");
    }

    public void OnYesButton()
    {
        Time.timeScale = 1.0f;
        Debug.Log("Application Quit");
        Application.Quit();
    }

    public void OnNoButton()
    {
        // Closing the dialog lets the next Update bring the play and more-apps buttons back.
        exitDialog.SetActive(false);
    }
}
