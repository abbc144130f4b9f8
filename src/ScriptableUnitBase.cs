/*
 * Shared asset data for units: faction, base patient stats, the prefab UnitManager instantiates, a
 * description, a colour and care processes.
 */
using System.Collections.Generic;
using UnityEngine;
using _Scripts.Scriptables.Enums;
using _Scripts.Scriptables.Models;
public abstract class ScriptableUnitBase : ScriptableObject
{
    public Faction Faction;

    [SerializeField] private ModelPatient _Patient;
    public ModelPatient BaseStats { get { return _Patient; } }
    public HeroUnitBase Prefab;
    public string Description;
    public Color RiskRating;
    public List<CareProcess> CareProcesses { get; set; }

}
