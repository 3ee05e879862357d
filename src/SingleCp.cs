using UnityEngine;
using FlyingCarGame;

/// <summary>
/// Level goal that is won by flying through a single checkpoint, with no bonus or penalty.
/// </summary>
public class SingleCp : MonoBehaviour
{
    // Configurable Params
    public Checkpoint checkpoint;
    public bool verbose;

    // Components
    LevelStateMachine levelStateMachine;

    void Start()
    {
        // Get references
        levelStateMachine = GetComponent<LevelStateMachine>();

        // Set up according to initial game state
        Reset();
    }

    // Reset goals
    void Reset()
    {
        if (verbose == true)
        {
            Debug.Log("SingleCp: Reset");
        }
        checkpoint.Reset();
        // Activate must follow Reset, because Checkpoint.Reset deactivates the checkpoint.
        checkpoint.Activate();

        // Hotwire the compass
        levelStateMachine.GetPlayerVehicle().GetCompass().SetTarget(checkpoint.transform);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CheckpointTrigger()
    {
        if (verbose == true)
        {
            Debug.Log("SingleCp: CheckpointTrigger");
        }

        levelStateMachine.Win(0, 0);
    }
}
