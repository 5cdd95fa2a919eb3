/*
 * Enables a level button only when the saved "level_clear" count is at least the number in the
 * button's GameObject name, and then shows its first child. "level_clear" starts at 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class levelsLockOnlock : MonoBehaviour
{
    Button button;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("level_clear"))
            PlayerPrefs.SetInt("level_clear", 1);


        button = this.gameObject.GetComponent<Button>();
        // The button name must parse as an integer, or int.Parse throws. For example, a button
        // named "3" stays disabled while "level_clear" is 2.
        if (  PlayerPrefs.GetInt("level_clear") >= int.Parse(button.name)
            )
        {
            button.interactable = true;
            button.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            button.interactable = false;
        }
    }


    //Update is called once per frame
    void Update()
    {
    }

    public static int c = 0;
}
