/*
 * Handlers for main-menu UI events. The volume slider is restored from PlayerPrefs on start, and
 * every change is applied globally and saved. Three steering choices each disable their own
 * button, enable the other two, save a code of 1, 2 or 3 under "controls" and set two steering
 * flags. Choosing a mission saves its number and shows its description, and play loads scene 1 in
 * the background behind a progress bar. Share, MoreGames and RateUs hand off to Android or store
 * URLs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Slider loading_slider;
    public GameObject loading_screen;
    public Slider s_vol;
    public Button tlt;
    public Button btns;
    public Button steer;
    public Button rbv_btn;

    public Text description;

    public void rbv()
    {
        // Only raises a static flag on AdCallerScript; nothing here acts on it.
        AdCallerScript.watch = true;
    }

    private void Start()
    {
        // Defaults to full volume (1) when no value has been saved.
        s_vol.value = PlayerPrefs.GetFloat("volume", 1);
    }


    private void Update()
    {
    }
    public void vol()
    {
        // AudioListener.volume is global, so the change affects every sound in every scene.
        AudioListener.volume = s_vol.value;
        PlayerPrefs.SetFloat("volume", s_vol.value);
    }
    public void steering()
    {
        steer.interactable = false;
        btns.interactable = true;
        tlt.interactable = true;
        
        // The saved codes are 1 for the steering wheel, 2 for on-screen buttons and 3 for tilt;
        // the mode is applied through both steering flags, and only one of them is true at a time.
        PlayerPrefs.SetInt("controls", 1);
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = true;


    }
    public void uibuttons()
    {
        steer.interactable = true;
        btns.interactable = false;
        tlt.interactable = true;
       
        PlayerPrefs.SetInt("controls", 2);
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;



    }
    public void tilt()
    {
        steer.interactable = true;
        btns.interactable = true;
        tlt.interactable = false;
       
        PlayerPrefs.SetInt("controls", 3);
        RCC_Settings.Instance.useAccelerometerForSteering = true;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;



    }

    /// <summary>
    /// Saves any number, but only 1 to 6 update the description text.
    /// </summary>
    public void levels(int i)
    {
        PlayerPrefs.SetInt("PlayingLevel", i);
        switch (i)
        {
            case 1:
                description.text = "Mission 1 Statement";
                break;
            case 2:
                description.text = "Mission 2 Statement";
                break;
            case 3:
                description.text = "Mission 3 Statement";
                break;
            case 4:
                description.text = "Mission 4 Statement";
                break;
            case 5:
                description.text = "Mission 5 Statement";
                break;
            case 6:
                description.text = "Mission 6 Statement";
                break;
        }
    }
    public void play()
    {
        StartCoroutine(loading());


    }

    IEnumerator loading()
    {

        // Loading starts before the loading screen is shown, and this coroutine only updates the
        // bar; the scene switches by itself once loading is done.
        AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(1);
        loading_screen.SetActive(true);

        while (!operation.isDone)
        {
            // Unity reports async loading progress only up to 0.9 until the scene activates, so
            // dividing by 0.9 lets the bar reach full; for example, 0.45 becomes 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
           

            loading_slider.value = progress;
            Debug.Log(operation.progress);
           
            yield return null;

        }



    }
    public void share()
    {
        Debug.Log(Application.identifier);
        string message = "Share App";
       

            string storeLink = "https://play.google.com/store/apps/details?id=" +Application.identifier;
            // Builds an Android ACTION_SEND plain-text intent with the store link through JNI
            // classes, so this works only on an Android device.
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), message);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), storeLink);
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // Start the Activity
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
            currentActivity.Call("startActivity", jChooser);        
    }

    public void MoreGames()
    {
        // The market: scheme opens the device's store app, searching by the app's company name.
        Application.OpenURL("market://search?q=pub:" + Application.companyName);
    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
