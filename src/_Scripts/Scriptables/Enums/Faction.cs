namespace _Scripts.Scriptables.Enums
{
    public enum Faction
    {
        Heroes,
        Enemies,
    }
}
