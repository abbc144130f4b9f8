// Stand-in for the Unity player and for the scene and Resources assets made in Unity's editor: it
// builds DiabetesEight's one scene and runs its frames at a fixed step of game time, with each line
// of input standing in for the mouse and keyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using _Scripts.Scriptables.Enums;
using TMPro;
using UnityEngine;

public static class ScenePlayer
{
    /// <summary>
    /// Each frame advances game time by exactly this, unlike Unity, where frame time varies.
    /// </summary>
    public const float Step = 0.02f;
    private const int DragFrames = 10;
    private static Vector3 _mouse;

    private static readonly Dictionary<AvatarType, Type> _heroes = new Dictionary<AvatarType, Type>
    {
        [AvatarType.Zennelia] = typeof(Zennelia),
        [AvatarType.HouseboundMale] = typeof(HouseboundMale),
        [AvatarType.YoungMale] = typeof(YoungMale),
        [AvatarType.Man] = typeof(_Scripts.Units.Heroes.Man),
        [AvatarType.ElderlyMale] = typeof(ElderlyMale),
        [AvatarType.HouseboundFemale] = typeof(HousboundFemale),
        [AvatarType.YoungFemale] = typeof(YoungFemale),
        [AvatarType.Woman] = typeof(Woman),
        [AvatarType.ElderlyFemale] = typeof(ElderlyFemale),
    };

    public static void Main()
    {
        Load();
        Run(Console.In);
    }

    /// <summary>
    /// Puts the assets in their Resources folders, builds the scene, awakes it and runs its first
    /// frame.
    /// </summary>
    public static void Load()
    {
        // Fixed here; in Unity these are read-only and come from the display.
        Screen.width = 1920;
        Screen.height = 1080;
        foreach (KeyValuePair<AvatarType, Type> hero in _heroes)
        {
            var figure = new GameObject(hero.Key.ToString());
            var unit = (HeroUnitBase)figure.AddComponent(hero.Value);
            unit.SpriteRenderer = figure.AddComponent<SpriteRenderer>();
            // Within 0.5 of a station's centre a figure overlaps the station's collider.
            figure.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
            SetField(unit, "_someSound", new AudioClip { name = hero.Key.ToString() });
            Resources.Add("Heroes", new ScriptableHero { name = hero.Key.ToString(), HeroType = hero.Key, Prefab = Runtime.MakeAsset(unit) });
        }

        var station = new GameObject("CareProcess");
        var careProcesses = station.AddComponent<CareProcesses>();
        careProcesses.Renderer = station.AddComponent<SpriteRenderer>();
        // Stations stand 1.92 apart, so these boxes never overlap each other.
        station.AddComponent<Collider2D>().size = new Vector2(1.5f, 1.5f);
        var counter = new GameObject("Counter");
        counter.transform.parent = station.transform;
        careProcesses.CounterText = counter.AddComponent<TextMeshPro>();
        careProcesses.CounterText.text = "0";
        Resources.Add("CareProcesses", Runtime.MakeAsset(careProcesses).gameObject);
        Resources.Add("Enemies", new ScriptableCareProcesses { name = "CareProcesses", Sprites = Enumerable.Range(0, 9).Select(i => new Sprite { name = i.ToString() }).ToArray() });

        new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 5;
        var systems = new GameObject("Systems");
        systems.AddComponent<Systems>();
        systems.AddComponent<GameManager>();
        systems.AddComponent<ResourceSystem>();
        var unitManager = systems.AddComponent<UnitManager>();
        unitManager.LowRiskThreshold = 8;
        unitManager.HighRiskThreshold = 15;
        var audioSystem = systems.AddComponent<AudioSystem>();
        SetField(audioSystem, "_musicSource", Child(systems, "Music").AddComponent<AudioSource>());
        SetField(audioSystem, "_soundsSource", Child(systems, "Sounds").AddComponent<AudioSource>());
        var selectionArea = Child(systems, "SelectionArea");
        selectionArea.AddComponent<SpriteRenderer>();
        SetField(systems.AddComponent<SelectManager>(), "selectionAreaTransform", selectionArea.transform);
        Runtime.Awake(Runtime.Objects.ToList());
        Frame(_mouse, false, false, false, null);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // A private [SerializeField] field, set as Unity's serializer sets it.
    private static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Runs each command of the input, then quits the scene.
    /// </summary>
    public static void Run(TextReader input)
    {
        try
        {
            string line;
            while ((line = input.ReadLine()) != null) Execute(line);
        }
        finally
        {
            Runtime.Quit();
        }
    }

    /// <summary>
    /// wait SECONDS, click X Y, drag X1 Y1 X2 Y2, key K or show; screen pixels from the bottom left.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        bool HasNumbers(int n) => numbers.Length == n && !numbers.Any(float.IsNaN);
        switch (words[0])
        {
            case "wait" when HasNumbers(1):
                // Seconds round to whole steps: wait 6 runs 300 frames, and wait 0.01 is half a
                // step, which rounds to even, so none.
                for (int i = 0; i < Math.Round(numbers[0] / Step); i++) Frame(_mouse, false, false, false, null);
                break;
            case "click" when HasNumbers(2):
                Frame(new Vector3(numbers[0], numbers[1]), true, true, false, null);
                Frame(_mouse, false, false, true, null);
                break;
            case "drag" when HasNumbers(4):
                var start = new Vector3(numbers[0], numbers[1]);
                var end = new Vector3(numbers[2], numbers[3]);
                Frame(start, true, true, false, null);
                for (int i = 1; i <= DragFrames; i++) Frame(start + (end - start) * ((float)i / DragFrames), false, true, false, null);
                Frame(end, false, false, true, null);
                break;
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key):
                Frame(_mouse, false, false, false, key);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine($"Unknown command: {line}");
                break;
        }
    }

    private static void Frame(Vector3 mouse, bool buttonDown, bool button, bool buttonUp, KeyCode? keyDown)
    {
        _mouse = mouse;
        Input.Set(mouse, buttonDown, button, buttonUp, keyDown);
        Runtime.Frame(Step);
    }

    private static void Show()
    {
        foreach (CareProcesses station in UnityEngine.Object.FindObjectsOfType(typeof(CareProcesses)))
        {
            Console.WriteLine($"Station {station.name} at {Pixel(station.transform.position)} counter {station.CounterText.text}");
        }
        foreach (HeroUnitBase figure in UnityEngine.Object.FindObjectsOfType(typeof(HeroUnitBase)))
        {
            Color c = figure.SpriteRenderer.color;
            Console.WriteLine(string.Create(CultureInfo.InvariantCulture,
                $"Figure {figure.PatientName} processes {figure.Patient.CareProcesses.Count} risk {figure.RiskScoreFromCp:F2} colour {Math.Round(c.r * 255)},{Math.Round(c.g * 255)},{Math.Round(c.b * 255)} at {Pixel(figure.transform.position)}"));
        }
    }

    private static string Pixel(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        return string.Create(CultureInfo.InvariantCulture, $"({screen.x:F0}, {screen.y:F0})");
    }
}
