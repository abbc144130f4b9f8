/*
 * Checks the rules under the user's actions, mostly by importing rows directly: Import writes them
 * to a temporary CSV, parses it with ImportCSV and deletes the folder. Theories pair a reading or
 * score at a boundary with the colour or points expected. Where avatars, band colours, keys, the
 * desktop export or singletons are involved, a full PlayerScene is built instead, because those go
 * through UnitManager.Instance or the scene's desktop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using _Scripts.Scriptables.Enums;
using _Scripts.Scriptables.Models;
using _Scripts.Utilities;
using UnityEngine;
using Xunit;
using static PlayerScene;

/// <summary>
/// The rules the user's actions rest on: the import's skips, colours and scores, the avatar and
/// colour bands, the toggles, the export's columns, the helpers and the singletons.
/// </summary>
public class RuleTests
{
    private static UnitManager Units => UnitManager.Instance;

    /// <summary>
    /// The folder is deleted in finally, so a failing import leaves no file behind.
    /// </summary>
    private static List<ModelPatient> Import(params string[][] patients)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        try
        {
            return new ImportCSV().ImportPatients(WritePatients(folder, patients));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ImportSkipsRecentDiagnosesWithNoColumn23DateAndEmisNumberZero()
    {
        // The date is ten days back from now, so the case stays recent whenever the test runs.
        string recent = DateTime.Now.AddDays(-10).ToString("yyyy-MM-dd");
        List<ModelPatient> patients = Import(
            Patient(1, "Recent", 50, "Male", (20, recent), (23, "")),
            Patient(2, "RecentDated", 50, "Male", (20, recent)),
            Patient(0, "NoEmis", 50, "Male"),
            Patient(4, "Old", 50, "Male", (23, "")));
        // Only a recent diagnosis with an empty column 23 is dropped: RecentDated keeps the 2015
        // default there, and Old has an old diagnosis. EMIS number 0 is dropped regardless of its
        // dates.
        Assert.Equal(new[] { "RecentDated", "Old" }, patients.Select(p => p.FirstName));
        // A path to a file that does not exist gives an empty list rather than an exception.
        Assert.Empty(new ImportCSV().ImportPatients(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
    }

    [Fact]
    public void ImportFillsPlaceholdersForEmptyFields()
    {
        // The empty surgery name, code, NHS number, title, first name and surname each come back
        // as a placeholder, and the full name joins three of them.
        ModelPatient patient = Assert.Single(Import(Patient(1, "", 50, "Male", (0, ""), (1, ""), (3, ""), (4, ""), (6, ""))));
        Assert.Equal(("NoSurgeryName", "NoSurgeryCode", "NoNHSNo", "NoTitle NoFirstName NoSurName"), (patient.SurgeryName, patient.SurgeryCode, patient.NHSNumber, patient.FullName));
    }

    /// <summary>
    /// Maps a reading's date column to the model value it fills. Reading puts the number three
    /// columns after the date, and blood pressure's entry is the first of its pair.
    /// </summary>
    private static readonly Dictionary<int, Func<ModelPatient, ModelValue>> _readings = new Dictionary<int, Func<ModelPatient, ModelValue>>
    {
        [26] = p => p.Hba1C.Details,
        [30] = p => p.BloodPressure.Details.Item1,
        [38] = p => p.Cholesterol.Details,
        [42] = p => p.Cholesterol.QRISK,
        [46] = p => p.Cholesterol.LDL,
        [50] = p => p.Renal.EGFR,
        [54] = p => p.Renal.Creatinine,
        [58] = p => p.Urine.ACR,
        [70] = p => p.Bmi.Details,
    };

    [Theory]
    [InlineData(26, "53", "green")]
    [InlineData(26, "54", "yellow")]
    [InlineData(26, "65", "red")]
    [InlineData(30, "151", "green")]
    [InlineData(30, "181", "red")]
    [InlineData(38, "5", "green")]
    [InlineData(38, "6.6", "red")]
    [InlineData(42, "10", "green")]
    [InlineData(42, "20", "red")]
    [InlineData(46, "2.9", "green")]
    [InlineData(46, "3", "red")]
    [InlineData(50, "15", "green")]
    [InlineData(50, "60", "red")]
    [InlineData(54, "103", "green")]
    [InlineData(54, "300", "red")]
    [InlineData(58, "3", "green")]
    [InlineData(58, "30", "red")]
    [InlineData(70, "25", "green")]
    [InlineData(70, "40", "red")]
    public void EachReadingIsColouredAgainstItsInclusiveBounds(int dateColumn, string value, string colour)
    {
        // Green here is the RGB 0,153,76 colour, not the library's green, while yellow and red are
        // the library's. The rows sit on the edges: HbA1c 53 is still green and 54 already yellow,
        // and for LDL 2.9 is green and 3 red.
        var expected = new Dictionary<string, Color> { ["green"] = new Color32(0, 153, 76, 255), ["yellow"] = Color.yellow, ["red"] = Color.red };
        Assert.Equal(expected[colour], _readings[dateColumn](Assert.Single(Import(Patient(1, "Ann", 50, "Female", Reading(dateColumn, value))))).Indicator);
    }

    [Theory]
    [InlineData(26, "70", 25)]
    [InlineData(26, "60", 10)]
    [InlineData(26, "40", 5)]
    [InlineData(86, "", 0.1f)]
    public void EachColourScoresItsPoints(int dateColumn, string value, float points)
    {
        // Each case is one process, so the score is its points / (1 × 1.12); for example, HbA1c 70
        // is red, and 25 / 1.12 is about 22.32. A smoking date at column 86 with no value counts
        // as a process worth 0.1 points.
        Assert.Equal(points / 1.12f, Assert.Single(Import(Patient(1, "Ann", 50, "Female", Reading(dateColumn, value)))).RiskScoreFromCareProcesses, 4);
    }

    [Fact]
    public void TheLastSmokingColumnWithADateDecidesTheStatus()
    {
        // Four smoking columns are dated, and column 90, the last one, sets the status and date,
        // while column 93 holds the pack years. Together they count as one care process, not four.
        ModelPatient patient = Assert.Single(Import(Patient(1, "Ann", 50, "Female", (74, "2020-01-01"), (78, "2021-01-01"), (86, "2022-01-01"), (90, "2022-01-01"), (93, "12.5"))));
        Assert.Equal((SmokingStatus.NonSmoker, Color.blue, new DateTime(2022, 1, 1), 12.5f), (patient.Smoking.Status, patient.Smoking.Indicator, patient.Smoking.Date, patient.Smoking.PackYears));
        Assert.Equal(new[] { CareProcess.SmokingStatus }, patient.CareProcesses);
    }

    [Theory]
    [InlineData(4, 1.12f)]
    [InlineData(5, 0.85f)]
    public void TheScoreIsDividedByTheCountTimesAFactorThatFallsAboveFour(int count, float factor)
    {
        // Each reading is green: 5 points.
        (int, string)[] readings = new[] { 26, 30, 38, 50, 70 }.Take(count).SelectMany(c => Reading(c, "1")).ToArray();
        ModelPatient patient = Assert.Single(Import(Patient(1, "Ann", 50, "Female", readings)));
        Assert.Equal(count, patient.CareProcesses.Count);
        Assert.Equal(5 * count / (count * factor), patient.RiskScoreFromCareProcesses, 4);
    }

    [Fact]
    public void TheAvatarComesFromHouseboundThenAgeBandThenGender()
    {
        using var scene = new PlayerScene(
            Patient(1, "A", 18, "Male"), Patient(2, "B", 19, "Male"), Patient(3, "C", 70, "Male"), Patient(4, "D", 71, "Male"), Patient(5, "E", 10, "Male", (94, "Yes")),
            Patient(6, "F", 18, "Female"), Patient(7, "G", 70, "Female"), Patient(8, "H", 71, "Female"), Patient(9, "I", 80, "Female", (94, "Yes")));
        Assert.Equal(
            new[] { typeof(YoungMale), typeof(_Scripts.Units.Heroes.Man), typeof(_Scripts.Units.Heroes.Man), typeof(ElderlyMale), typeof(HouseboundMale), typeof(YoungFemale), typeof(Woman), typeof(ElderlyFemale), typeof(HousboundFemale) },
            "ABCDEFGHI".Select(name => scene.Figure(name.ToString()).GetType()));
        // The method is private, so it is found by name through reflection, and renaming it or
        // changing its parameters fails only when this test runs. A gender cast from 2 is expected
        // to give Zennelia.
        MethodInfo avatar = typeof(UnitManager).GetMethod("getAvatarFromDemos", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(AvatarType.Zennelia, avatar.Invoke(Units, new object[] { 40, (PatientGender)2, false }));
    }

    [Theory]
    [InlineData(0, 0, 0, 0)]
    [InlineData(7.9f, 53, 111, 53)]
    [InlineData(8, 181, 170, 100)]
    [InlineData(15, 181, 170, 100)]
    [InlineData(15.1f, 133, 33, 24)]
    public void RiskScoresColourByTheThresholds(float score, byte r, byte g, byte b)
    {
        using var scene = new PlayerScene();
        Assert.Equal((Color)new Color32(r, g, b, 255), Units.GetColourFromRiskScore(score));
    }

    [Fact]
    public void BandKeysToggleOnlyTheFiguresInsideTheLastBoxWhenItHeldAny()
    {
        // Rob scores about 22.3, which is red, and Ray is expected in the red band too. Rob stands
        // at station 1 and Ray at station 2.
        using var scene = new PlayerScene(Patient(1, "Rob", 40, "Male", Reading(26, "70")), Patient(2, "Ray", 50, "Male", Reading(26, "70").Concat(Reading(30, "190")).ToArray()));
        scene.Do("wait 6");
        // The box holds Rob, so R toggles only him, first off and then on again; Ray is outside
        // the box, is never selected and keeps his red.
        scene.DragAround(1);
        scene.Do("key R");
        Assert.Empty(Units.ListOfSelectedPatients);
        scene.Do("key R");
        Assert.Equal(new[] { scene.Figure("Rob") }, Units.ListOfSelectedPatients);
        Assert.Equal((Color)new Color32(133, 33, 24, 255), scene.Figure("Ray").SpriteRenderer.color);
    }

    [Fact]
    public void TheExportWritesFlagsAndBlanksAndAnEmptySelectionAsTheHeaderAlone()
    {
        // The scene supplies the desktop that Export writes to.
        using var scene = new PlayerScene();
        string path = Path.Combine(scene.Desktop, "SelectedPatients.csv");
        ModelPatient patient = Assert.Single(Import(Patient(1, "Ann", 50, "Female", Reading(70, "30").Append((94, "Yes")).ToArray())));
        new ExportCSV().Export(new List<ModelPatient> { patient });
        string[] row = File.ReadAllLines(path)[1].Split(',');
        // With a BMI reading and the housebound flag, those columns are filled, and the ones for
        // missing readings stay blank.
        Assert.Equal(("Housebound", "1", "", "BMI", "", "30", "01/03/2024", ""), (row[23], row[24], row[26], row[32], row[36], row[51], row[52], row[54]));
        // Exporting nothing rewrites the file with the header alone, which still has 55 fields.
        new ExportCSV().Export(new List<ModelPatient>());
        Assert.Equal(55, Assert.Single(File.ReadAllLines(path)).Split(',').Length);
    }

    [Fact]
    public void HelpersStripWhitespaceAndFallBackWhenTextDoesNotParse()
    {
        Assert.Equal("9434765919", " 943 476\t5919\n".RemoveWhitespace());
        // A bare year parses to 1 January of that year, and text that is no date falls back to 1
        // January 1890.
        Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(1975, 1, 1), new DateTime(1890, 1, 1) }, new[] { "2024-03-01", "1975", "soon" }.Select(Helpers.CheckDateTime));
        // Empty or non-numeric text gives 0.
        Assert.Equal(new[] { 4.5f, 0, 0 }, new[] { "4.5", "", "x" }.Select(Helpers.CheckifFloat));
        // The int parse takes whole numbers only, so 1.5 and null both give 0.
        Assert.Equal(new[] { 12, 0, 0 }, new[] { "12", "1.5", null }.Select(Helpers.CheckifInt));
    }

    [Fact]
    public void ASecondSingletonDestroysItsObjectAndKeepsTheFirst()
    {
        using var scene = new PlayerScene();
        Systems first = Systems.Instance;
        var copy = new GameObject("Copy");
        copy.AddComponent<Systems>();
        Runtime.Awake(new[] { copy });
        // A short wait lets the duplicate be destroyed, after which the first instance remains and
        // the copy's object is gone from the runtime.
        scene.Do("wait 0.02");
        Assert.Same(first, Systems.Instance);
        Assert.DoesNotContain(copy, Runtime.Objects);
    }
}
