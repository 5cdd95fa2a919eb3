/*
 * Drives the game scene. Each test seeds PlayerPrefs with an open day, level and mode, loads that
 * level through the menu with Play, then advances time with wait commands. It checks the objects
 * found by Get, the printed output and the saved keys, and since the base constructor empties
 * PlayerPrefs, only the keys Play writes exist at the start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : ExampleTest
{
    /// <summary>
    /// Opens the day up to the level, then picks both in the menu and runs the game a while.
    /// </summary>
    static void Play(int day, int level, int mode = 0, string wait = "wait 6")
    {
        // DaysLock opens days up to day and LevelsLockOnDay<day> opens levels up to level, so both
        // menu clicks below are accepted; the default 6-second wait counts toward the timings
        // asserted later.
        PlayerPrefs.SetInt("DaysLock", day);
        PlayerPrefs.SetInt("LevelsLockOnDay" + day, level);
        PlayerPrefs.SetInt("PlayingMode", mode);
        Program.Start();
        Run("click LevelPanelScript DaySelection " + day, "click LevelPanelScript LevelSelection " + level, wait);
    }

    static Transform At(string name)
    {
        return Get(name).transform;
    }

    [Theory]
    [InlineData(0, 0, "New tourists have been arrived! Give them a city tour and show your underdeveloped city in hill stations. Pick them from bus stand!")]
    [InlineData(1, 3, "Take tourists to city museum!")]
    public void ChosenLevelTypesItsInstructionThenCountsDown(int day, int level, string instruction)
    {
        // Only half a second in, so the instruction is checked while still being typed: the shown
        // text must be a prefix of it, not all of it.
        Play(day, level, 0, "wait 0.5");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // Only the chosen one of Level0 to Level4 may be active; level 3 gives false, false,
        // false, true, false.
        Assert.Equal(Enumerable.Range(0, 5).Select(i => i == level), Enumerable.Range(0, 5).Select(i => Get("Level" + i).activeSelf));
        Assert.StartsWith(Text("TextAnim"), instruction);
        Assert.NotEqual(instruction, Text("TextAnim"));
        Assert.Equal("Time: 60", Text("TimeText"));
        Run("wait 9.5");
        Assert.Contains(instruction + "\n", output.ToString());
        Assert.Null(GameObject.Find("InstructionPanel"));
        Assert.Null(GameObject.FindWithTag("StartCamera"));
        Assert.True(Get("Music").GetComponent<AudioSource>().isPlaying);
        // Substring(6) drops "Time: "; 10 seconds in, the count from 60 must lie between 51 and
        // 57.
        Assert.InRange(int.Parse(Text("TimeText").Substring(6)), 51, 57);
    }

    [Fact]
    public void GameOverPastFinalTimeStopsTheBusAndTheCountdown()
    {
        Play(0, 1);
        // Play already waited 6 seconds, so at 60 there is no game over yet; at 66 there is, and
        // the timer then stays at -1.
        Run("wait 54");
        Assert.False(Get("GameOver").activeSelf);
        Run("wait 6");
        Assert.True(Get("GameOver").activeSelf);
        Assert.True(Get("Level1").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("Time: -1", Text("TimeText"));
        Run("wait 3");
        Assert.Equal("Time: -1", Text("TimeText"));
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(3, 3)]
    public void ArrivingAtAStopOpensTheDoorsThenCompletesAndUnlocksTheNextLevel(int open, int unlocked)
    {
        Play(2, 1);
        // Overwritten after Play: a lock of 1, the level just played, rises to 2 on completion,
        // while a lock of 3 stays 3.
        PlayerPrefs.SetInt("LevelsLockOnDay2", open);
        Run("enter Finish1");
        Assert.Equal(At("Finish1").position.ToString(), At("Level1").position.ToString());
        Assert.True(Get("RotateCam1").activeSelf && Get("Level1").GetComponent<Rigidbody>().isKinematic);
        Assert.False(Get("Finish1").GetComponent<MeshRenderer>().enabled || Get("FinishMesh1").GetComponent<MeshRenderer>().enabled);
        Assert.True(Get("Doors1").GetComponent<Animator>().GetBool("open") && Level.pWalk);
        // Completion comes between 2.9 and 3.1 seconds after reaching the stop, and the orbit
        // camera turns off with it.
        Run("wait 2.9");
        Assert.False(Get("LevelComplete").activeSelf);
        Run("wait 0.2");
        Assert.True(Get("LevelComplete").activeSelf && !Get("RotateCam1").activeSelf);
        Assert.Equal(unlocked, PlayerPrefs.GetInt("LevelsLockOnDay2"));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ParkingTheLastLevelOfAnOpenDayReturnsToTheMenu()
    {
        Play(0, 4);
        // On the last level the doors shut within 1.4 seconds and the menu loads by 1.6, with
        // LevelsLockOnDay0 left at 4.
        Run("enter Finish4", "wait 1.4");
        Assert.False(Get("Doors4").GetComponent<Animator>().GetBool("open") || Level.pWalk);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Run("wait 0.2");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelsLockOnDay0"));
    }

    [Fact]
    public void CashPickupsShowExceptInTheDailyChallenge()
    {
        Play(0, 0);
        Assert.DoesNotContain(null, Get("RandomizeCash").GetComponent<RandomizeCash>().all_cash);
        // The second Play restarts in mode 2, where GameObject.Find no longer finds RandomizeCash.
        Play(0, 0, 2);
        Assert.Null(GameObject.Find("RandomizeCash"));
    }

    [Fact]
    public void OrbitCameraCirclesThePlayerAndComesBackWhenDisabled()
    {
        Play(0, 2);
        Transform orbit = At("RotateCam2");
        Vector3 start = orbit.position;
        // Two seconds after arriving, the camera has moved 2 to 10 units but kept its distance to
        // Level2 within 0.01.
        Run("enter Finish2", "wait 2");
        float radius = Vector3.Distance(orbit.position, At("Level2").position);
        Assert.InRange(Vector3.Distance(orbit.position, start), 2, 10);
        Assert.InRange(radius, Vector3.Distance(start, At("Level2").position) - 0.01f, Vector3.Distance(start, At("Level2").position) + 0.01f);
        // By 3.1 seconds the camera is back at its start position with rotation (0, 90, 0).
        Run("wait 1.1");
        Assert.Equal(start.ToString(), orbit.position.ToString());
        Assert.Equal(new Vector3(0, 90, 0).ToString(), orbit.eulerAngles.ToString());
    }

    [Fact]
    public void SpinningObjectTurnsOnItsTickedAxis()
    {
        Play(0, 0);
        float y = At("rotateObj").eulerAngles.y;
        Run("wait 0.5");
        // Half a second adds 90 degrees of yaw, i.e. 180 per second, wrapped by % 360.
        Assert.Equal(new Vector3(0, (y + 90) % 360, 0).ToString(), At("rotateObj").eulerAngles.ToString());
    }
}
