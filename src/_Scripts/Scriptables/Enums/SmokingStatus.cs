namespace _Scripts.Scriptables.Enums
{
    public enum SmokingStatus
    {
        Smoker,
        ExSmoker,
        NeverSmoked,
        NonSmoker,
    }
}
