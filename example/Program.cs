// The start: does the host's part. It builds scene 0 "Menu" and scene 1 "Game" as their scene files
// would hold them, loads scene 0 and reads one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs Start once, then handles one command per input line until standard input ends. An
    /// exception from a command, such as a missing word or an unknown object name, is caught here,
    /// so the loop goes on with the next line.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot " + line + ": " + e.Message);
            }
        }
    }

    /// <summary>
    /// Sets the project's settings and the build list, loads scene 0 and runs its first frame.
    /// </summary>
    public static void Start()
    {
        Application.identifier = "com.example.tourbus";
        Application.companyName = "Example Games";
        // Boot must come before Frame. Boot builds scene 0 and fires OnEnable at once, while Start
        // and Update only run in the Frame that follows.
        Engine.Boot(("Menu", BuildMenu), ("Game", BuildGame));
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Splits on spaces and drops empty pieces, so the first word picks the command. A blank
        // line gives null and does nothing. A command that is short of words throws
        // IndexOutOfRangeException, which Main reports.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                GameObject target = Find(words[1]);
                Button own = target.GetComponent<Button>();
                // A click on an object whose Button is not interactable is dropped without any
                // message. An object with no Button always takes the click.
                if (own == null || own.interactable)
                {
                    // The optional fourth word is parsed as an int and passed as the one argument,
                    // so "click 1 M 3" calls M(3) and "click 1 M" calls M with no arguments. A
                    // receiver is matched by name and argument count.
                    target.SendMessage(words[2], words.Length > 3 ? (object)int.Parse(words[3]) : null);
                }
                break;
            case "slide":
                // The value is parsed with the invariant culture, so "slide VolumeSlider 0.5"
                // works under any locale. An object with no Slider throws NullReferenceException.
                Find(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "enter":
                // Delivers the trigger to the first active Level in creation order, as if the
                // named object had entered it. An object with no Collider gives a null argument,
                // which SendMessage turns into no arguments at all.
                UnityEngine.Object.FindObjectOfType<Level>().gameObject.SendMessage("OnTriggerEnter", Find(words[1]).GetComponent<Collider>());
                break;
            case "wait":
                // Seconds become whole frames of Time.deltaTime (1/30 s). "wait 1" runs 30 frames,
                // "wait 0.01" rounds 0.3 down to none, and zero or negative times run nothing.
                for (int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0; frames--)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Console.WriteLine("Scene " + SceneManager.GetActiveScene().buildIndex + " " + SceneManager.GetActiveScene().name);
                // Root objects are listed whether active or not, and Show marks the inactive ones.
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                {
                    Show(root.transform, "  ");
                }
                Console.WriteLine("RCC_Settings: wheel " + RCC_Settings.Instance.useSteeringWheelForSteering + ", tilt " + RCC_Settings.Instance.useAccelerometerForSteering);
                Console.WriteLine("AudioListener volume " + AudioListener.volume);
                foreach (var pref in PlayerPrefs.all)
                {
                    Console.WriteLine("PlayerPrefs " + pref.Key + " = " + pref.Value);
                }
                break;
            case null:
                break;
            default:
                Console.WriteLine("commands: click OBJECT METHOD [NUMBER], slide OBJECT VALUE, enter OBJECT, wait SECONDS, show");
                break;
        }
    }

    static GameObject Find(string name)
    {
        // Only active objects are found, and where names repeat the first one made wins. So a
        // control under a switched-off panel cannot be clicked or slid until the panel is turned
        // on.
        return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    }

    static void Show(Transform transform, string indent)
    {
        GameObject go = transform.gameObject;
        // Components appear in the order they were added, so the Transform, which every object
        // gets first, always leads the line.
        Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " (inactive)") + string.Concat(go.GetComponents<Component>().Select(Describe)));
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), indent + "  ");
        }
    }

    static string Describe(Component component)
    {
        switch (component)
        {
            case Transform t:
                // Position and rotation are printed only when not zero; Finish0, for example,
                // shows " at (0.00, 0.00, 200.00) turned (0.00, 90.00, 0.00)".
                return (Vector3.Distance(t.position, Vector3.zero) > 0 ? " at " + t.position : "") + (Vector3.Distance(t.eulerAngles, Vector3.zero) > 0 ? " turned " + t.eulerAngles : "");
            case Text text:
                return " text \"" + text.text + "\"";
            case Slider slider:
                return " slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + (slider.interactable ? "" : " not interactable");
            case Button button:
                return button.interactable ? " button" : " button not interactable";
            case Image image:
                return " image " + image.sprite;
            case Renderer renderer:
                return renderer.enabled ? " shown" : " hidden";
            case Rigidbody body:
                return body.isKinematic ? " stopped" : " driving";
            case Animator animator:
                // An Animator whose "open" flag was never set reads as closed.
                return animator.GetBool("open") ? " doors open" : " doors closed";
            case AudioSource audio:
                return audio.isPlaying ? " playing" : " silent";
            default:
                return " " + component.GetType().Name;
        }
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the default local pose, so a new child sits at its parent's origin
        // until it is given a localPosition.
        go.transform.SetParent(parent, false);
        // While a scene is being built, switching objects on or off sends no OnEnable or
        // OnDisable. The engine fires OnEnable for each active root and its active children once
        // the builder returns.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Creation order here matters, because Find and FindObjectOfType return the first match.
    /// </summary>
    static void BuildMenu()
    {
        MenuCanvas canvas = Add<MenuCanvas>("MenuCanvas");
        canvas.CheckBoxSelect = new Sprite { name = "CheckBoxSelect" };
        canvas.CheckBoxUnselect = new Sprite { name = "CheckBoxUnselect" };
        canvas.MainMenuPanel = Make("MainMenuPanel", canvas.transform);
        // Both panels start switched off, so their controls, such as VolumeSlider and Steer,
        // cannot be reached until a panel is turned on.
        canvas.SettingsPanel = Make("SettingsPanel", canvas.transform, false);
        canvas.LevelSelectPanel = Make("LevelSelectPanel", canvas.transform, false);
        Transform settings = canvas.SettingsPanel.transform;
        canvas.UIBox = Add<Image>("UIBox", settings);
        canvas.SteeringBox = Add<Image>("SteeringBox", settings);
        canvas.AccelerometerBox = Add<Image>("AccelerometerBox", settings);
        // All three check boxes start with the unselected sprite.
        canvas.UIBox.sprite = canvas.SteeringBox.sprite = canvas.AccelerometerBox.sprite = canvas.CheckBoxUnselect;

        Menu menu = Add<Menu>("Menu");
        menu.loading_screen = Make("LoadingScreen", canvas.transform, false);
        menu.loading_slider = Add<Slider>("LoadingSlider", menu.loading_screen.transform);
        menu.s_vol = Add<Slider>("VolumeSlider", settings);
        // The listener ignores the new value and just calls vol.
        menu.s_vol.onValueChanged.AddListener(value => menu.vol());
        menu.steer = Add<Button>("Steer", settings);
        menu.btns = Add<Button>("Buttons", settings);
        menu.tlt = Add<Button>("Tilt", settings);
        menu.rbv_btn = Add<Button>("rbv_btn", canvas.LevelSelectPanel.transform);
        menu.description = Add<Text>("Description", canvas.LevelSelectPanel.transform);

        LevelPanelScript levels = Add<LevelPanelScript>("LevelPanelScript");
        Transform panel = levels.transform;
        // Seven day-select markers start hidden, while the seven day locks and five level locks
        // start shown.
        levels.DaySelectImages = Enumerable.Range(0, 7).Select(i => Make("DaySelect" + i, panel, false)).ToArray();
        levels.DayLockImages = Enumerable.Range(0, 7).Select(i => Make("DayLock" + i, panel)).ToArray();
        levels.LevelLockImages = Enumerable.Range(0, 5).Select(i => Make("LevelLock" + i, panel)).ToArray();
        levels.time = Add<Text>("RewardTime", panel);
        levels.dayPanel = Make("DayPanel", panel, false);
        levels.rbv = Add<Button>("rbv", panel);

        DailyTaskTime daily = Add<DailyTaskTime>("DailyTaskTime");
        // The button on DailyTaskTime is not interactable, so clicks on it are dropped until that
        // changes.
        daily.gameObject.AddComponent<Button>().interactable = false;
        daily.time = Add<Text>("ChallengeTime", daily.transform);
        // Shares the Menu's loading slider and screen rather than having its own.
        daily.loading_slider = menu.loading_slider;
        daily.loading_screen = menu.loading_screen;

        for (int i = 1; i <= 3; i++)
        {
            // Level buttons are top-level objects named "1" to "3", each with an inactive child
            // "Unlocked1" to "Unlocked3".
            Button button = Add<Button>(i.ToString());
            button.gameObject.AddComponent<levelsLockOnlock>();
            Make("Unlocked" + i, button.transform, false);
        }

        MenuCamMove cam = Add<MenuCamMove>("MenuCamMove");
        cam.CamStart = Make("CamStart");
        cam.CamStart.transform.position = new Vector3(0, 5, -10);
        cam.CamEnd = Make("CamEnd");
        cam.CamEnd.transform.position = new Vector3(30, 8, 20);
    }

    static void BuildGame()
    {
        Make("StartCamera").tag = "StartCamera";
        GameObject panel = Make("InstructionPanel");
        Text inst = Add<Text>("TextAnim", panel.transform);
        inst.gameObject.AddComponent<TextAnim>();
        Text timeText = Add<Text>("TimeText");
        // One pair of inactive result screens, one instruction text, one timer text and one music
        // source are shared by all five levels.
        GameObject complete = Make("LevelComplete", null, false);
        GameObject over = Make("GameOver", null, false);
        AudioSource music = Add<AudioSource>("Music");

        LevelManager manager = Add<LevelManager>("LevelManager");
        manager.levels = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            Level level = Add<Level>("Level" + i);
            level.gameObject.AddComponent<Rigidbody>();
            // Levels sit 100 units apart on x, and only Level4 has park set.
            level.transform.position = new Vector3(100 * i, 0, 0);
            level.doors = Add<Animator>("Doors" + i, level.transform).gameObject;
            level.level_complete = complete;
            level.game_over = over;
            level.inst = inst;
            level.timeText = timeText;
            level.bg = music;
            level.park = i == 4;
            manager.levels[i] = level.gameObject;

            GameObject finish = Make("Finish" + i);
            finish.tag = "Finish";
            finish.AddComponent<MeshRenderer>();
            finish.AddComponent<Collider>();
            finish.transform.position = new Vector3(100 * i, 0, 200);
            finish.transform.eulerAngles = new Vector3(0, 90, 0);
            RotateCam orbit = Add<RotateCam>("RotateCam" + i, finish.transform, false);
            orbit.player = level.gameObject;
            // The finish is turned 90 degrees about y, so local (15, 5, 0) lands at world (100·i,
            // 5, 185); for Finish0 that is (0, 5, 185).
            orbit.transform.localPosition = new Vector3(15, 5, 0);
            Add<MeshRenderer>("FinishMesh" + i, finish.transform);
        }

        RandomizeCash cash = Add<RandomizeCash>("RandomizeCash");
        cash.all_cash = new Transform[9];
        for (int i = 0; i < 9; i++)
        {
            // Nine cash markers are placed 10 units apart on x, at height 1 and 100 units ahead,
            // as children of RandomizeCash.
            Make("Cash" + i, cash.transform).transform.localPosition = new Vector3(10 * i, 1, 100);
        }
        Add<rotateObj>("rotateObj").y = true;
    }
}
