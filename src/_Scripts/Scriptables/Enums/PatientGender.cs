namespace _Scripts.Scriptables.Enums
{
    /// <summary>
    /// An undefined value still reaches avatar choice, which then gives Zennelia.
    /// </summary>
    public enum PatientGender
    {
        Male,
        Female,
    }
}
