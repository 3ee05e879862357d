/*
 * Runs a camera that either rides as a child of myParent or detaches to follow and look at a watch
 * target. Detach unparents it and watches myParent's root. Attach reparents it, snaps it into
 * place and looks at defaultWatchTarget. Each Update first calls LookAt, then moves the camera
 * when it is detached, then applies the big-thrust, small-thrust and crash shakes, each while its
 * own timer runs down.
 */
using UnityEngine;

public class VehicleCamera : MonoBehaviour {

    public float bigThrustShakeAmount =	5;
    public float bigThrustShakeTime =	1;
    public float smallThrustShakeAmount = 2;
    public float smallThrustShakeTime =	0.6f;
    public float crashShakeAmount = 10;
    public float crashShakeTime =		3;
	
	public GameObject myParent;
    public Transform defaultWatchTarget;

	private bool attached;
    private float bigThrustShakeTimer;
    private float smallThrustShakeTimer;
    private float crashShakeTimer;

    private bool watching;
    private Transform watchTarget;
	
	void Awake () {
		if (myParent == null) {
			Debug.Log("VehicleCamera: WARNING! myParent is null... expect a crash when attempting to re-attach the camera");
		}
	}
	
	void Start () {
        Reset();
	}

    void Reset() {
        bigThrustShakeTimer = 0;
        smallThrustShakeTimer = 0;
        crashShakeTimer = 0;
		Attach();
        Unwatch();
    }
	
	void Update () {

        if (watching && watchTarget != null)
		{
			// Look at the plane
			transform.LookAt(watchTarget);
			
			if (! attached){ // only move at the beginning when the cam is not parented otherwise it will override edit child's local translation
			
                // compute translate speed based on distance to target
                // set initial speed as a constant so we are still OK in main menu where we look at the plane from static far away cam
                float dist = Vector3.Distance(transform.position, watchTarget.position);
                // Speed scales with log10(dist/7): at 70 units the factor is 1 per second, at 700
                // it is 2 and is clamped to 1.2, and at 7 or closer it is 0, so the camera holds
                // still.
                float moveBoost = Mathf.Log(dist/7, 10); // extra part of speed that depends on distance
                moveBoost = Mathf.Clamp(moveBoost, 0, 1.2f); // make sure that speed boost isn't negative or too big when attached to the car
                if (moveBoost > 0.01f) {
                    transform.position = Vector3.Lerp(transform.position, watchTarget.position, moveBoost * Time.deltaTime);       
                }
			}
		}
        else
        {
            transform.LookAt(defaultWatchTarget);
        }
		
		// TEST TOGGLE ATTACHMENT & SWAY
		if (Input.GetKeyDown("j"))
		{
            // The j key toggles between Attach and Detach at run time.
            if (attached)
            {
                Detach();
            }
            else
            {
                Attach();
            }
		}
		
        // Each arrow key press moves defaultWatchTarget up or down by 0.2.
        float vertTranslationAmount = 0.2f;
        if (Input.GetKeyDown(KeyCode.UpArrow)){
            defaultWatchTarget.Translate(0, vertTranslationAmount, 0);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)){
            defaultWatchTarget.Translate(0, -vertTranslationAmount, 0);
        }
		
        // Each shake runs while its timer is positive, and the timer is reset to 0 once it runs
        // out.
        if (bigThrustShakeTimer > 0)
        {
            bigThrustShakeTimer -= Time.deltaTime;
            DoBigThrustShake();
        }
        else
        {
            bigThrustShakeTimer = 0;
        }

        if (smallThrustShakeTimer > 0)
        {
            smallThrustShakeTimer -= Time.deltaTime;
            DoSmallThrustShake();
        }
        else
        {
            smallThrustShakeTimer = 0;
        }

        if (crashShakeTimer > 0)
        {
            crashShakeTimer -= Time.deltaTime;
            DoCrashShake();
        }
        else
        {
            crashShakeTimer = 0;
        }
	}

    void DoBigThrustShake()
    {
        // Sway fades as the timer runs down: a crash shake starts at up to 10 × 3, or 30, degrees
        // per second about the local x axis. Because LookAt runs earlier in every Update, each
        // frame's shake offset is replaced rather than added up.
        float sway = Mathf.Sin(Time.time / 0.02f) * bigThrustShakeAmount * bigThrustShakeTimer;
        transform.Rotate(sway * Time.deltaTime, 0, 0, Space.Self);
    }

    public void BigThrustShake()
    {
        bigThrustShakeTimer = bigThrustShakeTime;
    }

    void DoSmallThrustShake()
    {
        float sway = Mathf.Sin(Time.time / 0.02f) * smallThrustShakeAmount * smallThrustShakeTimer;
        transform.Rotate(sway * Time.deltaTime, 0, 0, Space.Self);
    }

    public void SmallThrustShake()
    {
        smallThrustShakeTimer = smallThrustShakeTime;
    }

    void DoCrashShake()
    {
        float sway = Mathf.Sin(Time.time / 0.02f) * crashShakeAmount * crashShakeTimer;
        transform.Rotate(sway * Time.deltaTime, 0, 0, Space.Self);
    }

    public void CrashShake()
    {
        crashShakeTimer = crashShakeTime;
    }
	
	public void Detach() {
		transform.parent = null;
		// Update then follows this target, since the camera is no longer parented.
		Watch(myParent.transform.root); // look at the plane
		attached = false;
	}
	public void Attach() {
		transform.parent = myParent.transform;
		transform.position = myParent.transform.position;
        transform.LookAt(defaultWatchTarget);
        Unwatch();
		attached = true;
	}
    public void AttachTo(GameObject o)
    {
        // Unlike Attach, this leaves the watch state and orientation unchanged.
        transform.parent = o.transform;
        transform.position = o.transform.position;
        attached = true;
    }

    public void Watch(Transform t) {
        watchTarget = t;
        watching = true;
    }

    public void Unwatch() {
        watchTarget = null;
        watching = false;
    }

	public void SetSkyBox (Material m)
	{
		// Needs a Skybox component on this object.
		transform.GetComponent<Skybox> ().material = m;
	}

}
