/*
 * Runs the day and level selection panel, with progress kept in PlayerPrefs. "DaysLock" holds the
 * highest unlocked day, "LevelsLockOnDay<n>" holds the highest unlocked level of day n, and
 * "nextReward" holds the tick time of the next free day unlock. Start loads or creates that
 * deadline, restores the saved day and level, and refreshes the lock images. Each frame, Update
 * grants one more day after a rewarded ad or when the deadline passes, reschedules the deadline,
 * and otherwise shows the countdown. Day buttons call DaySelection, and level buttons call
 * LevelSelection, which saves the choice and loads the "Game" scene.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelPanelScript : MonoBehaviour
{
    public GameObject[] DaySelectImages;
    public GameObject[] DayLockImages;
    public GameObject[] LevelLockImages;
    private int CurrentDay, CurrentLevel;

    private DateTime current, next;

    // Time for reward
    public string nextrewardticks;


    //Mcanvas controler
    private bool once;
    public Text time;
    public GameObject dayPanel;
    bool timedUnlockDone;

    //Rewardd buttom
    public Button rbv;

    /*****************************************Controllers**********************************************/

    // Start is called before the first frame update
    void Start()
    {
        // Notification star
        NotificationExample.notify.NotifyDay(3);


        timedUnlockDone = false;

        if (PlayerPrefs.HasKey("nextReward"))
        {
            nextrewardticks = PlayerPrefs.GetString("nextReward");
            next = new System.DateTime(long.Parse(nextrewardticks));
        }
        else
        {
            next = System.DateTime.Now.AddHours(24);
            nextrewardticks = next.Ticks + "";
            // This runs only when no deadline exists yet. With "DaysLock" missing it reads 0, so
            // the notice is for day 1.
            NotificationExample.notify.NotifyNewDay(PlayerPrefs.GetInt("DaysLock") + 1);

            PlayerPrefs.SetString("nextReward", nextrewardticks);
        }

        unselectAllDays();

        CurrentDay = PlayerPrefs.GetInt("PlayingDay");
        CurrentLevel = PlayerPrefs.GetInt("PlayingLevelPlayingDay");
        DaySelection(CurrentDay);
        SetDayLocks();
        SetLevelLocksOnDay(CurrentDay);
    }

    // Update is called once per frame
    void Update()
    {
        
        if (AdCallerScript.watched == true)
        {
            // The flag is cleared first, so one watched ad grants exactly one day.
            AdCallerScript.watched = false;
            //Here the reward granted (Unlock day challenge)
            UnlockNextDay();
            SetDayLocks();
            
            // After an ad, the next free unlock is set 24 minutes ahead, while the timed path
            // below uses 24 hours.
            nextrewardticks = System.DateTime.Now.AddMinutes(24).Ticks + "";
            // Parsing back the same tick string keeps the field and the stored value identical.
            next = new System.DateTime(long.Parse(nextrewardticks));
            PlayerPrefs.SetString("nextReward", nextrewardticks);
        }

        if (AdCallerScript.availibleVideo)
        {
            // The reward-video button is visible only while AdCallerScript reports a video is
            // available.
            rbv.gameObject.SetActive(true);
        }
        else
        {
            rbv.gameObject.SetActive(false);
        }


        current = System.DateTime.Now;

        // timedUnlockDone limits the timed unlock to once per scene load. Later frames fall into
        // the countdown branch.
        if (
            current >= next
            && !timedUnlockDone
        )
        {
            //here the reward granted (Unlock day challenge)
            UnlockNextDay();
            timedUnlockDone = true;
            SetDayLocks();

            time.text = "Next Reward In: 00:00:00";

            nextrewardticks = System.DateTime.Now.AddHours(24).Ticks + "";
            next = new System.DateTime(long.Parse(nextrewardticks));
            PlayerPrefs.SetString("nextReward", nextrewardticks);
        }
        else
        {
            string s = (next - current).ToString();
            // The first 8 characters give hh:mm:ss. For example, "05:03:07.2500000" shows as
            // "05:03:07".
            time.text = s.Substring(0, 8);
        }
    }

    /*****************************************Controllers**********************************************/
    public void DaySelection(int dayIndex)
    {
        // A missing key reads as 0, so on first run only day 0 is selectable.
        int days = PlayerPrefs.GetInt("DaysLock");
        //COlouring the  day block that is selected on the screen
        if (dayIndex <= days)
        {
            // Selects an unlocked day: clears every highlight, saves the day, reads it back into
            // CurrentDay, highlights it and shows that day's level locks.
            unselectAllDays();
            PlayerPrefs.SetInt("PlayingDay", dayIndex);
            CurrentDay = PlayerPrefs.GetInt("PlayingDay");
            DaySelectImages[dayIndex].SetActive(true);
            SetLevelLocksOnDay(dayIndex);
        }
        else if (dayIndex == days + 1)
        {
            // Only the first locked day opens the unlock panel. With DaysLock 2, days 0 to 2 are
            // selectable, day 3 opens dayPanel, and day 4 or later only logs.
            dayPanel.SetActive(true);
            Debug.Log("next Level to unlock");
        }
        else
        {
            Debug.Log("This day is lock");
        }
    }

    public void LevelSelection(int levelIndex)
    {
        // Levels up to the saved value for the current day are playable. A missing key reads as 0,
        // so only level 0 is playable.
        if (levelIndex <= PlayerPrefs.GetInt("LevelsLockOnDay" + CurrentDay))
        {
            unselectAllDays();
            PlayerPrefs.SetInt("PlayingLevelPlayingDay", levelIndex);
            CurrentLevel = PlayerPrefs.GetInt("PlayingLevelPlayingDay");
            Debug.Log("Level: " + CurrentLevel + ", Day: " + CurrentDay);
            // LevelManager reads "PlayingLevelPlayingDay" to show the chosen level.
            SceneManager.LoadScene("Game");
        }
    }


    private void unselectAllDays()
    {
        for (int i = 0; i < DaySelectImages.Length; i++)
        {
            DaySelectImages[i].SetActive(false);
        }
    }

    public void LockEveryLevel()
    {
        // Seven days, 0 to 6, are set. A value of 0 still leaves level 0 open, because
        // SetLevelLocksOnDay unlocks indices 0 through the value.
        for (int i = 0; i < 7; i++)
        {
            PlayerPrefs.SetInt("LevelsLockOnDay" + i, 0);
        }
        SetDayLocks();
        SetLevelLocksOnDay(CurrentDay);
    }

    public void UnlockEveryLevel()
    {
        for (int i = 0; i < 7; i++)
        {
            // 4 is the last of the five level slots, so every level of every day opens.
            PlayerPrefs.SetInt("LevelsLockOnDay" + i, 4);
        }
        SetDayLocks();
        SetLevelLocksOnDay(CurrentDay);
    }

    private void SetDayLocks()
    {
        // Lock images are only hidden here, never shown again. DayLockImages needs an entry for
        // each index from 0 to 6.
        if (PlayerPrefs.GetInt("DaysLock") < 7)
        {
            int UnlockedDays = PlayerPrefs.GetInt("DaysLock");
            for (int i = 0; i <= UnlockedDays; i++)
            {
                DayLockImages[i].SetActive(false);
            }
        }
    }

    private void SetLevelLocksOnDay(int dayIndex)
    {
        for (int i = 0; i <= 4; i++)
        {
            // All five level locks are shown first, then indices 0 to the saved value are hidden.
            // A value of 2 opens levels 0, 1 and 2.
            LevelLockImages[i].SetActive(true);
        }

        int UnlockedLevels = PlayerPrefs.GetInt("LevelsLockOnDay" + dayIndex);
        for (int i = 0; i <= UnlockedLevels; i++)
        {
            LevelLockImages[i].SetActive(false);
        }
    }

    public void UnlockNextDay()
    {
        // DaysLock never goes past 7.
        if (PlayerPrefs.GetInt("DaysLock") < 7)
        {
            PlayerPrefs.SetInt("DaysLock", PlayerPrefs.GetInt("DaysLock") + 1);
        }
    }

    public void day_unlock_video()
    {
        // Only raises AdCallerScript.watch. The reward comes back later through
        // AdCallerScript.watched, which Update handles.
        AdCallerScript.watch = true;
    }
}
