/*
 * Runs a level won by landing on every LZ-tagged object. Start finds them and Reset deactivates
 * each and zeroes the counters. While racing, Update polls at checkFrequency and calls Win once
 * all report triggered, passing the accumulated angle penalty. LzTrigger receives each landing,
 * grades its angle into a time penalty and shows progress and the grade on the jumbotron.
 */
using UnityEngine;
using FlyingCarGame;

public class MultiLZ : MonoBehaviour
{
    // CONFIGURABLE PARAMS
    public float checkFrequency = 1f;

    // Components
    LevelStateMachine levelStateMachine;

    // LZ game objects
    GameObject[] lzs;
    int triggeredLzCount;

    // Scoring
    float nextCheck;
    float accumulatedAnglePenalty;

    // Use this for initialization
    void Start()
    {
        // Get component references
        levelStateMachine = GetComponent<LevelStateMachine>();

        // Get LZs and count them
        lzs = GameObject.FindGameObjectsWithTag("LZ");
        Debug.Log("MultiLZ: Found " + lzs.Length + " LZs");

        // Set up according to initial game state
        Reset();
    }

    // Reset goals
    void Reset()
    {
        foreach (GameObject lzObject in lzs)
        {
            lzObject.GetComponentInChildren<LZ>().Deactivate();
        }
        triggeredLzCount = 0;
        accumulatedAnglePenalty = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        LevelStates levelState = levelStateMachine.GetLevelState();

        switch (levelState)
        {
            case LevelStates.racing:

                // nextCheck starts at 0, so the first racing frame checks at once.
                if (Time.time > nextCheck)
                {
                    nextCheck = Time.time + checkFrequency;

                    if (CheckForWin() == true)
                    {
                        levelStateMachine.Win(0f, accumulatedAnglePenalty);
                    }
                }
                break;
        }
    }

    // Check for win
    bool CheckForWin()
    {
        // With no LZs found, won stays true and the first check wins.
        bool won = true;

        foreach (GameObject lzObject in lzs)
        {
            if (lzObject.GetComponentInChildren<LZ>().triggered == false)
            {
                won = false;
            }
        }

        return won;
    }

    // LZ trigger message
    public void LzTrigger(LzScoreBundle lzScoreBundle)
    {
        triggeredLzCount++;

        string s = string.Empty;
        float penalty = lzScoreBundle.angleBonus;

        // Bands by angle: e.g. an angleBonus of 10 lands in the 7 to 15 band, adding 1s with "GOOD
        // +1s"; 45 or more adds 10s.
        if (penalty < 3f)
        {
            penalty = 0f;
            // A perfect landing also wipes the penalty accumulated so far.
            accumulatedAnglePenalty = 0f;
            s = "PERFECT :-)";
        }
        else if (penalty < 7f)
        {
            penalty = 0f;
            s = "GREAT!";
        }
        else if (penalty < 15f)
        {
            penalty = 1f;
            s = "GOOD +1s";
        }
        else if (penalty < 45f)
        {
            penalty = 3f;
            s = "OK +3s";
        }
        else
        {
            penalty = 10f;
            s = "BAD +10s";
        }

        accumulatedAnglePenalty += penalty;

        // setup goal area
        string goal = triggeredLzCount + "/" + lzs.Length;

        // Shows the raw angle with one decimal, e.g. "2/5 (10.0)".
        string bonus = string.Format(" ({0:F1})", lzScoreBundle.angleBonus);

        levelStateMachine.GetJumbotron().Message(goal + bonus);
        levelStateMachine.GetJumbotron().Fanfare(s);
    }
}
