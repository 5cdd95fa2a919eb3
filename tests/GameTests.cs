using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests : Jobs
{
    [Fact]
    public void LevelSelectionLoadsTheGameTypesTheInstructionThenCountsDown()
    {
        Program.Start();
        Run("click LevelPanelScript LevelSelection 0", "wait 2");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { true, false, false, false, false }, new[] { 0, 1, 2, 3, 4 }.Select(i => Get("Level" + i).activeSelf));
        Assert.StartsWith("New tourists have been arrived! Give", Text("TextAnim"));
        Assert.Equal("Time: 60", Text("TimeText"));
        Run("wait 8");
        Assert.Contains("New tourists have been arrived! Give them a city tour and show your underdeveloped city in hill stations. Pick them from bus stand!", output.ToString());
        Assert.Null(GameObject.Find("InstructionPanel"));
        Assert.Null(GameObject.FindWithTag("StartCamera"));
        Assert.True(Get("Music").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Time: 55", Text("TimeText"));
    }
}
