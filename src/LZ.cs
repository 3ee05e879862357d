using UnityEngine;
using FlyingCarGame;

/// <summary>
/// Landing zone: a trigger that lands the player's car and, the first time after Activate, scores
/// the landing and tells the level object with "LzTrigger".
/// </summary>
public class LZ : MonoBehaviour
{
    public Color untriggeredColor;
    public Color triggeredColor;

    public bool triggered;
    public bool verbose;

    GameObject levelObject;
    FcgCar pv;

    void Awake()
    {
        // Get references
        levelObject = GameObject.FindGameObjectWithTag("LevelObject");
    }

    // Needs a collider tagged "ZoneControl" under the player's root, and a car that is not crashed.
    bool IsPlayer(Collider c)
    {
        if (c.gameObject.transform.root.CompareTag("Player") &&
            c.gameObject.CompareTag("ZoneControl"))
        {
            // cache the PV
            if (pv == null)
            {
                pv = levelObject.GetComponent<LevelStateMachine>().GetPlayerVehicle();
            }

            return pv.IsCrashed() == false;
        }

        return false;
    }

    void OnTriggerEnter(Collider c)
    {
        if (IsPlayer(c))
        {
            if (verbose == true)
            {
                Debug.Log("LZ: Player landed on me!");
            }

            pv.Land();

            if (triggered == false)
            {
                triggered = true;

                // notify main level object
                levelObject.BroadcastMessage("LzTrigger", Score(pv.GetPhysicsInfo()), SendMessageOptions.DontRequireReceiver);

                // And turn myself off
                Deactivate();
            }
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (IsPlayer(c))
        {
            pv.UnLand();
        }
    }

    // Bonuses are negative seconds and penalties positive ones
    LzScoreBundle Score(PhysicsBundle physics)
    {
        LzScoreBundle score = new LzScoreBundle();

        float tilt = Vector3.Angle(physics.currentRotation * Vector3.up, Vector3.up);
        Vector3 offset = pv.transform.position - transform.position;
        offset.y = 0f;
        float distance = offset.magnitude;

        score.angleBonus = tilt;
        score.speedBonus = physics.landingVelocity < 10f ? -2f : 0f;
        score.speedPenalty = physics.landingVelocity > 33f ? 2f : 0f;
        score.anglePenalty = tilt > 45f ? 2f : 0f;
        score.distanceBonus = distance < 2f ? -2f : 0f;
        score.distancePenalty = distance > 8f ? 2f : 0f;

        if (verbose == true)
        {
            Debug.Log("LZ: speed " + physics.landingVelocity + " tilt " + tilt + " distance " + distance);
        }

        return score;
    }

    // Reset goals
    public void Reset()
    {
        triggered = true;
        Deactivate();
    }

    // Turn the landing zone on
    public void Activate()
    {
        triggered = false;
        GetComponentInChildren<MeshRenderer>().material.color = untriggeredColor;
    }

    // Turn the landing zone off; it stays landable until it has been triggered
    public void Deactivate()
    {
        GetComponentInChildren<MeshRenderer>().material.color = triggeredColor;
    }
}
