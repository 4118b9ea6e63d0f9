// The example host, the game's start: it does the engine's part. It builds the scene named first on the
// command line (MainMenu when none is) with blank objects for the art and the fields wired as the scene
// wires them, then takes each further argument as one step and prints what a player would now see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The scene actually built: any name other than Level1 becomes MainMenu here, and the tests
    /// read it after Next or Home.
    /// </summary>
    public static string scene;

    public static void Main(string[] args)
    {
        // A step always holds a '.' or ':', so a first argument with neither is a scene name:
        // "Level1" opens that scene, while "BusSelection.RightButtonClicked" is run as the first
        // step in MainMenu.
        bool named = args.Length > 0 && args[0].IndexOfAny(new[] { '.', ':' }) < 0;
        Load(named ? args[0] : "MainMenu");
        // One frame lets Awake and Start set up the scene before its first state is printed.
        Run(1);
        Console.Write(State());
        foreach (string step in args.Skip(named ? 1 : 0))
        {
            Console.WriteLine("> " + step);
            Step(step);
            Run(1);
            string now = State();
            Console.Write(now);
            // 180 frames at 1/60 s are three seconds, enough for Invoke calls and eased camera
            // moves to finish; that state is printed only when it differs.
            Run(180);
            string later = State();
            if (later != now)
            {
                Console.Write("3 s later:\n" + later);
            }
        }
    }

    public static void Step(string step)
    {
        // Sounds are cleared first, so the printed playing list shows only what this step started.
        foreach (GameObject g in GameObject.all.Where(g => g.GetComponent<AudioSource>() != null))
        {
            g.GetComponent<AudioSource>().isPlaying = false;
        }
        // "FinishLine.OnTriggerEnter:Bus" splits into FinishLine, OnTriggerEnter and Bus;
        // "Ad:Skipped" into Ad and Skipped.
        string[] parts = step.Split('.', ':');
        if (parts[0] == "Ad")
        {
            Advertisement.ready = parts[1] != "NotReady";
            // NotReady keeps the last result; any other word must name a ShowResult, or Enum.Parse
            // throws.
            Advertisement.result = Advertisement.ready ? Enum.Parse<ShowResult>(parts[1]) : Advertisement.result;
            return;
        }
        GameObject target = GameObject.Find(parts[0]);
        GameObject other = parts.Length > 2 ? GameObject.Find(parts[2]) : null;
        if (!target || parts.Length > 2 && !other)
        {
            // If the target was found, the object that is missing must be the third part.
            Console.WriteLine("no shown object is named " + (target ? parts[2] : parts[0]));
            return;
        }
        // The third object's Collider is passed, as a trigger callback would get it; null when
        // there is no third part or it has no Collider.
        target.SendMessage(parts[1], other ? other.GetComponent<Collider>() : null);
    }

    // Runs frames at 60 a second, and loads the scene that a script asked for, as the engine would.
    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // Checked before every frame, so a scene asked for during one frame replaces all
            // objects before the next frame runs.
            if (Application.levelToLoad != null)
            {
                Load(Application.levelToLoad);
            }
            Engine.Frame(1f / 60);
        }
    }

    public static void Load(string name)
    {
        // PlayerPrefs, the time scale and the ad state are not reset here, so they carry from one
        // scene into the next.
        Engine.Clear();
        Application.levelToLoad = null;
        scene = name == "Level1" ? name : "MainMenu";
        Make("buttonclick").AddComponent<AudioSource>();
        if (scene == "Level1")
        {
            Level1();
        }
        else
        {
            MainMenu();
        }
    }

    static void MainMenu()
    {
        Make("Loading").AddComponent<Image>().enabled = false;
        GameObject cam = Make("Main Camera");
        // Tests expect each slot to move the camera 20 along x from this start: -2042.2 after one
        // right click, -2002.2 after three.
        cam.transform.localPosition = new Vector3(-2062.2f, 0, -190.6f);
        GameObject home = Make("Home", null, false);
        GameObject panel = Make("BusSelection");
        GameObject chosen = Make("LevelSelection", null, false);
        // The order home, bus selection, chosen panel is the order that MainMenuScriptNew
        // documents for controls.
        Make("MainMenu").AddComponent<MainMenuScriptNew>().controls = new[] { home, panel, chosen };

        BusSelectionScriptNew buses = panel.AddComponent<BusSelectionScriptNew>();
        buses.Cam = cam.transform;
        buses.Bus5 = Make("Bus5");
        buses.Bus6 = Make("Bus6", null, false);
        buses.Bus7 = Make("Bus7", null, false);
        buses.Bus8 = Make("Bus8", null, false);
        buses.cashText = Make("Cash", panel).AddComponent<Text>();
        buses.Locked = Make("locked", panel, false);
        buses.BuyButton = Make("Buy", panel, false);
        buses.BusPriceText = Make("BusPrice", panel).AddComponent<Text>();
        // Three prices for four buses; the tests read 500 for the second slot.
        buses.busPrices = new[] { 500, 1000, 1500 };
        buses.BuyDialog = Make("BuyDialog", panel, false);
        buses.NotEnoughCashDialog = Make("NotEnoughCashDialog", panel, false);
        buses.leftButton = Make("Left", panel);
        buses.rightButton = Make("Right", panel);
        buses.VideoButton = Make("Video", panel);
        buses.unlockAll = Make("unlockall", panel);
    }

    static void Level1()
    {
        Make("checkPointSound").AddComponent<AudioSource>();
        Make("Checkpoint1").AddComponent<CheckPointScript>();
        Make("Checkpoint2").AddComponent<CheckPointScript>();
        Make("FinishLine").AddComponent<FinalPositionScript>().finishParticles = Make("FinishParticles", null, false);
        GameObject bus = Make("Bus");
        // Tests show checkpoints react only to BusBody (Vehicle) and the finish only to the root
        // Bus (Player).
        bus.tag = "Player";
        bus.AddComponent<Collider>();
        GameObject body = Make("BusBody", bus);
        body.tag = "Vehicle";
        body.AddComponent<Collider>();
        Make("Cone").AddComponent<Collider>();
        Make("VehicleCamera").AddComponent<EVP.VehicleCameraController>();
        GameObject complete = Make("GameComplete", null, false);
        complete.AddComponent<GameCompleteScript>();
        Make("Gameplay").AddComponent<GameplayScript>().gameCompletePanel = complete;
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // Children follow their parent through activeInHierarchy, so deactivating BusSelection
        // also hides Cash, Buy and the other objects under it.
        g.transform.parent = parent ? parent.transform : null;
        g.SetActive(active);
        return g;
    }

    // Shown objects are active ones whose behaviour, such as an image or a camera, is on.
    static string State()
    {
        // Objects with no Behaviour count as shown; only an active object whose first Behaviour is
        // disabled, such as Loading with its Image off, is left out.
        GameObject[] shown = GameObject.all.Where(g => g.activeInHierarchy && g.GetComponent<Behaviour>()?.enabled != false).ToArray();
        string state = "scene: " + scene + ", time scale " + Time.timeScale + "\nshown: " + string.Join(", ", shown.Select(g => g.name));
        state += "\ntexts: " + string.Join(", ", shown.Where(g => g.GetComponent<Text>() != null).Select(g => g.name + " \"" + g.GetComponent<Text>().text + "\""));
        // Playing sounds are listed from all objects, hidden ones included.
        state += "\nplaying: " + string.Join(", ", GameObject.all.Where(g => g.GetComponent<AudioSource>()?.isPlaying == true).Select(g => g.name));
        GameObject cam = GameObject.Find("Main Camera");
        if (cam)
        {
            state += "\ncamera: x " + cam.transform.localPosition.x + ", z " + cam.transform.localPosition.z;
        }
        // The store is a SortedDictionary, so keys print in sorted order.
        return state + "\nPlayerPrefs: " + string.Join(", ", PlayerPrefs.ints.Select(p => p.Key + " " + p.Value)) + "\n";
    }
}
