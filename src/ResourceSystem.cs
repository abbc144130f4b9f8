/*
 * Loads the hero assets, the care process prefab and the care process sprite set from Resources
 * once in Awake, then hands them out to the spawning code. Heroes are also indexed by HeroType for
 * direct lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using _Scripts.Scriptables.Enums;

/// <summary>
/// Contains and manages all loaded assets
/// </summary>
public class ResourceSystem : StaticInstance<ResourceSystem>
{
    private Dictionary<AvatarType, ScriptableHero> _heroesDict;
    private CareProcesses _careProcessPreFab;
    public List<ScriptableHero> Heroes { get; private set; }
    private ScriptableCareProcesses _careProcessesSprites { get; set; }
    protected override void Awake()
    {
        base.Awake();
        AssembleResources();
    }

    private void AssembleResources()
    {
        Heroes = Resources.LoadAll<ScriptableHero>("Heroes").ToList();

        // ToDictionary throws if two hero assets share a HeroType, so each type needs one asset.
        _heroesDict = Heroes.ToDictionary(r => r.HeroType, r => r); //Creates a dictionary of heroes mapped on their Avatar type from Enum
        // FirstOrDefault gives null when the folder holds no matching asset.
        _careProcessPreFab = Resources.LoadAll<CareProcesses>("CareProcesses").FirstOrDefault(); //Gets the prefab that has the CareProcess script 
        _careProcessesSprites = Resources.LoadAll<ScriptableCareProcesses>("Enemies").FirstOrDefault();

    }

    public ScriptableCareProcesses GetCareProcessesSprites()
    {
        return _careProcessesSprites;
    }
    public CareProcesses GetCareProcessPreFab()
    {
        return _careProcessPreFab;
    }

    public ScriptableHero GetHero(AvatarType t)
    {
        // Throws KeyNotFoundException if no loaded hero has this type.
        return _heroesDict[t]; 
    }

    public ScriptableHero GetRandomHero()
    {
        // Unity's integer Range excludes the max, so any index from 0 to Count - 1 can be picked.
        return Heroes[Random.Range(0, Heroes.Count)];
    }
}
