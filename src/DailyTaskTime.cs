/*
 * Counts down to the next daily challenge, whose time is kept in PlayerPrefs as DateTime ticks
 * under "nextChallenge". Each frame it shows the remaining time, and it enables the attached
 * Button once that time has passed. DailyChallenge starts a new 24-hour window and disables the
 * button. play saves playing mode 2 and loads scene 1 while a slider shows loading progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Timers;

public class DailyTaskTime : MonoBehaviour
{
    DateTime current, next;
    public string nextrewardticks;
    bool once;
    public Text time;
    String remaining;

    //Loading
    public Slider loading_slider;
    public GameObject loading_screen;
    
    void Start()
    {
        // Keeps its own "nextChallenge" key, apart from LevelPanelScript's "nextReward", so the
        // challenge and the day timer do not move each other.
        if (PlayerPrefs.HasKey("nextChallenge"))
        {
            nextrewardticks = PlayerPrefs.GetString("nextChallenge");
            // The ticks are stored as a decimal string, so long.Parse turns them back into the
            // exact saved DateTime.
            next = new System.DateTime(long.Parse(nextrewardticks));
        }
        else
        {
            next = System.DateTime.Now.AddHours(24);
            nextrewardticks = next.Ticks + "";
            PlayerPrefs.SetString("nextChallenge", nextrewardticks);
        }
    }

    void Update()
    {

        current = System.DateTime.Now;
        remaining = ((next - current).ToString());
        // The first 9 characters of the TimeSpan text are kept. For example, 5 h 3 min 7.25 s
        // formats as "05:03:07.2500000" and shows as "05:03:07.".
        time.text = "Next Challenge In: " + remaining.Substring(0, 9);
        if (current >= next)
        {
            // This replaces the countdown text written just above in the same frame.
            time.text = "Time to play!";
            GetComponent<Button>().interactable = true;
        }
    }

    public void DailyChallenge()
    {
        once = true;

        next = System.DateTime.Now.AddHours(24);

        nextrewardticks = next.Ticks + "";
        PlayerPrefs.SetString("nextChallenge", nextrewardticks);

        GetComponent<Button>().interactable = false;
    }

    public void play()
    {
        PlayerPrefs.SetInt("PlayingMode",2);
        StartCoroutine(loading());
    }
    IEnumerator loading()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(1);
        loading_screen.SetActive(true);
        while (!operation.isDone)
        {
            // Unity's load progress only reaches 0.9 before the scene activates, so dividing by
            // 0.9 fills the slider. For example, 0.45 becomes 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            loading_slider.value = progress;
            Debug.Log(operation.progress);
            yield return null;
        }
    }
   
}
