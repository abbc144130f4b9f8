/*
 * Hero asset tagged with the avatar type that ResourceSystem looks it up by.
 */
using UnityEngine;
using _Scripts.Scriptables.Enums;
[CreateAssetMenu(fileName = "New Scriptable")]
public class ScriptableHero : ScriptableUnitBase
{
    public AvatarType HeroType;
}
