/*
 * Drives the menu scene with Program.Start and click, slide and wait commands, checking panel
 * activity, button interactable flags, checkbox sprite names, RCC_Settings flags, saved
 * PlayerPrefs keys and what the stubs print (Android calls, OpenURL, notifications). Calling
 * Program.Start a second time in a test shows what the menu restores from saved keys. Countdown
 * deadlines are stored as DateTime tick strings, and tests move one a second into the past to make
 * it expire on the next start.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : ExampleTest
{
    /// <summary>
    /// activeSelf reads the object's own flag, so a child of an inactive panel can still count as
    /// active here.
    /// </summary>
    static bool Active(string name)
    {
        return Get(name).activeSelf;
    }

    static bool Interactable(string name)
    {
        return Get(name).GetComponent<Button>().interactable;
    }

    /// <summary>
    /// Sprite names of the three checkboxes in the order UI buttons, steering wheel, accelerometer,
    /// matching control indices 0, 1 and 2.
    /// </summary>
    static string[] Boxes()
    {
        return new[] { "UIBox", "SteeringBox", "AccelerometerBox" }.Select(b => Get(b).GetComponent<Image>().sprite.name).ToArray();
    }

    [Fact]
    public void MainMenuButtonsSwitchPanels()
    {
        Program.Start();
        Run("click MenuCanvas Play");
        Assert.True(Active("LevelSelectPanel") && !Active("MainMenuPanel"));
        Run("click MenuCanvas backToMain", "click MenuCanvas Settings");
        Assert.True(Active("SettingsPanel") && !Active("LevelSelectPanel") && !Active("MainMenuPanel"));
        Run("click MenuCanvas backToMain", "click MenuCanvas LevelSelect");
        Assert.True(Active("LevelSelectPanel") && !Active("SettingsPanel"));
        Run("click MenuCanvas backToMain");
        Assert.True(Active("MainMenuPanel") && !Active("LevelSelectPanel"));
    }

    [Fact]
    public void SteeringModeChecksOneBoxSetsTheFlagsAndIsRestored()
    {
        Program.Start();
        // With empty PlayerPrefs control index 0 is shown, so the UI box is checked.
        Assert.Equal(new[] { "CheckBoxSelect", "CheckBoxUnselect", "CheckBoxUnselect" }, Boxes());
        Run("click MenuCanvas ChooseControl 2");
        Assert.Equal(new[] { "CheckBoxUnselect", "CheckBoxUnselect", "CheckBoxSelect" }, Boxes());
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering);
        Run("click MenuCanvas ChooseControl 1");
        Assert.True(!RCC_Settings.Instance.useAccelerometerForSteering && RCC_Settings.Instance.useSteeringWheelForSteering);
        // Restarting proves index 1 was saved and is restored.
        Program.Start();
        Assert.Equal(new[] { "CheckBoxUnselect", "CheckBoxSelect", "CheckBoxUnselect" }, Boxes());
        Run("click MenuCanvas ChooseControl 0");
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering || RCC_Settings.Instance.useSteeringWheelForSteering);
        // Index 5 matches no box, so every box shows unchecked, yet 5 is still saved as
        // controlIndex.
        Run("click MenuCanvas ChooseControl 5");
        Assert.All(Boxes(), box => Assert.Equal("CheckBoxUnselect", box));
        Assert.Equal(5, PlayerPrefs.GetInt("controlIndex"));

        // The Menu target's buttons disable the one just chosen and re-enable the others; they
        // store controls as 1 for steering, 2 for UI buttons and 3 for tilt.
        Run("click Menu tilt");
        Assert.Equal(new[] { true, true, false }, new[] { "Steer", "Buttons", "Tilt" }.Select(Interactable));
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering && PlayerPrefs.GetInt("controls") == 3);
        Run("click Menu steering");
        Assert.Equal(new[] { false, true, true }, new[] { "Steer", "Buttons", "Tilt" }.Select(Interactable));
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering && PlayerPrefs.GetInt("controls") == 1);
        Run("click Menu uibuttons");
        Assert.Equal(new[] { true, false, true }, new[] { "Steer", "Buttons", "Tilt" }.Select(Interactable));
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering || RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.Equal(2, PlayerPrefs.GetInt("controls"));
    }

    [Fact]
    public void VolumeIsSetSavedAndShownAtStart()
    {
        // With no saved volume the slider starts at its maximum of 1.
        Program.Start();
        Assert.Equal(1, Get("VolumeSlider").GetComponent<Slider>().value);
        Run("click MenuCanvas Settings", "slide VolumeSlider 0.25");
        Assert.Equal(0.25f, AudioListener.volume);
        // After a restart the slider reads the saved 0.25.
        Program.Start();
        Assert.Equal(0.25f, Get("VolumeSlider").GetComponent<Slider>().value);
    }

    [Fact]
    public void MissionStatementShowsForOneToSix()
    {
        Program.Start();
        Run("click Menu levels 6");
        Assert.Equal("Mission 6 Statement", Text("Description"));
        // Level 7 has no statement, so the text from level 2 stays, yet PlayingLevel is still
        // saved as 7.
        Run("click Menu levels 2", "click Menu levels 7");
        Assert.Equal("Mission 2 Statement", Text("Description"));
        Assert.Equal(7, PlayerPrefs.GetInt("PlayingLevel"));
    }

    [Fact]
    public void PlayShowsTheLoadingBarThenLoadsTheGame()
    {
        Program.Start();
        // At 0.07 seconds the loading bar is between 0.1 and 0.9 and rises by 0.104; by 0.204
        // scene build index 1 is active.
        Run("click Menu play", "wait 0.07");
        Assert.True(Active("LoadingScreen"));
        float progress = Get("LoadingSlider").GetComponent<Slider>().value;
        Run("wait 0.034");
        Assert.InRange(progress, 0.1f, 0.9f);
        Assert.True(Get("LoadingSlider").GetComponent<Slider>().value > progress);
        Run("wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ShareBuildsTheSendIntentWithTheStoreLink()
    {
        Program.Start();
        foreach (string target in new[] { "Menu", "MenuCanvas" })
        {
            Run("click " + target + " share");
            // Only the Android lines count. Because the stub returns an object named after the
            // call, startActivity's argument prints as createChooser(), and the intent prints as
            // its class name.
            string[] lines = output.ToString().Split('\n').Where(l => l.StartsWith("Android")).Select(l => l.Trim()).ToArray();
            Assert.Equal(new[]
            {
                "Android android.content.Intent.setAction(android.content.Intent.ACTION_SEND)",
                "Android android.content.Intent.setType(text/plain)",
                "Android android.content.Intent.putExtra(android.content.Intent.EXTRA_SUBJECT, Share App)",
                "Android android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, https://play.google.com/store/apps/details?id=com.example.tourbus)",
                "Android android.content.Intent.createChooser(android.content.Intent, Share Via)",
                "Android com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser())",
            }, lines);
            // Cleared so the second target's lines are checked on their own.
            output.GetStringBuilder().Clear();
        }
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheStore()
    {
        Program.Start();
        Run("click Menu MoreGames", "click MenuCanvas RateUs");
        // Console.WriteLine ends each OpenURL line with a newline, so each URL is matched whole.
        Assert.Contains("OpenURL market://search?q=pub:Example Games\n", output.ToString());
        Assert.Contains("OpenURL market://details?id=com.example.tourbus\n", output.ToString());
    }

    [Fact]
    public void DaySelectionHighlightsOpenDaysAndOffersTheNextOne()
    {
        // DaysLock 1 opens days 0 and 1, and LevelsLockOnDay1 opens levels 0 to 2 of day 1.
        PlayerPrefs.SetInt("DaysLock", 1);
        PlayerPrefs.SetInt("LevelsLockOnDay1", 2);
        Program.Start();
        Assert.True(Active("DaySelect0") && !Active("DayLock0") && !Active("DayLock1") && Active("DayLock2"));
        Run("click LevelPanelScript DaySelection 1");
        Assert.True(Active("DaySelect1") && !Active("DaySelect0"));
        // Levels 3 and 4 of day 1 stay locked.
        Assert.Equal(new[] { false, false, false, true, true }, Enumerable.Range(0, 5).Select(i => Active("LevelLock" + i)));
        // Day 3 is beyond the next day, so the day panel closes and PlayingDay stays 1, while day
        // 2, the next day, reopens the panel.
        Run("click LevelPanelScript DaySelection 3");
        Assert.False(Active("DayPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayingDay"));
        Run("click LevelPanelScript DaySelection 2");
        Assert.True(Active("DayPanel"));
    }

    [Fact]
    public void LevelSelectionLoadsOnlyAnOpenLevel()
    {
        PlayerPrefs.SetInt("LevelsLockOnDay0", 1);
        Program.Start();
        // With the lock at 1, level 2 leaves the menu in place while level 1 loads the game and
        // saves PlayingLevelPlayingDay.
        Run("click LevelPanelScript LevelSelection 2", "wait 0.1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Run("click LevelPanelScript LevelSelection 1", "wait 0.1");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayingLevelPlayingDay"));
    }

    [Fact]
    public void DayUnlocksWhenTheTimerRunsOut()
    {
        Program.Start();
        // A fresh start shows a countdown a second or two under 24 hours and schedules the new day
        // 1 notification.
        Assert.Matches("^23:59:5[89]$", Text("RewardTime"));
        Assert.Contains("Notification scheduled: new day 1", output.ToString());
        // Backdating nextReward by one second makes the restarted countdown expire within the
        // wait.
        PlayerPrefs.SetString("nextReward", DateTime.Now.AddSeconds(-1).Ticks + "");
        output.GetStringBuilder().Clear();
        Program.Start();
        Run("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("DaysLock"));
        Assert.False(Active("DayLock1"));
        Assert.Matches("^23:59:5[89]$", Text("RewardTime"));
        // After clearing, the only output is the day 3 notification line.
        Assert.Equal("Notification scheduled: day 3\n", output.ToString());
    }

    [Fact]
    public void WatchedVideoUnlocksTheNextDayFromEitherButton()
    {
        Program.Start();
        Assert.True(Active("rbv"));
        // The video unlocks the day at once, and the timer text then matches 00:23:58 or 00:23:59
        // instead of 23:59:5x.
        Run("click LevelPanelScript day_unlock_video", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("DaysLock"));
        Assert.False(Active("DayLock1"));
        Assert.Matches("^00:23:5[89]$", Text("RewardTime"));
        // The Menu button named rbv raises DaysLock again, from 1 to 2.
        Run("click Menu rbv", "wait 0.1");
        Assert.Equal(2, PlayerPrefs.GetInt("DaysLock"));
    }

    [Fact]
    public void EveryLevelLocksAndUnlocks()
    {
        Program.Start();
        Run("click LevelPanelScript UnlockEveryLevel");
        Assert.All(Enumerable.Range(0, 7), i => Assert.Equal(4, PlayerPrefs.GetInt("LevelsLockOnDay" + i)));
        Run("click LevelPanelScript LockEveryLevel");
        // The default of -1 shows each key was written as 0 rather than left absent.
        Assert.All(Enumerable.Range(0, 7), i => Assert.Equal(0, PlayerPrefs.GetInt("LevelsLockOnDay" + i, -1)));
    }

    [Fact]
    public void DailyChallengeCountsDownThenPlays()
    {
        Program.Start();
        Assert.Matches(@"^Next Challenge In: 23:59:5[89]\.$", Text("ChallengeTime"));
        // Before the deadline, play does not start loading.
        Run("click DailyTaskTime play");
        Assert.False(Active("LoadingScreen"));
        PlayerPrefs.SetString("nextChallenge", DateTime.Now.AddSeconds(-1).Ticks + "");
        // Kept to prove the challenge does not touch the day timer.
        string dayTimer = PlayerPrefs.GetString("nextReward");
        Program.Start();
        Assert.Equal("Time to play!", Text("ChallengeTime"));
        // Once expired, the two clicks start loading, disable the challenge button, set
        // PlayingMode 2 and push nextChallenge about 24 hours ahead.
        Run("click DailyTaskTime play", "click DailyTaskTime DailyChallenge", "wait 0.07");
        Assert.True(Active("LoadingScreen") && !Interactable("DailyTaskTime"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayingMode"));
        Assert.InRange(new DateTime(long.Parse(PlayerPrefs.GetString("nextChallenge"))), DateTime.Now.AddHours(23.9), DateTime.Now.AddHours(24));
        Assert.Equal(dayTimer, PlayerPrefs.GetString("nextReward"));
        Run("wait 0.1");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NumberedLevelButtonsOpenUpToLevelClear()
    {
        Program.Start();
        // With no level_clear saved only button 1 is interactable; level_clear 2 also opens button
        // 2.
        Assert.Equal(new[] { true, false, false }, new[] { "1", "2", "3" }.Select(Interactable));
        Assert.True(Active("Unlocked1") && !Active("Unlocked2"));
        PlayerPrefs.SetInt("level_clear", 2);
        Program.Start();
        Assert.Equal(new[] { true, true, false }, new[] { "1", "2", "3" }.Select(Interactable));
    }

    [Fact]
    public void MenuCameraGlidesFromStartTowardEnd()
    {
        Program.Start();
        Vector3 end = Get("CamEnd").transform.position;
        float first = Vector3.Distance(Get("MenuCamMove").transform.position, end);
        // At start the camera is within 0.01 to 2 units of CamStart; after one second it has at
        // least halved its distance to CamEnd but has not arrived.
        Assert.InRange(Vector3.Distance(Get("MenuCamMove").transform.position, Get("CamStart").transform.position), 0.01f, 2);
        Run("wait 1");
        float later = Vector3.Distance(Get("MenuCamMove").transform.position, end);
        Assert.InRange(later, 0.01f, first * 0.5f);
    }
}
