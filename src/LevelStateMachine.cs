using UnityEngine;
using FlyingCarGame;

/// <summary>
/// Sits on the object tagged "LevelObject": holds the level's state, which leaves racing once, on a
/// win, a failure or a crash, and shows each on the jumbotron.
/// </summary>
public class LevelStateMachine : MonoBehaviour
{
    // Configurable Params
    public Jumbotron jumbotron;
    public bool verbose;

    // Components
    FcgCar playerVehicle;

    LevelStates levelState = LevelStates.racing;

    void Awake()
    {
        playerVehicle = GameObject.FindGameObjectWithTag("Player").GetComponent<FcgCar>();
    }

    void Start()
    {
        if (verbose == true)
        {
            Debug.Log("LevelStateMachine: Start");
        }

        jumbotron.timer.StartTimer();
        playerVehicle.GetHud().SetVisible(true);
        playerVehicle.GetCompass().SetVisible(true);
    }

    public FcgCar GetPlayerVehicle() { return playerVehicle; }
    public LevelStates GetLevelState() { return levelState; }
    public Jumbotron GetJumbotron() { return jumbotron; }

    // Leaves racing for the given state; false when the level was already over.
    bool EndRace(LevelStates state)
    {
        if (levelState != LevelStates.racing)
        {
            return false;
        }

        if (verbose == true)
        {
            Debug.Log("LevelStateMachine: " + state);
        }

        levelState = state;
        jumbotron.timer.StopTimer();
        return true;
    }

    public void Win(float bonus, float penalty)
    {
        if (EndRace(LevelStates.won))
        {
            float score = jumbotron.timer.GetTime() + bonus + penalty;
            jumbotron.Message(string.Format("Score {0:F2}", score));
            jumbotron.Fanfare("YOU WIN!");
        }
    }

    public void Failed(string reason, float bonus, float penalty)
    {
        if (EndRace(LevelStates.failed))
        {
            jumbotron.Message(reason);
            jumbotron.Fanfare("FAILED");
        }
    }

    public void Crashed()
    {
        if (EndRace(LevelStates.crashed))
        {
            jumbotron.Fanfare("CRASHED");
        }

        playerVehicle.ApplyCrashSpin();
    }

    // AvoidZone message
    public void AvoidZoneEnter()
    {
        Failed("You entered the avoid zone", 0f, 0f);
    }
}
