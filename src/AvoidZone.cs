using UnityEngine;

public class AvoidZone : MonoBehaviour
{
    GameObject levelObject;

    void Start()
    {
        // This needs an object tagged "LevelObject", or the trigger handlers throw.
        levelObject = GameObject.FindGameObjectWithTag("LevelObject");
        
        // Set up according to initial game state
        Reset();
    }

    // Reset goals
    public void Reset()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    void OnTriggerEnter(Collider c)
    {
        // Checks the root's tag, so any child collider of the player counts. Each collider
        // entering sends its own message.
        if (c.transform.root.tag == "Player")
        {
            // DontRequireReceiver stops Unity from logging an error when no level script handles
            // the message.
            levelObject.BroadcastMessage("AvoidZoneEnter", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.transform.root.tag == "Player")
        {
            levelObject.BroadcastMessage("AvoidZoneExit", SendMessageOptions.DontRequireReceiver);
        }
    }
}
