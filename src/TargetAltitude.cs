using UnityEngine;
using FlyingCarGame;

/// <summary>
/// Level goal that is won once the player's altitude goes above targetAltitude. Altitude is sampled
/// every checkFrequency seconds.
/// </summary>
public class TargetAltitude : MonoBehaviour
{
    // "Real" Objects
    LevelStateMachine levelStateMachine;

    // Cache
    float nextCheck;
    FcgCar playerVehicle;

    // Configurable
    public float targetAltitude = 100f;
    public float checkFrequency = 1f;

    // Use this for initialization
    void Start()
    {
        levelStateMachine = GetComponent<LevelStateMachine>();
        playerVehicle = levelStateMachine.GetPlayerVehicle();

        // Set up according to initial game state
        Reset();
    }

    // Reset goals
    void Reset()
    {
    }

    // Update is called once per frame
    void Update()
    {
        switch (levelStateMachine.GetLevelState())
        {
            case LevelStates.racing:
                // Periodic checking to see if enough has been won
                if (Time.time > nextCheck)
                {
                    // Setup next check
                    nextCheck = Time.time + checkFrequency;

                    // Check for win
                    float altitude = playerVehicle.GetAltitude();
                    // The altitude must be strictly above the target. Any climb between samples is
                    // not seen.
                    if (altitude > targetAltitude)
                    {
                        // Shows the target as both values so the board reads full. For example,
                        // "100/100m".
                        levelStateMachine.GetJumbotron().SetGoal(string.Format("{0:F0}/{1:F0}m", targetAltitude, targetAltitude), true);
                        levelStateMachine.Win(0, 0);
                    }
                    else
                    {
                        levelStateMachine.GetJumbotron().SetGoal(string.Format("{0:F0}/{1:F0}m", altitude, targetAltitude), false);
                    }
                }

                break;
        }
    }
}
