/*
 * A component on the player's bus runs one timed delivery level. On enable it reads the saved day
 * and level, picks the matching instruction text and waits until the text animation reports it is
 * finished. It then removes the start camera and the instruction panel, starts the music and
 * starts a countdown. If the bus enters a trigger tagged "Finish" before time runs out, it is
 * parked there and viewed from that trigger's camera, and after a short delay the level is marked
 * complete. If the countdown expires first, the game-over screen is shown and the bus is frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public GameObject doors;
    /// <summary>
    /// Static, so other scripts can read it through the class name; it is reset to false on every
    /// enable and set to true only when the doors open at a non-parking finish.
    /// </summary>
    public static  bool pWalk;
    public GameObject level_complete, game_over;
    /// <summary>
    /// Seconds allowed for the level; time counts up from 0 against this limit.
    /// </summary>
    public int final_time=60;
    private int time;

    public Text inst;
    private int day;
    private int level;

    public bool park;

    public AudioSource bg;

    public Text timeText;

    GameObject cam;

    private void OnEnable()
    {
        // Both values select the instruction text; PlayerPrefs.GetInt returns 0 when a key was
        // never saved, so a fresh install plays day 0, level 0.
        day = PlayerPrefs.GetInt("PlayingDay");
        level = PlayerPrefs.GetInt("PlayingLevelPlayingDay");
        // The static flag is cleared first, otherwise a value left over from a previous run would
        // let show() skip its wait at once.
        TextAnim.finished = false;
        time = 0;
        pWalk = false;

        StartCoroutine(show());
    }


    IEnumerator show()
    {
        write_instruction();
        // The coroutine resumes only after the text animation sets TextAnim.finished, so the panel
        // stays on screen until the whole message has been shown.
        yield return new WaitWhile(() => !TextAnim.finished);
        GameObject startCam = GameObject.FindWithTag("StartCamera");
        GameObject panel = inst.transform.parent.gameObject;
        Destroy(startCam);
        Destroy(panel);

        bg.Play();

        // The timer starts only here, so the seconds spent reading the instructions are not
        // counted against the player.
        StartCoroutine(calculate_time());

    }
    /// <summary>
    /// Picks the message by day (0 to 6) and then by level (0 to 4); any other pair matches no case
    /// and leaves your_msg as it already was.
    /// </summary>
    void write_instruction()
    {
        switch (day)
        {
            case 0:
                switch (level)
                {
                    case 0:
                        inst.GetComponent<TextAnim>().your_msg = "New tourists have been arrived! Give them a city tour and show your underdeveloped city in hill stations. Pick them from bus stand!";
                        break;
                    case 1:
                        inst.GetComponent<TextAnim>().your_msg = "Drop the tourist to city hotel! Keep their luggage there..";
                        break;
                    case 2:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to Pizza Place for lunch";
                        break;
                    case 3:
                        inst.GetComponent<TextAnim>().your_msg = "Drop tourists back to hotel so they can rest";
                        break;
                    case 4:
                        inst.GetComponent<TextAnim>().your_msg = "Park your bus to tourist corp!";
                        break;
                }
                break;
            case 1:
                switch (level)
                {
                    case 0:
                        inst.GetComponent<TextAnim>().your_msg = "Pick tourists from hotel. Begin a new day!";
                        break;
                    case 1:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to industrial state";
                        break;
                    case 2:
                        inst.GetComponent<TextAnim>().your_msg = "Fill fuel at gas station";
                        break;
                    case 3:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to city museum!";
                        break;
                    case 4:
                        inst.GetComponent<TextAnim>().your_msg = "Drop tourists to hotel!";
                        break;

                }
                break;
            case 2:
                switch (level)
                {
                    case 0:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to telephone station!";
                        break;
                    case 1:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to business area in the city";
                        break;
                    case 2:
                        inst.GetComponent<TextAnim>().your_msg = "Take the tourist to city Shopping Malls";
                        break;
                    case 3:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists city resturant";
                        break;
                    case 4:
                        inst.GetComponent<TextAnim>().your_msg = "Drop tourists to hotel!";
                        break;

                }
                break;
            case 3:
                switch (level)
                {
                    case 0:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to book house";
                        break;
                    case 1:
                        inst.GetComponent<TextAnim>().your_msg = "Refuel your bus";
                        break;
                    case 2:
                        inst.GetComponent<TextAnim>().your_msg = "Take bus to car wash";
                        break;
                    case 3:
                        inst.GetComponent<TextAnim>().your_msg = "Pick tourists from book house";
                        break;
                    case 4:
                        inst.GetComponent<TextAnim>().your_msg = "Drop tourists to hotel!";
                        break;

                }
                break;
            case 4:
                switch (level)
                {
                    case 0:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to city resort!";
                        break;
                    case 1:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to city resort";
                        break;
                    case 2:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourist to pizza place for lunch";
                        break;
                    case 3:
                        inst.GetComponent<TextAnim>().your_msg = "Drop tourists to hotel";
                        break;
                    case 4:
                        inst.GetComponent<TextAnim>().your_msg = "Park your bus to tourist corp!";
                        break;

                }
                break;
            case 5:
                switch (level)
                {
                    case 0:
                        inst.GetComponent<TextAnim>().your_msg = "Pick tourists from hotel. Start a new day!";
                        break;
                    case 1:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to city workshops";
                        break;
                    case 2:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourist to electricity houses";
                        break;
                    case 3:
                        inst.GetComponent<TextAnim>().your_msg = "Refuel your bus";
                        break;
                    case 4:
                        inst.GetComponent<TextAnim>().your_msg = "Drop tourists to hotel";
                        break;

                }
                break;
            case 6:
                switch (level)
                {
                    case 0:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to new hill housing society";
                        break;
                    case 1:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists to shopping mall.....";
                        break;
                    case 2:
                        inst.GetComponent<TextAnim>().your_msg = "Take tourists for lunch";
                        break;
                    case 3:
                        inst.GetComponent<TextAnim>().your_msg = "see off tourists to bus stand";
                        break;
                    case 4:
                        inst.GetComponent<TextAnim>().your_msg = "Park your bus to tourist corp!";
                        break;

                }
                break;
        }
    }
    /// <summary>
    /// Adds one second per loop and stops after the limit is passed; the loop never ends on its
    /// own, so a finished level does not stop this coroutine.
    /// </summary>
    IEnumerator calculate_time()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            time++;
            // With final_time 60, the check first passes on the 61st tick, when time is 61, so the
            // player gets the full 60 seconds.
            if (time>final_time)
            {
                game_over.SetActive(true);
                // Making the Rigidbody kinematic stops physics from moving the bus any further.
                GetComponent<Rigidbody>().isKinematic = true;

                yield break;

            }
            
        }
        
    }
    private void Update()
    {
        // Shows the seconds left; once time passes final_time the text goes negative, for example
        // "Time: -1" at time 61.
        timeText.text = "Time: " + (final_time - time);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag=="Finish")
        {
            // Snaps the bus to the trigger's exact pose so the bus always stops at the same spot
            // and angle.
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            other.gameObject.GetComponent<MeshRenderer>().enabled = false;
            // Child 0 of the trigger holds the finish camera, and child 1 has a renderer that is
            // hidden; cam is stored so finish_level can switch the same camera off later.
            cam = other.transform.GetChild(0).gameObject;
            cam.SetActive(true);
            other.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
            GetComponent<Rigidbody>().isKinematic = true;
            // A parking finish completes after 1.5 seconds; any other finish opens the doors and
            // raises pWalk, then waits 3 seconds.
            if (park)
            {
                Invoke("finish_level", 1.5f);
            }
            else
            {
                doors.GetComponent<Animator>().SetBool("open", true);
                pWalk = true;
                Invoke("finish_level", 3.0f);
            }
           
        }
    }

    void finish_level()
    {
        // Relies on cam having been set in OnTriggerEnter, which always runs before this Invoke
        // fires.
        cam.SetActive(false);
         level_complete.SetActive(true);
        // If this day's saved unlock is already 4 or more, returns to scene 0. Otherwise the
        // unlock rises to level + 1; for example, finishing level 2 stores 3, and a replayed
        // earlier level keeps the higher unlock.
        if (PlayerPrefs.GetInt("LevelsLockOnDay" + day) >= 4)
        {
            SceneManager.LoadScene(0);
        }
        else
        {
            UnlockNextLevel();
        }
    }

    public void UnlockNextLevel()
    {
        // The key is built per day, for example "LevelsLockOnDay2" for day 2; Mathf.Max means the
        // stored value can only rise.
        PlayerPrefs.SetInt("LevelsLockOnDay" + day, Mathf.Max(PlayerPrefs.GetInt("LevelsLockOnDay" + day), level + 1));
    }
}
