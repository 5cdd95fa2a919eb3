using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example with empty PlayerPrefs (a test may set some first) and drives it by its
/// commands; the output is kept for what the game prints.
/// </summary>
public abstract class ExampleTest
{
    protected readonly StringWriter output = new StringWriter();

    protected ExampleTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "tour-bus-tests.txt"));
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>
    /// Any object of the scene, active or not.
    /// </summary>
    protected static GameObject Get(string name)
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(All).Single(o => o.name == name);
    }

    static GameObject[] All(GameObject root)
    {
        return Enumerable.Range(0, root.transform.childCount).SelectMany(i => All(root.transform.GetChild(i).gameObject)).Prepend(root).ToArray();
    }

    protected static string Text(string name)
    {
        return Get(name).GetComponent<Text>().text;
    }
}
