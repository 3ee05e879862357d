/*
 * Drives a fly-through checkpoint ring whose triggered flag doubles as "inactive": Awake builds a
 * ground line and resets to inactive, and Activate and Deactivate toggle the line, height guide
 * and ring colour. While the guide is shown, Update moves it to the player's altitude, sizes it to
 * the ring's width at that height, colours it and fades it by distance. An active ring entered by
 * a player who has not crashed broadcasts CheckpointTrigger to the level object, plays its sound
 * and deactivates.
 */
using UnityEngine;
using FlyingCarGame;

public class Checkpoint : MonoBehaviour
{
    public Color untriggeredColor;
    public Color triggeredColor;

    public Color heightGuideColorOk;
    public Color heightGuideColorBad;
    public GameObject heightGuide;

    public bool triggered;
    public bool verbose;

    GameObject levelObject;
    LineRenderer verticalLine;
    
    float scale;
    float unscaledSize = 380f;
    FcgCar pv;

    AudioSource[] audioSources;
    
    void Awake()
    {
        if (verbose == true)
        {
            Debug.Log("Checkpoint: Awake");
        }

        // Get references
        levelObject = GameObject.FindGameObjectWithTag("LevelObject");
        // Only the x scale is read, so the line width, offsets and ring radius assume uniform
        // scaling.
        scale = transform.localScale.x;

        CreateVerticalLine();
        heightGuide.renderer.material.color = heightGuideColorOk;
        // Runs after CreateVerticalLine so Deactivate finds the line to disable; the checkpoint
        // starts inactive until Activate is called.
        Reset();
    }


    void CreateVerticalLine()
    {
        verticalLine = gameObject.AddComponent<LineRenderer>();
        verticalLine.material = new Material(Shader.Find("Particles/Additive"));
        float w = 10f * scale;
        verticalLine.SetWidth(w, w);
        verticalLine.SetVertexCount(2);

        Vector3 top = transform.position;
        // The top point sits 210*scale below the centre; if the downward raycast hits nothing,
        // bottom equals top and the line has zero length.
        top.y -= 210f * scale;

        Vector3 bottom = top;

        RaycastHit hit;
        if (Physics.Raycast(top, -Vector3.up, out hit))
        {
            bottom.y -= hit.distance;
        }

        verticalLine.SetPosition(0, bottom);
        verticalLine.SetPosition(1, top);
    }

    void Start()
    {
        // CheckpointSound plays only the first source found here, so at least one AudioSource must
        // exist on this object or its children.
        audioSources = GetComponentsInChildren<AudioSource>();
    }

    // Reset goals
    public void Reset()
    {
        if (verbose == true)
        {
            Debug.Log("Checkpoint: Reset");
        }

        Deactivate();
    }

    // Update is called once per frame
    void Update()
    {
        // Keyboard debugging
        if (Input.GetKeyDown(KeyCode.Alpha1) == true)
        {
            // Every Checkpoint polls these keys, so pressing 1 or 2 toggles all of them at once.
            Activate();
        }

        if (Input.GetKeyDown(KeyCode.Alpha2) == true)
        {
            Deactivate();
        }
        
        
        // Always update the height guide because it has a funky transparency
        if( heightGuide.activeSelf )
        {
            // cache the PV
            if( pv == null)
            {
                pv = levelObject.GetComponent<LevelStateMachine>().GetPlayerVehicle();
            }
            
            Vector3 guidePos = heightGuide.transform.position;
            guidePos.y = pv.transform.position.y;
            heightGuide.transform.position = guidePos;

            float dy = Mathf.Abs(transform.position.y - guidePos.y);

            // The ring is treated as a sphere of radius 190*scale and the guide width is its chord
            // at height dy; e.g. scale 1, dy 114: 36100 - 12996 = 23104, width 2*152 = 304,
            // scaleFactor 0.8. At or beyond the radius the guide keeps full width in the bad
            // colour.
            float radius = unscaledSize / 2f * scale;
            float r2 = Mathf.Pow(radius, 2);
            float h2 = Mathf.Pow(dy, 2);
            float widthAtY = 0f;
            float scaleFactor = 1f;

            if (r2 > h2)
            {
                heightGuide.renderer.material.color = heightGuideColorOk;
                widthAtY = 2f * Mathf.Sqrt(r2 - h2);
                scaleFactor = widthAtY / (unscaledSize * scale);
            }
            else
            {
                heightGuide.renderer.material.color = heightGuideColorBad;
            }

            Vector3 v = heightGuide.transform.localScale;
            v.x = scaleFactor;
            heightGuide.transform.localScale = v;

            float totalMax = 750f;
            float totalMin = 150f;
            
            
            
            // Alpha is 0 within 150 units and rises linearly to a cap of 600/750 = 0.8 from 750
            // units on; e.g. 450 units gives 0.4.
            float the_range = Mathf.Clamp(Vector3.Distance(transform.position, pv.transform.position), 0f, totalMax);
            the_range -= totalMin;
            if(the_range < 0f)
            {
                the_range = 0f;
            }

            the_range /= totalMax;

            Color myColor = heightGuide.renderer.material.color;
            myColor.a = the_range;
            heightGuide.renderer.material.color = myColor;
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.transform.root.CompareTag("Player") &&
            c.gameObject.CompareTag("ZoneControl") &&
            triggered == false)
        {
            // cache the PV
            if (pv == null)
            {
                pv = levelObject.GetComponent<LevelStateMachine>().GetPlayerVehicle();
            }

            // must not be crashed to trigger the checkpoint
            if (pv.IsCrashed() == false)
            {
                if (verbose == true)
                {
                    Debug.Log("Checkpoint: Player flew through me!");
                }

                // notify main level object
                levelObject.BroadcastMessage("CheckpointTrigger", SendMessageOptions.DontRequireReceiver);

                pv.GetHud().fcgCarBonus.ShowAmount( 0f);

                // my personal wwhoop
                CheckpointSound();

                // And turn myself off
                Deactivate();
            }
        }
    }

    // Turn the checkpoint on
    public void Activate()
    {
        triggered = false;
        Color c = untriggeredColor;
        // The line fades from the full untriggered colour at vertex 0, the ground end, to
        // transparent at the top.
        c.a = 0f;
        if (verticalLine != null)
        {
            verticalLine.SetColors(untriggeredColor, c);
            verticalLine.enabled = true;
        }

        GetComponentInChildren<MeshRenderer>().material.color = untriggeredColor;

        if (heightGuide != null)
        {
            heightGuide.SetActive(true);
        }
    }

    // Turn the checkpoint off
    public void Deactivate()
    {
        // Setting triggered makes OnTriggerEnter ignore the player until Activate clears it.
        triggered = true;
        if (verticalLine != null)
        {
            verticalLine.enabled = false;
        }

        if (heightGuide != null)
        {
            heightGuide.SetActive(false);
        }

        GetComponentInChildren<MeshRenderer>().material.color = triggeredColor;
    }

    public void CheckpointSound()
    {
        // A sound still playing is left to finish rather than restarted.
        if (audioSources[0].isPlaying == false)
        {
            audioSources[0].Play();
        }
    }
}
