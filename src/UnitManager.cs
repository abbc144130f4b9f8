/*
 * Spawns patient figures and care process targets, and holds the shared selection list and risk
 * thresholds. SpawnHeroes reads patients from a CSV on the desktop, picks an avatar from age,
 * gender and housebound flag, and drops each at a random on-screen point coloured by risk.
 * SpawnCareProcesses lays one target per sprite in a row across mid-screen and records each
 * position by index, which heroes read in Start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using _Scripts.Scriptables.Enums;
using _Scripts.Scriptables.Models;
using _Scripts.Utilities;
/// <summary>
/// A singleton that spawns all units and keeps track of the selected ones
/// </summary>
public class UnitManager : StaticInstance<UnitManager>
{
    /// <summary>
    /// Maps each target's index, which is also its object name, to its world position.
    /// </summary>
    public Dictionary<int, Vector2> CareProcessLocationMap = new Dictionary<int, Vector2>();
    public float LowRiskThreshold { get { return _lowRiskThreshold; } set { _lowRiskThreshold = value; } }
    public float HighRiskThreshold { get { return _highRiskThreshold; } set { _highRiskThreshold = value; } }
    [SerializeField] private float _lowRiskThreshold;
    [SerializeField] private float _highRiskThreshold;
    public List<HeroUnitBase> ListOfSelectedPatients;


    public void SpawnHeroes()
    {
        ListOfSelectedPatients = new List<HeroUnitBase>();
        ImportCSV csvImporter = new ImportCSV();
        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "DMEightCareProcesses.csv");
        List<ModelPatient> Patients = csvImporter.ImportPatients(path);
        foreach (ModelPatient p in Patients)
        {
            // Screen corners are converted to world space, so the random point falls anywhere
            // inside the camera view.
            float RandomY = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).y);
            float RandomX = UnityEngine.Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x);
            Vector3 position = new Vector3(RandomX, RandomY, 0);
            AvatarType AvatarType = getAvatarFromDemos(p.Age, p.Gender, p.IsHousebound);
            SpawnUnit(AvatarType, p, position);
        }
        if (Patients.Count == 0)
        {
            // With no patients read, one Zennelia with a blank patient stands at the origin.
            SpawnUnit(AvatarType.Zennelia, new ModelPatient(), new Vector3(0, 0, 0));
        }
    }
    private void SpawnUnit(AvatarType t, ModelPatient p, Vector3 pos)
    {
        HeroUnitBase Unit = Instantiate(ResourceSystem.Instance.GetHero(t).Prefab, pos, Quaternion.identity, transform);
        Unit.SpriteRenderer.color = GetColourFromRiskScore(p.RiskScoreFromCareProcesses);
        // Patient is set after Instantiate has run Awake but before Start, which reads Patient.
        Unit.SetPatientDetails(p);
        Unit.PatientName = p.FullName;
        Unit.RiskScoreFromCp = p.RiskScoreFromCareProcesses;
    }
    public Color GetColourFromRiskScore(float riskscore)
    {

        // Zero is checked first, so a zero score is black even when LowRiskThreshold is above
        // zero. Example: low 5, high 10 gives 3 green, 5 amber, 10 amber, 11 red.
        if (riskscore == 0)
        {
            return Color.black;
        }
        else if (riskscore < LowRiskThreshold)
        {
            return new Color32(53, 111, 53, 255);
        }
        else if (riskscore > HighRiskThreshold)
        {
            return new Color32(133, 33, 24, 255);
        }
        else
        {
            return new Color32(181, 170, 100, 255);
        }
    }

    /// <summary>
    /// Housebound is checked before age. Ages up to 18 are young, 19 to 70 adult, and above 70
    /// elderly. Any other gender gets Zennelia.
    /// </summary>
    private AvatarType getAvatarFromDemos(int Age, PatientGender Gender, bool IsHousbound)
    {
        if (Gender == PatientGender.Male)
        {
            if (IsHousbound)
            {
                return AvatarType.HouseboundMale;
            }
            switch (Age)
            {
                case <= 18:
                    return AvatarType.YoungMale;
                // Example: a man aged 70 gets Man, and one aged 71 falls to the default branch and
                // gets ElderlyMale.
                case > 18 and <= 70:
                    return AvatarType.Man;
                default:
                    {
                        if (Age > 70)
                        {
                            return AvatarType.ElderlyMale;
                        }

                        break;
                    }
            }
        }
        if (Gender == PatientGender.Female)
        {
            if (IsHousbound)
            {
                return AvatarType.HouseboundFemale;
            }
            switch (Age)
            {
                case <= 18:
                    return AvatarType.YoungFemale;
                case > 18 and <= 70:
                    return AvatarType.Woman;
                default:
                    {
                        if (Age > 70)
                        {
                            return AvatarType.ElderlyFemale;
                        }

                        break;
                    }
            }
        }
        return AvatarType.Zennelia;
    }

    public void SpawnCareProcesses()
    {
        ScriptableCareProcesses CareProcesses = ResourceSystem.Instance.GetCareProcessesSprites();
        // Spacing is in screen pixels before conversion to world x. Example: the third target sits
        // at 125 + 2 × 207.8 = 540.6 pixels.
        float ScreenX = 125f; //Starting screen x coord for spawning
        int count = 0;
        foreach (var Sprite in CareProcesses.Sprites)

        {
            float MiddleY = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y; // Calcs the Y coord of the middle of the screen
            float WorldX = Camera.main.ScreenToWorldPoint(new Vector2(ScreenX, 0)).x; //Adds a spacing of 207.8 per Care Process
            Vector3 position = new Vector3(WorldX, MiddleY, 0);
            CareProcesses Enemy = ResourceSystem.Instance.GetCareProcessPreFab();
            // The sprite is set on the loaded prefab before cloning, so each clone starts with
            // this pass's sprite.
            Enemy.Renderer.sprite = Sprite;
            // Naming each clone by its index lets CareProcesses compare it with a patient's care
            // process count.
            Instantiate(Enemy, position, Quaternion.identity, transform).name = count.ToString();
            // Heroes spawn before this map is filled, but their Start runs later, after this call
            // chain ends. Add throws on a duplicate key, so a second call without clearing the map
            // fails.
            CareProcessLocationMap.Add(count, position);
            ScreenX = ScreenX + 207.8f;
            count++;
        }



    }
    public List<T> GetUnitsofType<T>()
    {
        // Finds active scene objects of type T or its subclasses; T must be a Unity Object type
        // for the cast.
        return FindObjectsOfType(typeof(T)).Cast<T>().ToList();
    }
}
