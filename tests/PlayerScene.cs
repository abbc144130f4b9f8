using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the singletons hold static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The player's scene on a patient file written to a desktop of the test's own, with the console
/// captured; disposing quits the scene.
/// </summary>
sealed class PlayerScene : IDisposable
{
    private readonly string _home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly StringWriter _log = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    private readonly CultureInfo _culture = CultureInfo.CurrentCulture;

    public PlayerScene(params string[][] patients) : this(CultureInfo.CurrentCulture, patients) { }

    /// <summary>
    /// The scene on a machine of the given locale, until disposed.
    /// </summary>
    public PlayerScene(CultureInfo locale, params string[][] patients)
    {
        CultureInfo.CurrentCulture = locale;
        Directory.CreateDirectory(Desktop);
        if (patients.Length > 0) WritePatients(Desktop, patients);
        Environment.SetEnvironmentVariable("HOME", _home);
        Console.SetOut(_log);
        ScenePlayer.Load();
    }

    public string Desktop => Path.Combine(_home, "Desktop");
    public string Log => _log.ToString();

    public void Do(params string[] commands)
    {
        foreach (string command in commands) ScenePlayer.Execute(command);
    }

    public List<HeroUnitBase> Figures => UnitManager.Instance.GetUnitsofType<HeroUnitBase>();
    public HeroUnitBase Figure(string firstName) => Figures.Single(f => f.Patient.FirstName == firstName);

    public static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    /// <summary>
    /// A box drag of 90 pixels around a station's centre, which holds its figures and no others.
    /// </summary>
    public void DragAround(int station)
    {
        Vector3 centre = Screen(UnitManager.Instance.CareProcessLocationMap[station]);
        Do(FormattableString.Invariant($"drag {centre.x - 90} {centre.y - 90} {centre.x + 90} {centre.y + 90}"));
    }

    public void Dispose()
    {
        ScenePlayer.Run(new StringReader(""));
        Console.SetOut(_console);
        CultureInfo.CurrentCulture = _culture;
        Directory.Delete(_home, true);
    }

    /// <summary>
    /// Writes the patient file, header first, and gives its path.
    /// </summary>
    public static string WritePatients(string folder, params string[][] patients)
    {
        string path = Path.Combine(folder, "DMEightCareProcesses.csv");
        string[] header = Enumerable.Range(0, 95).Select(i => "Column" + i).ToArray();
        File.WriteAllLines(path, patients.Prepend(header).Select(p => string.Join(",", p)));
        return path;
    }

    /// <summary>
    /// A row of the desktop export (95 columns): a patient diagnosed years ago, with the given
    /// fields by column.
    /// </summary>
    public static string[] Patient(int emisNo, string firstName, int age, string gender, params (int Column, string Value)[] fields)
    {
        var row = new string[95];
        Array.Fill(row, "");
        row[0] = "Example Surgery";
        row[1] = "A00001";
        row[2] = emisNo.ToString();
        row[3] = "943 476 5919";
        row[4] = "Mrs";
        row[5] = firstName;
        row[6] = "Jones";
        row[7] = age.ToString();
        row[8] = "1970-01-02";
        row[9] = gender;
        row[20] = "2015-06-01";
        row[23] = "2015-06-01";
        foreach ((int column, string value) in fields) row[column] = value;
        return row;
    }

    /// <summary>
    /// A dated reading: the date at its column and the value three columns on.
    /// </summary>
    public static (int, string)[] Reading(int dateColumn, string value) => new[] { (dateColumn, "2024-03-01"), (dateColumn + 3, value) };

    // HbA1c 70 (red 25), systolic 120 (green 5), cholesterol 5.5 (yellow 10): 40 / (3 x 1.12).
    public static (int, string)[] ThreeProcesses => Reading(26, "70").Concat(Reading(30, "120")).Concat(Reading(38, "5.5")).ToArray();
}
