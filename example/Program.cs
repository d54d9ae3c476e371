// Plays the engine's part for the scripts: lays out each scene as the editor would, runs the
// frames, and turns each typed line into what the player does.
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The first argument, if any, names the starting scene; without one the Menu scene is laid out.
Host.Play(System.Console.In, System.Console.Out, args.Length > 0 ? args[0] : "Menu");

public static class Host
{
    /// <summary>
    /// Every frame advances the clock by a tenth of a second, so "wait 1" runs ten frames before
    /// the screen is printed.
    /// </summary>
    const int FramesPerSecond = 10;

    /// <summary>
    /// Prints one screen for the first scene and then one after each line read, blank lines
    /// included, so the nth screen follows the nth line. Application.quit is checked before each
    /// read, so no line after a Quit is run.
    /// </summary>
    public static void Play(TextReader input, TextWriter output, string scene)
    {
        // LoadScene only records the scene; the Loader set here lays it out on the next frame, so
        // it must be in place before the first Step.
        Engine.Loader = Layout;
        SceneManager.LoadScene(scene);
        Step(output);
        string line;
        while (!Application.quit && (line = input.ReadLine()) != null)
        {
            var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // The bound is re-read on each pass and compared as a float: "wait 1" runs 10
                    // frames, and "wait 0.25" runs 3, since i takes 0, 1 and 2 below 2.5. Frames
                    // still run at a time scale of zero, though the clock then stands still.
                    for (int i = 0; i < float.Parse(words[1]) * FramesPerSecond; i++) Engine.Frame(1f / FramesPerSecond);
                    break;
                case "touch":
                    // The finger stays down through every later frame until the next touch or
                    // release replaces the array.
                    Input.touches = new[] { new Touch { position = new Vector2(float.Parse(words[1]), float.Parse(words[2])) } };
                    break;
                case "release":
                    Input.touches = new Touch[0];
                    break;
                // The fight is the FPS kit's: here the first enemy dies, or the player is hit.
                case "kill":
                    // Where there is no registry, or the registry is empty, this does nothing;
                    // otherwise the first enemy in the list is hidden and removed.
                    var npcs = Object.FindObjectOfType<NPCRegistry>()?.Npcs;
                    if (npcs?.Count > 0)
                    {
                        npcs[0].SetActive(false);
                        npcs.RemoveAt(0);
                    }
                    break;
                case "hit":
                    var player = Object.FindObjectOfType<FPSPlayer>();
                    if (player != null) player.hitPoints -= float.Parse(words[1]);
                    break;
                default:
                    // As a button's click calls the handler of an active script.
                    var handler = Object.FindObjectsOfType<MonoBehaviour>().Where(script => script.enabled)
                        .Select(script => (script, method: script.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)))
                        .FirstOrDefault(found => found.method != null);
                    // The handler is the first enabled script, in object order, whose own class
                    // declares a public method of that name; scripts on inactive objects are not
                    // searched. Each remaining word becomes an int argument, so "BtnLevel 3" calls
                    // BtnLevel(3).
                    if (handler.method == null) output.WriteLine("No " + words[0] + " here");
                    else handler.method.Invoke(handler.script, words.Skip(1).Select(word => (object)int.Parse(word)).ToArray());
                    break;
            }
            Step(output);
        }
    }

    // One frame, more while a scene is still to load, then the screen as one line.
    static void Step(TextWriter output)
    {
        // The loop also covers a load queued during a load: LoadingScene queues GamePlay while it
        // is laid out, so one Step runs two frames and prints GamePlay, never LoadingScene.
        do Engine.Frame(1f / FramesPerSecond); while (Engine.Loading);
        // Items follow creation order: scene and fuel first, then each active object, with its
        // Text or its Image fill, as in "Menu Fuel 10 | MainMenu | ... | txtCoins: 0".
        var screen = Engine.Scene + " Fuel " + FuelScript.Fuel;
        foreach (var shown in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            screen += " | " + shown.name;
            if (shown.GetComponent<Text>() is Text text) screen += ": " + text.text;
            if (shown.GetComponent<Image>() is Image image) screen += ": " + image.fillAmount;
        }
        var controls = Object.FindObjectOfType<FPSInputControllerMobile>();
        if (controls != null) screen += " | aimdir " + controls.aimdir;
        output.WriteLine(screen);
    }

    static GameObject Add(string name, bool active = true, GameObject parent = null)
    {
        var added = new GameObject(name);
        added.SetActive(active);
        // A child counts as active only while every parent is, so HealthBar is hidden whenever the
        // GamePlay panel is.
        if (parent != null) added.transform.parent = parent.transform;
        return added;
    }

    static T Add<T>(string name, bool active = true, GameObject parent = null) where T : Component, new() =>
        Add(name, active, parent).AddComponent<T>();

    // A pad over the whole height of the 1280x720 screen.
    static TouchScreenVal Pad(float x, float width) =>
        new TouchScreenVal { touchZone = new Rect(x, 0, width, 720), texture = new Texture2D() };

    // Each scene as the editor lays it out, with every field that its scripts read set.
    static void Layout(string scene)
    {
        // Frame calls this after emptying the object list, so each load builds the scene afresh;
        // the scripts' Start runs later in that same frame.
        if (scene == "Menu")
        {
            var menu = Add<MainMenu>("MainMenu");
            menu.gameObject.AddComponent<AudioSource>();
            menu.MenuDialog = Add("MenuDialog");
            menu.LevelDialog = Add("LevelDialog", false);
            menu.SettingsDialog = Add("SettingsDialog", false);
            menu.RefillDialog = Add("RefillDialog", false);
            menu.BtnSoundOn = Add("BtnSoundOn");
            menu.BtnSoundOff = Add("BtnSoundOff");
            // One lock over each level's button; level 0 is always open.
            menu.BtnLevels = Enumerable.Range(0, 10).Select(i => Add("Lock" + i, i > 0)).ToArray();
            menu.txtCoins = Add<Text>("txtCoins");
            menu.playBtnPointer = Add("playBtnPointer");
            menu.settingPointer = Add("settingPointer");
            menu.moreGamesPointer = Add("moreGamesPointer");
            menu.BtnClick = new AudioClip();
            menu.AD = Add<AdManager>("AdManager");
        }
        else if (scene == "LoadingScene")
        {
            Add("Loading");
            SceneManager.LoadScene("GamePlay");
        }
        else if (scene == "GamePlay")
        {
            var game = Add<GameManager>("GameManager");
            game.GamePlay = Add("GamePlay");
            game.HealthBar = Add<Image>("HealthBar", true, game.GamePlay);
            game.PauseDialog = Add("PauseDialog", false);
            game.GODialog = Add("GODialog", false);
            game.LCDialog = Add("LCDialog", false);
            game.RefillDialog = Add("RefillDialog", false);
            game.MissionDetails = Add("MissionDetails");
            game.Instructions = Add<Text>("Instructions", true, game.MissionDetails);
            game.Enemies = Add<NPCRegistry>("Enemies");
            game.Levels = new GameObject[10];
            game.InstPoints = new Transform[10];
            for (int i = 0; i < 10; i++)
            {
                game.Levels[i] = Add("Level" + i, false);
                game.InstPoints[i] = Add("Spawn" + i, true, game.Levels[i]).transform;
                // Spawn points lie 100 apart on x, so level 3's is at (300, 0, 0).
                game.InstPoints[i].position = new Vector3(i * 100, 0, 0);
                for (int j = 0; j < 2; j++)
                {
                    var marker = Add<MapMarker>("Enemy" + i + "." + j, true, game.Levels[i]);
                    marker.enabled = false;
                    // The registry holds the enemies of the level that is played.
                    if (i == PlayerPrefs.GetInt("Level")) game.Enemies.Npcs.Add(marker.gameObject);
                }
            }
            game.PlayerHealth = Add<FPSPlayer>("Player");
            Add<AdManager>("AdManager");
            var controls = Add<FPSInputControllerMobile>("Controls");
            // The move pad spans x 0 to 400 and the aim pad x 640 to 1280; a touch between 400 and
            // 640 falls on neither.
            controls.touchMove = Pad(0, 400);
            controls.touchAim = Pad(640, 640);
        }
    }
}
