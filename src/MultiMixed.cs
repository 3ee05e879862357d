using UnityEngine;
using FlyingCarGame;

/// <summary>
/// Runs the goals in array order. Each goal may carry a Checkpoint, an LZ or both, and only the
/// goal at activeIndex is live.
/// </summary>
public class MultiMixed : MonoBehaviour
{
    // Configurable Params
    public GameObject[] goals;
    public bool verbose;

    // Components
    LevelStateMachine levelStateMachine;
    FcgCar fcgCar;

    // Cached inforamtion
    int activeIndex;
    int numGoals;
    float totalBonuses;
    float totalPenalties;

    // Use this for initialization
    void Start()
    {
        // Get references
        levelStateMachine = GetComponent<LevelStateMachine>();
        fcgCar = levelStateMachine.GetPlayerVehicle();

        // Set up according to initial game state
        Reset();
    }

    // Reset goals
    void Reset()
    {
        if (verbose == true)
        {
            Debug.Log("MultiMixed: Reset");
        }

        activeIndex = 0;
        numGoals = 0;
        totalBonuses = 0f;
        totalPenalties = 0f;

        foreach (GameObject goal in goals)
        {
            Checkpoint c = goal.GetComponent<Checkpoint>();
            if (c != null)
            {
                c.Reset();
            }

            LZ lz = goal.GetComponent<LZ>();
            if (lz != null)
            {
                lz.Reset();
            }

            // numGoals always ends equal to goals.Length.
            numGoals++;
        }

        // Activate first goal
        goals[activeIndex].BroadcastMessage("Activate");
        // Shows "0/N" before any goal is done.
        UpdateGoal();

        // Set the compass
        fcgCar.GetCompass().SetTarget(goals[activeIndex].transform);
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Called by a Checkpoint
    public void CheckpointTrigger()
    {
        if (verbose == true)
        {
            Debug.Log("MultiMixed: CheckpointTrigger");
        }

        // Handle the Checkpoint that we've landed in
        goals[activeIndex].GetComponent<Checkpoint>().Deactivate();

        GoalStep();
    }

    // Called by an LZ
    public void LzTrigger(LzScoreBundle lzScoreBundle)
    {
        // Bonuses and penalties are summed across all landings and passed to Win at the end.
        totalBonuses += lzScoreBundle.speedBonus +
                        lzScoreBundle.angleBonus +
                        lzScoreBundle.distanceBonus;

        totalPenalties += lzScoreBundle.speedPenalty +
                          lzScoreBundle.anglePenalty +
                          lzScoreBundle.distancePenalty;

        // This assumes the active goal has an LZ.
        goals[activeIndex].GetComponent<LZ>().Deactivate();

        GoalStep();
    }

    public void GoalStep()
    {
        activeIndex++;

        // there isn't a next goal - the game is over
        if (activeIndex >= goals.Length)
        {
            // This shows "N/N" before Win so the board reads complete.
            UpdateGoal();
            levelStateMachine.Win(
                totalBonuses,
                totalPenalties
            );
        }
        else // there are more goals
        {
            // Activate the next goal
            UpdateGoal();
            goals[activeIndex].BroadcastMessage("Activate");

            // Setup the compass to point to the new goal
            fcgCar.GetCompass().SetTarget(goals[activeIndex].transform);

            // turn of the tutorial after 2 goals
            if (activeIndex > 1)
            {
                levelStateMachine.GetJumbotron().TutorialLatch(false);
            }
        }
    }

    void UpdateGoal()
    {
        // The text is goals done over total. For example, "1/3" after the first goal.
        levelStateMachine.GetJumbotron().SetGoal(
            activeIndex + "/" + numGoals, true);
    }
}
