/*
 * Base for each patient figure. It holds the patient record and watches game state changes so it
 * may move once the hero turn begins. On Start it tweens towards the care process target matching
 * its patient's care process count, so SetPatientDetails must run before Start.
 */
using DG.Tweening;
using _Scripts.Scriptables.Models;
using UnityEngine;

/// <summary>
/// This is a generic class that all Hero units inherit from.
/// This handles the basic decision making needed for a heros turn when it controlled by the player.
/// </summary>
public abstract class HeroUnitBase : UnitBase
{
    [SerializeField] private SpriteRenderer _renderer;
    public SpriteRenderer SpriteRenderer { get { return _renderer; } set { _renderer = value; } }

    [SerializeField] private string _patientName;
    [SerializeField] private Vector2 _enemyTargetLocation;
    [SerializeField] private float _riskScoreFromCP;
    public ModelPatient Patient { get; private set; } = null;


    public string PatientName { get { return _patientName; } set { _patientName = value; } }
    public Vector2 EnemyTargetLocation { get { return _enemyTargetLocation; } set { _enemyTargetLocation = value; } }

    public float RiskScoreFromCp { get { return _riskScoreFromCP; } set { _riskScoreFromCP = value; } }
    private bool _canMove;

    public virtual void SetPatientDetails(ModelPatient patient)
    {
        Patient = patient;
    }

    private void Awake()
    {
        // The event is static, so this handler is removed again in OnDestroy; otherwise a
        // destroyed unit would still be called.
        GameManager.OnBeforeStateChanged += OnStateChanged;
    }

    public  void Start()
    {
       
        // The key is the patient's care process count, and a count with no spawned target throws
        // KeyNotFoundException. Example: a patient with 2 processes heads to target 2.
        _enemyTargetLocation = UnitManager.Instance.CareProcessLocationMap[Patient.CareProcesses.Count];
        DOTween.SetTweensCapacity(20000, 1000);
        // The unit lands within 0.5 world units of the target over 5 seconds, so figures sharing a
        // target spread out.
        transform.DOMove(_enemyTargetLocation + (Random.insideUnitCircle * .5f), 5f, false);
    }
    void Update()
    {

    }
    private void OnDestroy()
    {
        GameManager.OnBeforeStateChanged -= OnStateChanged;
    }

    void OnStateChanged(GameState newState)
    {
        if (newState == GameState.HeroTurn)
        {
            _canMove = true;
        }
    }

    // Gets called when we click on this unit
    void OnMouseDown()
    {
        if (GameManager.Instance.State != GameState.HeroTurn)
        {
            return;
        }

        if (!_canMove)
        {
            return;
        }
        Debug.Log("Unit clicked");
    }

    public virtual void ExecuteMove()
    {
        _canMove = false;
    }

}
