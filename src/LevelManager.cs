/*
 * Shows only the level object whose index matches the saved "PlayingLevelPlayingDay" and hides
 * every other one. A missing key reads as 0, so level 0 is shown.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public int day;
    public GameObject[] levels;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (PlayerPrefs.GetInt("PlayingLevelPlayingDay") != i)
            {
                levels[i].SetActive(false);
            }
            else
            {
                levels[i].SetActive(true);
            }
        }
    }
}
