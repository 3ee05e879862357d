using UnityEngine;
using FlyingCarGame;

/// <summary>
/// Level goal built on a single LZ. It can also require a fast enough score or a perfect landing
/// angle.
/// </summary>
public class SingleLZ : MonoBehaviour
{
    // Configurable Params
    public LZ lz;
    public float timeGoal;
    public bool requirePerfectLanding;

    // Components
    LevelStateMachine levelStateMachine;
    FcgCar fcgCar;

    // Cached
    bool timeGoalMode;

    void Start()
    {
        // Get references
        levelStateMachine = GetComponent<LevelStateMachine>();
        fcgCar = levelStateMachine.GetPlayerVehicle();

        // check for time goals
        if (timeGoal > 0f)
        {
            // Read only once in Start, so changing timeGoal later does not toggle the mode.
            timeGoalMode = true;
        }

        // Set up according to initial game state
        Reset();
    }

    // Reset goals
    void Reset()
    {
        // Setup goal area
        lz.Activate();
        levelStateMachine.GetJumbotron().SetGoal("0/1", true);

        // Hotwire the compass
        fcgCar.GetCompass().SetTarget(lz.transform);
    }

    // Update is called once per frame
    void Update()
    {
    }

    // LZ trigger message
    public void LzTrigger(LzScoreBundle lzScoreBundle)
    {
        float bonus = lzScoreBundle.speedBonus +
                      lzScoreBundle.angleBonus +
                      lzScoreBundle.distanceBonus;

        float penalty = lzScoreBundle.speedPenalty +
                        lzScoreBundle.anglePenalty +
                        lzScoreBundle.distancePenalty;

        // Bonuses are added, so they count as time only when negative. For example, time 20, bonus
        // -3 and penalty 1 give 18.
        float timer = levelStateMachine.GetJumbotron().timer.GetTime() + bonus + penalty;

        // Require perfect landing
        if (requirePerfectLanding == true)
        {
            // The landing counts as perfect only when the summed bonus is -3 or lower.
            if (bonus > -3f)
            {
                // Failure - needed to land at the right angle
                string s = "Incorrect landing angle";
                levelStateMachine.Failed(s, bonus, penalty);
                return;
            }
        }

        if (timeGoalMode == true)
        {
            // under the time goal, call it a success!
            if (timer < timeGoal)
            {
                levelStateMachine.Win(bonus, penalty);
            }
            else // call it a failure
            {
                string s = string.Format("Score must be under {0:F2}", timeGoal);
                levelStateMachine.Failed(s, bonus, penalty);
            }
        }
        else
        {
            levelStateMachine.Win(bonus, penalty);
        }
    }
}
