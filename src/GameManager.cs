using System;
using UnityEngine;

/// <summary>
/// GameManager is a Singleton because we only every want one instance of it and we want easy access from anywhere in our code.
/// </summary>
public class GameManager : StaticInstance<GameManager>
{
    /// <summary>
    /// OnBeforeStateChanged and OnAfterStateChanged are Actions we can subscribe to be informed whenever the game state changes.
    /// </summary>
    public static event Action<GameState> OnBeforeStateChanged;
    public static event Action<GameState> OnAfterStateChanged;

    /// <summary>
    /// The current state the game is in. Example usage: if(State == GameState.Starting) { }
    /// </summary>
    public GameState State { get; private set; }


    /// <summary>
    /// Runs after every Awake in the scene, so the ResourceSystem and UnitManager instances are
    /// already set when spawning begins.
    /// </summary>
    void Start() => ChangeState(GameState.Starting);

    /// <summary>
    /// A method to change the current state and contain the logic for whenever the state changes
    /// </summary>
    public void ChangeState(GameState newState)
    {
        // Listeners run before State is assigned, so reading State here still gives the old value.
        OnBeforeStateChanged?.Invoke(newState);

        State = newState;
        switch (newState)
        {
            case GameState.Starting:
                // Heroes spawn before stations; each figure reads the station map only in its own
                // Start, which runs after this whole chain.
                HandleStarting();
                break;
            case GameState.SpawningHeroes:
                HandleSpawningHeroes();
                break;
            case GameState.SpawningEnemies:
                HandleSpawningEnemies();
                break;
            case GameState.HeroTurn:
                HandleHeroTurn();
                break;
            case GameState.EnemyTurn:
            case GameState.Win:
            case GameState.Lose:
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(newState), newState, null);
        }

        // States chain through nested calls, so this fires for HeroTurn first and for Starting
        // last.
        OnAfterStateChanged?.Invoke(newState);

        Debug.Log($"New state: {newState}");
    }

    private void HandleStarting()
    {
        ChangeState(GameState.SpawningHeroes);
    }

    private void HandleSpawningHeroes()
    {
        UnitManager.Instance.SpawnHeroes();
        ChangeState(GameState.SpawningEnemies);
    }

    private void HandleSpawningEnemies()
    {
        UnitManager.Instance.SpawnCareProcesses();
        ChangeState(GameState.HeroTurn);
    }

    private void HandleHeroTurn()
    {
    }
}

public enum GameState
{
    Starting,
    SpawningHeroes,
    SpawningEnemies,
    HeroTurn,
    EnemyTurn,
    Win,
    Lose,
}
