namespace _Scripts.Scriptables.Enums
{
    /// <summary>
    /// Zennelia is the figure given when the demographics fit no other avatar.
    /// </summary>
    public enum AvatarType
    {
        Zennelia,
        HouseboundMale,
        YoungMale,
        Man,
        ElderlyMale,
        HouseboundFemale,
        YoungFemale,
        Woman,
        ElderlyFemale,
    }
}
