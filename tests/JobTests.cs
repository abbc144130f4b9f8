/*
 * End-to-end checks of the player's scene. Each test builds a PlayerScene, which writes the given
 * patient rows as a CSV on a fresh temporary desktop, sets the locale, captures the console and
 * loads the scene. The test then drives the scene with text commands such as wait, drag, key and
 * click. The assertions read back the captured log, the figures' types, colours and screen
 * positions, the station counters and the exported CSV. Each scene is disposed at the end of its
 * using block, which quits it and restores the console and locale.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using _Scripts.Scriptables.Enums;
using _Scripts.Scriptables.Models;
using UnityEngine;
using Xunit;
using static PlayerScene;

/// <summary>
/// One test for each thing a user does, through the player's scene and input commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// These are the colours the figures are expected to show: Navy for a selected figure, and
    /// Amber, Red and Green for the risk-score bands (8 to 15, above 15, and below 8, as RuleTests
    /// sets out). Each Color32 becomes a Color by dividing its bytes by 255, so the comparisons are
    /// against those exact floats.
    /// </summary>
    private static readonly Color Navy = new Color32(0, 0, 128, 255);
    private static readonly Color Amber = new Color32(181, 170, 100, 255);
    private static readonly Color Red = new Color32(133, 33, 24, 255);
    private static readonly Color Green = new Color32(53, 111, 53, 255);

    // A locale that writes decimals with a comma and takes a point as a thousands separator.
    private static readonly CultureInfo CommaDecimals = CultureInfo.GetCultureInfo("es-ES");

    /// <summary>
    /// The manager is read on each use because every scene makes its own, and disposing a scene
    /// leaves Instance null, so a cached value would point at a dead scene.
    /// </summary>
    private static UnitManager Units => UnitManager.Instance;

    [Fact]
    public void StartLoadsTheAssetsAndChainsTheStatesToHeroTurn()
    {
        using var scene = new PlayerScene();
        // The expected text lists the states from last to first, with HeroTurn before Starting, so
        // the order in which the states write their messages is pinned here.
        Assert.Contains("New state: HeroTurn\nNew state: SpawningEnemies\nNew state: SpawningHeroes\nNew state: Starting\n", scene.Log);
        Assert.Equal(GameState.HeroTurn, GameManager.Instance.State);
        ResourceSystem resources = ResourceSystem.Instance;
        // Sorting the heroes' types and comparing them with the whole enum checks that every
        // AvatarType has exactly one hero.
        Assert.Equal(Enum.GetValues<AvatarType>(), resources.Heroes.Select(h => h.HeroType).OrderBy(t => t));
        Assert.NotNull(resources.GetCareProcessPreFab());
        Assert.Equal(9, resources.GetCareProcessesSprites().Sprites.Length);
    }

    [Fact]
    public void ImportReadsTheDesktopFileAndScoresEachPatient()
    {
        // Under es-ES a comma is the decimal separator, so this checks that the cholesterol
        // reading 5.5 still imports as 5.5. Ann's columns 13 and 94 set her town and housebound
        // flag.
        using var scene = new PlayerScene(CommaDecimals,
            Patient(101, "Ann", 64, "Female", ThreeProcesses.Append((13, "Leeds")).Append((94, "Yes")).ToArray()),
            Patient(102, "", 40, "Male", (4, "")));
        ModelPatient ann = scene.Figure("Ann").Patient;
        Assert.Equal(("Mrs Ann Jones", 64, PatientGender.Female, "Leeds", true), (ann.FullName, ann.Age, ann.Gender, ann.Town, ann.IsHousebound));
        Assert.Equal((70f, new DateTime(2024, 3, 1), 5.5f), (ann.Hba1C.Details.Value, ann.Hba1C.Details.Date, ann.Cholesterol.Details.Value));
        Assert.Equal(new[] { CareProcess.Hba1C, CareProcess.BloodPressure, CareProcess.Cholesterol }, ann.CareProcesses);
        // The tolerance of four decimal places allows for float rounding of 40 / 3.36, which is
        // about 11.905.
        Assert.Equal(40 / (3 * 1.12f), ann.RiskScoreFromCareProcesses, 4);
        // The empty title and first name fall back to placeholders while the surname stays.
        Assert.Equal("NoTitle NoFirstName Jones", scene.Figures.Single(f => f.Patient.EmisNo == 102).Patient.FullName);
    }

    [Fact]
    public void EachPatientGetsAFigureOfItsAvatarOnScreenColouredByItsBand()
    {
        using var scene = new PlayerScene(Patient(1, "Ann", 64, "Female", ThreeProcesses), Patient(2, "Bob", 80, "Male"));
        Assert.Equal(2, scene.Figures.Count);
        // Ann scores about 11.9, which is the amber band, and at 64 she gets the Woman avatar. Bob
        // has no readings, and the black expected for him is the colour RuleTests gives a score of
        // zero; at 80 he is ElderlyMale.
        Assert.Equal((typeof(Woman), Amber), (scene.Figure("Ann").GetType(), scene.Figure("Ann").SpriteRenderer.color));
        Assert.Equal((typeof(ElderlyMale), Color.black), (scene.Figure("Bob").GetType(), scene.Figure("Bob").SpriteRenderer.color));
        foreach (Vector3 at in scene.Figures.Select(f => Screen(f.transform.position)))
        {
            Assert.InRange(at.x, 0, 1920);
            Assert.InRange(at.y, 0, 1080);
        }
    }

    [Fact]
    public void NoPatientsGiveOneZenneliaAtTheOrigin()
    {
        // With no patients, no file is written, and the scene is expected to place a single
        // Zennelia at the world origin.
        using var scene = new PlayerScene();
        HeroUnitBase figure = Assert.Single(scene.Figures);
        Assert.IsType<Zennelia>(figure);
        Assert.Equal(new Vector3(0, 0, 0), figure.transform.position);
    }

    [Fact]
    public void StationsStandLeftToRightAtMidScreenNamedByIndexAndMapped()
    {
        using var scene = new PlayerScene();
        var stations = Units.GetUnitsofType<CareProcesses>();
        Assert.Equal(Enumerable.Range(0, 9).Select(i => i.ToString()), stations.Select(s => s.name));
        foreach (CareProcesses station in stations)
        {
            int index = int.Parse(station.name);
            Vector3 at = Screen(station.transform.position);
            // The station's x runs 125 + 207.8 × index pixels, so station 0 is at 125 and station
            // 8 at 1787.4. The trailing 2 is the number of decimal places compared.
            Assert.Equal(125 + 207.8f * index, at.x, 2);
            Assert.Equal(540f, at.y, 2);
            // The map entry must equal the station's own position, with z dropped by the Vector2
            // conversion. DragAround and the walk check below find stations through this map.
            Assert.Equal((Vector2)station.transform.position, Units.CareProcessLocationMap[index]);
        }
    }

    [Fact]
    public void EachFigurePlaysItsSoundThenWalksToTheStationOfItsCount()
    {
        using var scene = new PlayerScene(Patient(1, "Ann", 64, "Female", ThreeProcesses), Patient(2, "Tom", 30, "Male"));
        Assert.DoesNotContain("Sound:", scene.Log);
        scene.Do("wait 6");
        Assert.Contains("Sound: Woman at volume 1\n", scene.Log);
        Assert.Contains("Sound: Man at volume 1\n", scene.Log);
        foreach (HeroUnitBase figure in scene.Figures)
        {
            // A figure walks to the station indexed by its number of care processes: Ann's three
            // send her to station 3, and Tom's none send him to station 0. She must end within
            // half a world unit, with a little room for rounding.
            Vector2 offset = (Vector2)figure.transform.position - Units.CareProcessLocationMap[figure.Patient.CareProcesses.Count];
            Assert.True(Math.Sqrt(offset.x * offset.x + offset.y * offset.y) <= 0.5001, figure.PatientName);
        }
    }

    [Fact]
    public void AStationCountsTheArrivingFiguresOfItsCount()
    {
        using var scene = new PlayerScene(Patient(1, "Ann", 64, "Female", ThreeProcesses), Patient(2, "Eve", 50, "Female", ThreeProcesses), Patient(3, "Tom", 30, "Male"));
        scene.Do("wait 6");
        // Ann and Eve both have three processes and Tom has none, so station 3 shows 2, station 0
        // shows 1, and the others stay at 0.
        Assert.Equal(new[] { "1", "0", "0", "2", "0", "0", "0", "0", "0" }, Units.GetUnitsofType<CareProcesses>().Select(s => s.CounterText.text));
    }

    [Fact]
    public void ADragSelectsTheFiguresInTheBoxAndRecoloursTheLastSelection()
    {
        using var scene = new PlayerScene(Patient(1, "Ann", 64, "Female", ThreeProcesses), Patient(2, "Tom", 30, "Male"));
        scene.Do("wait 6");
        // A box around station 3 holds only Ann, so she is selected, turns Navy and her full name
        // is logged.
        scene.DragAround(3);
        Assert.Equal(new[] { scene.Figure("Ann") }, Units.ListOfSelectedPatients);
        Assert.Equal(Navy, scene.Figure("Ann").SpriteRenderer.color);
        Assert.Contains("\nMrs Ann Jones\n", scene.Log);
        // A new box replaces the selection rather than adding to it, and Ann returns to her amber
        // band colour.
        scene.DragAround(0);
        Assert.Equal(new[] { scene.Figure("Tom") }, Units.ListOfSelectedPatients);
        Assert.Equal((Amber, Navy), (scene.Figure("Ann").SpriteRenderer.color, scene.Figure("Tom").SpriteRenderer.color));
    }

    [Fact]
    public void BandKeysToggleTheirBandOfAllFiguresWhenTheLastBoxHeldNone()
    {
        using var scene = new PlayerScene(
            Patient(1, "Rob", 40, "Male", Reading(26, "70")),
            Patient(2, "Ann", 64, "Female", ThreeProcesses),
            Patient(3, "Gus", 30, "Male", Reading(30, "120").Concat(Reading(70, "20")).ToArray()));
        // Rob scores 25 / 1.12, about 22.3, which is the red band; Ann is amber and Gus is
        // expected in the green band. The corner box from 10,10 to 20,20 holds no figure, so R
        // then picks every red figure, which is Rob.
        scene.Do("wait 6", "drag 10 10 20 20", "key R");
        Assert.Equal(new[] { scene.Figure("Rob") }, Units.ListOfSelectedPatients);
        // Y and G add every amber and green figure, and R removes the red ones again because each
        // key toggles its band. Deselected Rob returns to red while the others show Navy.
        scene.Do("key Y", "key G", "key R");
        Assert.Equal(new[] { scene.Figure("Ann"), scene.Figure("Gus") }, Units.ListOfSelectedPatients);
        Assert.Equal((Red, Navy, Navy), (scene.Figure("Rob").SpriteRenderer.color, scene.Figure("Ann").SpriteRenderer.color, scene.Figure("Gus").SpriteRenderer.color));
    }

    [Fact]
    public void KeyEExportsTheSelectionToTheDesktopInTheClassMapLayout()
    {
        using var scene = new PlayerScene(CommaDecimals,
            Patient(101, "Ann", 64, "Female", ThreeProcesses),
            Patient(102, "Eve", 50, "Female", ThreeProcesses.Append((1, "Z99999")).ToArray()));
        scene.Do("wait 6");
        scene.DragAround(3);
        scene.Do("key E");
        string[][] rows = File.ReadAllLines(Path.Combine(scene.Desktop, "SelectedPatients.csv")).Select(l => l.Split(',')).ToArray();
        Assert.Equal(3, rows.Length);
        // Every row, header included, must have 55 fields; a decimal comma from the es-ES locale
        // would split a field and change this count.
        Assert.All(rows, r => Assert.Equal(55, r.Length));
        Assert.Equal(("NHSNumber", "PCN", "EmisNo", "EmisNo", "RiskScore", "SmokingStatus"), (rows[0][0], rows[0][1], rows[0][4], rows[0][21], rows[0][25], rows[0][54]));
        // The NHS number loses its spaces, the birth date 1970-01-02 is written day first, the
        // score of about 11.905 appears as 11.9 with a point, and a reading date appears as
        // 01/03/2024.
        Assert.Equal(("9434765919", "Example PCN", "101", "101", "02/01/1970", "11.9", "01/03/2024"), (rows[1][0], rows[1][1], rows[1][4], rows[1][21], rows[1][10], rows[1][25], rows[1][36]));
        Assert.Equal(("Can't Find PCN", "102"), (rows[2][1], rows[2][4]));
    }

    [Fact]
    public void ClickingAFigureOrAStationLogsIt()
    {
        using var scene = new PlayerScene(Patient(1, "Ann", 64, "Female", ThreeProcesses));
        scene.Do("wait 6");
        Vector3 figure = Screen(scene.Figure("Ann").transform.position);
        scene.Do($"click {figure.x} {figure.y}");
        Assert.Contains("\nUnit clicked\n", scene.Log);
        scene.Do("click 125 540");
        // Pixel 125,540 is station 0's centre, which maps back to world x -7.73.
        Assert.Contains("\nCare Process 0 clicked at (-7.73, 0.00, 0.00)\n", scene.Log);
    }

    [Fact]
    public void PublicCallsOfTheScriptsAndQuitting()
    {
        using (var scene = new PlayerScene(Patient(1, "Ann", 64, "Female")))
        {
            AudioSystem.Instance.PlayMusic(new AudioClip { name = "Theme" });
            Assert.Contains("Sound: Theme at volume 1\n", scene.Log);
            ResourceSystem resources = ResourceSystem.Instance;
            Assert.Equal(AvatarType.Man, resources.GetHero(AvatarType.Man).HeroType);
            Assert.Contains(resources.GetRandomHero(), resources.Heroes);
            Assert.Equal(new[] { scene.Figure("Ann") }, Units.GetUnitsofType<Woman>());
            // A score of 16 is above the amber band's top of 15, so it is red.
            Assert.Equal(Red, Units.GetColourFromRiskScore(16));

            // After a move started by hand and one second of play, a click on the figure's new
            // position is expected to log nothing.
            scene.Figure("Ann").ExecuteMove();
            scene.Do("wait 1");
            Vector3 figure = Screen(scene.Figure("Ann").transform.position);
            scene.Do($"click {figure.x} {figure.y}");
            Assert.DoesNotContain("Unit clicked", scene.Log);

            // The figures are removed only after time passes: they are still listed straight after
            // the call and gone after a 0.02-second wait.
            Units.transform.DestroyChildren();
            Assert.NotEmpty(scene.Figures);
            scene.Do("wait 0.02");
            Assert.Empty(scene.Figures);
        }
        // Disposing runs the player on empty input, and every singleton is expected to be cleared
        // afterwards.
        Assert.Null(GameManager.Instance);
        Assert.Null(UnitManager.Instance);
        Assert.Null(Systems.Instance);
    }
}
