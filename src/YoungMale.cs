using UnityEngine;

/// <summary>
/// This is an example class that inherits from HeroUnitBase and overrides ExecuteMove.
/// </summary>
public class YoungMale : HeroUnitBase
{
    [SerializeField] private AudioClip _someSound;

    /// <summary>
    /// Start is called before the first frame update
    /// </summary>
    private void Start()
    {
        // This hides HeroUnitBase.Start, and calling base.Start is what sends the figure to its
        // station.
        AudioSystem.Instance.PlaySound(_someSound);
        base.Start();
    }

    public override void ExecuteMove()
    {
        base.ExecuteMove();
    }
}
