/*
 * Care process target that tallies colliding heroes whose patient's care process count matches
 * this object's name, and shows the tally in its child text.
 */
using TMPro;
using UnityEngine;

public class CareProcesses : EnemyUnitBase
{
    [SerializeField] private SpriteRenderer _renderer;
    [SerializeField] private int _herosInProcess;
    public TMP_Text CounterText;
    public SpriteRenderer Renderer
    {
        get
        {
            return _renderer;
        }
        set
        {
            _renderer = value;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
        CounterText = GetComponentInChildren<TextMeshPro>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // int.Parse throws unless the name is an integer. Example: a hero whose patient has 3 care
        // processes counts only at the target named 3.
        if (col.gameObject.GetComponent<HeroUnitBase>().Patient.CareProcesses.Count == int.Parse(this.name))
        {
            _herosInProcess++;
            CounterText.text = _herosInProcess.ToString();
        }
    }
}
