// The console program that plays the Unity engine's part for the scripts in src/: it holds the
// scenes of the build list with their objects, as their scene files would, runs the frames, and
// turns each typed line into what a button's OnClick does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public const float FrameTime = 0.02f;
    static readonly List<GameObject> scripts = new List<GameObject>();
    static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    public static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            string output = Do(line);
            if (output != "") Console.WriteLine(output);
        }
        Engine.Quit();
    }

    // Opens the main menu.
    public static void Start()
    {
        Engine.buildList = new[] { "MainMenu", "LevelSelection", "SampleScene", "House", "ShopMenu", "UpgradeMenu", "TutoLevel",
            "Gems-Packs", "RainbowitePack", "SkinsMenu", "Exchange", "Minernecessity", "Utility" };
        Engine.buildScene = Build;
        Engine.Reset();
        Settle();
    }

    // One typed line, then frames until no coroutine is pending or a second has passed.
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        if (words.Length == 0) return output;
        try
        {
            if (words[0] == "look") return Look();
            if (words[0] == "wait") Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words.Length == 2 && (words[1] == "on" || words[1] == "off") && named.ContainsKey(words[0])) named[words[0]].SetActive(words[1] == "on");
            else output = Click(words);
        }
        catch (Exception e) { return ((e as TargetInvocationException)?.InnerException ?? e).Message; }
        Settle();
        return output;
    }

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
    }

    static void Settle()
    {
        int frames = 0;
        do Engine.Frame(FrameTime); while (Engine.Busy && ++frames < 1 / FrameTime);
    }

    // Calls the public method of that name on the scene's script that has it. realBuyManager's are
    // left out: the store calls them after a paid purchase, and no store is part of this program.
    static string Click(string[] words)
    {
        var (script, method) = Engine.Scripts.Where(s => !(s is realBuyManager))
            .Select(s => (s, s.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
            .FirstOrDefault(found => found.Item2 != null);
        if (method == null) return "no button calls " + words[0];
        object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(Vector3)
            ? new Vector3(Number(words[1]), Number(words[2]), Number(words[3]))
            : Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(script, args);
        return "";
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    // The scene's objects, set up as the scene file holds them, then awoken in this order.
    static void Build(string scene)
    {
        scripts.Clear();
        named.Clear();
        Script<dataManager>().sharedData = new gameData();
        Script<lifeManager>().noLifeLeft = Panel("noLifeLeft");
        if (scene == "SampleScene" || scene == "TutoLevel") Level(scene == "TutoLevel");
        else Menu(scene);
        scripts.ForEach(g => g.SetActive(true));
    }

    static void Menu(string scene)
    {
        Script<printRessourcesManager>();
        Script<sceneLoaderManager>();
        var levels = Script<levelManager>();
        Script<mainMenu>();
        if (scene == "LevelSelection")
        {
            levels.keepLevel = new GameObject("keepLevel");
            Script<keepLevelScript>(levels.keepLevel);
            levels.notAccessLevel = Panel("notAccessLevel");
        }
        if (scene == "ShopMenu" || scene == "Exchange" || scene == "Utility") Script<shopManagement>();
        if (scene == "RainbowitePack" || scene == "Gems-Packs" || scene == "Minernecessity") Script<realBuyManager>();
        if (scene == "House") Script<menuDwarfPosition>(new GameObject("house dwarf"));
        if (scene == "UpgradeMenu") Panels(Script<pickaxeTierManager>(), name => !name.EndsWith("Colored"));
    }

    static void Level(bool tutorial)
    {
        Script<levelManager>();
        var timer = Script<timerScript>();
        timer.imageLose = Panel("imageLose");
        timer.settingsMenu = Panel("settingsMenu");
        Script<breadManager>();
        Script<printRessourcesManager>();
        var materials = Script<materialManager>();
        foreach (var f in typeof(materialManager).GetFields().Where(f => f.FieldType == typeof(Material))) f.SetValue(materials, new Material { name = f.Name });
        var objective = Script<objectiveManager>();
        objective.winPanel = Panel("winPanel");
        objective.background = new GameObject("background");
        objective.background.AddComponent<SpriteRenderer>();
        var pillar = Script<pillarCreation>();
        pillar.m_nombreEtage = 20;
        pillar.m_largeurPillier = 10;
        pillar.m_sizeblock = 2;
        pillar.pillar = new Material();
        var pivot = new GameObject("pivot camera");
        var dwarf = new GameObject("dwarf");
        dwarf.AddComponent<SpriteRenderer>();
        dwarf.AddComponent<Animator>();
        var start = Script<characterInitialization>();
        start.pivotCamera = pivot;
        start.mainCamera = new GameObject("Main Camera");
        start.characterPlane = dwarf;
        start.hauteur_camera = 3;
        start.recul_camera = 12;
        var controller = Script<characterController>(dwarf);
        controller.pivotCamera = pivot;
        controller.m_fallDelay = 0.1f;
        var view = Script<moveFromPillar>(pivot);
        typeof(moveFromPillar).GetField("m_interpolationTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, 0.5f);
        view.lightScene = new GameObject("Directional Light").AddComponent<Light>();
        Script<blockManager>();
        Script<specialBlockManager>();
        var dynamite = Script<dynamiteManager>();
        dynamite.pivotCamera = pivot;
        dynamite.characterPlane = dwarf;
        dynamite.particleExplosion = new GameObject("explosion").AddComponent<ParticleSystem>();
        if (tutorial) Panels(Script<tutoManager>(), name => false);
    }

    // Adds a script, held inactive until the scene is set up, with a Text for each Text field.
    static T Script<T>(GameObject holder = null) where T : MonoBehaviour, new()
    {
        holder = holder ?? new GameObject(typeof(T).Name);
        if (!scripts.Contains(holder)) { holder.SetActive(false); scripts.Add(holder); }
        T script = holder.AddComponent<T>();
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Text)))
            f.SetValue(script, new GameObject(typeof(T).Name + "." + f.Name).AddComponent<Text>());
        return script;
    }

    // Gives each GameObject field of the script an object of that name, shown or hidden.
    static void Panels(MonoBehaviour script, Func<string, bool> shown)
    {
        foreach (var f in script.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject)))
            f.SetValue(script, Panel(f.Name, shown(f.Name)));
    }

    static GameObject Panel(string name, bool shown = false)
    {
        var panel = new GameObject(name);
        panel.SetActive(shown);
        named[name] = panel;
        return panel;
    }

    // The active scene, the shown texts and panels, and in a level the face in view.
    public static string Look()
    {
        var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (var g in Engine.Objects.Where(g => g.activeSelf))
        {
            var t = g.GetComponent<Text>();
            if (t != null && t.text != "") text.AppendLine(g.name + ": " + t.text.Replace("\n", " "));
            else if (named.ContainsKey(g.name)) text.AppendLine("[" + g.name + "]");
            else if (g.GetComponent<menuDwarfPosition>() != null) text.AppendLine(g.name + " at " + g.transform.position);
        }
        if (Engine.Scripts.OfType<pillarCreation>().Any()) text.Append(Face());
        return text.ToString().TrimEnd();
    }

    // Each floor from the top, left to right as the camera sees it: a block's type id, . where
    // empty, D for the dwarf.
    static string Face()
    {
        var pillar = pillarCreation.Instance;
        var dwarf = characterController.Instance.playerCoordinate;
        int face = moveFromPillar.Instance.m_actualFace, last = pillar.m_largeurPillier - 1;
        var text = new StringBuilder($"face {face}, dwarf at ({dwarf.x}, {dwarf.y}, {dwarf.z})\n");
        for (int y = pillar.m_nombreEtage - 1; y >= 0; y--)
        {
            for (int i = 0; i <= last; i++)
            {
                int x = face == 0 ? i : face == 1 ? last : face == 2 ? last - i : 0;
                int z = face == 0 ? 0 : face == 1 ? i : face == 2 ? last : last - i;
                if (x == dwarf.x && y == dwarf.y && z == dwarf.z) text.Append("  D");
                else if (blockManager.Instance.getIfPresent(x, y, z) == 1) text.Append(pillar.pillarPrincipal[x, y, z].blockTypeId.ToString().PadLeft(3));
                else text.Append("  .");
            }
            text.AppendLine("   floor " + y);
        }
        return text.ToString();
    }
}
