namespace _Scripts.Scriptables.Enums
{
    /// <summary>
    /// Nine stations cover patients holding zero to eight of these.
    /// </summary>
    public enum CareProcess
    {
        Hba1C,
        BloodPressure,
        Cholesterol,
        Renal,
        Urine,
        FootCheck,
        BMI,
        SmokingStatus,
    }
}
