/*
 * Runs the main menu. It switches between the main, settings and level-select panels, shows and
 * saves the chosen steering control, and opens store and share actions. The choice is saved as
 * "controlIndex". Start only restores the matching checkbox sprite, while ChooseControl also sets
 * the RCC_Settings steering flags. Start publishes the component through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuCanvas : MonoBehaviour
{
    /// <summary>
    /// This is set in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static MenuCanvas instance;

    #region UIPanels
    public GameObject MainMenuPanel;
    public GameObject SettingsPanel;
    public GameObject LevelSelectPanel;

    #endregion

    #region Settings
    // settings varaibles
    public Image UIBox;
    public Image SteeringBox;
    public Image AccelerometerBox;
    public Sprite CheckBoxSelect;
    public Sprite CheckBoxUnselect;
    #endregion





    void Start()
    {
        instance = this;

        initializeSettings();
    }

    private void initializeSettings()
    {
        // Only the selected box gets a sprite here, and RCC_Settings is not touched. A missing key
        // reads as 0, so the UI box is checked by default.
        switch (PlayerPrefs.GetInt("controlIndex"))
        {
            case 0:
                UIBox.sprite = CheckBoxSelect;
                break;
            case 1:
                SteeringBox.sprite = CheckBoxSelect;
                break;
            case 2:
                AccelerometerBox.sprite = CheckBoxSelect;
                break;
            default:
                break;
        }
    }


    void Update()
    {
    }

    public void Play()
    {
        // Play and LevelSelect do the same thing.
        LevelSelectPanel.SetActive(true);
        MainMenuPanel.SetActive(false);
    }

    public void Settings()
    {
        SettingsPanel.SetActive(true);
        MainMenuPanel.SetActive(false);
    }

    public void LevelSelect()
    {
        LevelSelectPanel.SetActive(true);
        MainMenuPanel.SetActive(false);
    }

    // Back to the main menu 
    public void backToMain()
    {
        // Both side panels are hidden, whichever one was open.
        SettingsPanel.SetActive(false);
        LevelSelectPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
    }




    public void ChooseControl(int controlIndex)
    {
        // Every box is cleared first, so only one shows as selected.
        uncheckAll();

        // 0 is on-screen controls with both RCC flags off, 1 is the steering wheel, and 2 is the
        // accelerometer. Any other index leaves every box unchecked and RCC unchanged, but it is
        // still saved.
        switch (controlIndex)
        {
            case 0:
                UIBox.sprite = CheckBoxSelect;
                RCC_Settings.Instance.useAccelerometerForSteering = false;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;
                break;
            case 1:
                SteeringBox.sprite = CheckBoxSelect;
                RCC_Settings.Instance.useAccelerometerForSteering = false;
                RCC_Settings.Instance.useSteeringWheelForSteering = true;
                break;
            case 2:
                AccelerometerBox.sprite = CheckBoxSelect;
                RCC_Settings.Instance.useAccelerometerForSteering = true;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;
                break;
            default:
                break;
        }

        PlayerPrefs.SetInt("controlIndex", controlIndex);
    }

    private void uncheckAll()
    {
        UIBox.sprite = CheckBoxUnselect;
        SteeringBox.sprite = CheckBoxUnselect;
        AccelerometerBox.sprite = CheckBoxUnselect;
    }

    public void share()
    {
        string shareSubject = "Share App";
        string shareMessage = "https://play.google.com/store/apps/details?id=" + Application.identifier;

        // Builds an Android ACTION_SEND intent through Unity's Java bridge, with a plain-text
        // subject and this app's store link. It wraps the intent in a chooser and starts it from
        // Unity's current activity, so this works only in an Android build.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction",
            intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),
            shareSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser =
            intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", chooser);
    }

    public void MoreGames()
    {
        // The market scheme opens a store search for the publisher named by
        // Application.companyName.
        Application.OpenURL("market://search?q=pub:" + Application.companyName);
    }

    public void RateUs()
    {
        // This opens the store page for this app's identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
