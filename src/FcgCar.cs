/*
 * Acts as the car's root component: it holds references to its subsystem components and
 * coordinates reset, landing and crashing across them. Start sets a ready flag and then calls
 * Reset, which resets the input, engine, body, camera and hud. Collisions faster than 40 dent the
 * body at up to three contact points, and collisions faster than 80 also call Crash. Crash
 * detaches and shakes the camera, stops the engine and controls, and notifies the
 * LevelStateMachine.
 */
using UnityEngine;

public class FcgCar : MonoBehaviour {

	public bool verbose = false;
    public bool debugPin = false;
	
    public FcgCarInput fcgCarInput;
    public FcgCarEngine fcgCarEngine;
    public FcgCarExhaust[] fcgCarExhausts;
    public FcgCarTailLight fcgCarTailLight;
    public FcgCarBody fcgCarBody;
    public FcgCarBodyRoll fcgCarBodyRoll;
    public FcgCarCamera fcgCarCamera;
    public FcgVanityCamera fcgVanityCamera;
    public FcgCarHud fcgCarHud;
    public FcgCarCompass fcgCarCompass;
	public FcgCarAirBrake fcgCarAirBrake;
	
	// helpers
	public bool IsCrashed() { return crashed; }
	public bool IsLanded() { return landed; }
	
	// getters
	public Rigidbody GetRigidBody() { return rigidbody; }
	public FcgCarInput GetInput() { return fcgCarInput; }
	public FcgCarEngine GetEngine() { return fcgCarEngine; }
	public FcgCarExhaust[] GetExhausts() { return fcgCarExhausts; }
	public FcgCarTailLight GetTailLight() { return fcgCarTailLight; }
	public FcgCarBody GetBody() { return fcgCarBody; }
	public FcgCarBodyRoll GetBodyRoll() { return fcgCarBodyRoll; }
	public FcgCarCamera GetCamera() { return fcgCarCamera; }
    public FcgVanityCamera GetVanityCam() { return fcgVanityCamera; }
    public FcgCarHud GetHud() { return fcgCarHud; }
	public FcgCarCompass GetCompass() { return fcgCarCompass; }
	public FcgCarAirBrake GetAirBrake() { return fcgCarAirBrake; }

	// whatever
    public void SetAltitudeLimit(float limit) { fcgCarEngine.altitudeLimit = limit; }
    public float GetAltitude() { return fcgCarEngine.GetAltitude(); }
    public Vector3 GetSpeed() { return rigidbody.velocity; }
	
	bool crashed;
	bool landed;
	
	bool setup_ready = false;
	
	void Start() {
		if (verbose) {Debug.Log("FcgCar: Start");}
		setup_ready = true;
		Reset();
	}
	
	public void Reset() {
		if (verbose) {Debug.Log("FcgCar: Reset");}
        // Start sets setup_ready before it calls Reset, so any earlier call returns here without
        // resetting a component.
        if (!setup_ready) { return; }
        
        crashed = false;
		landed = false;
		
		// reset all components
		fcgCarInput.Reset();
		fcgCarEngine.Reset();
		fcgCarBody.Reset();
		fcgCarCamera.Reset();
		fcgCarHud.Reset();
	}

    void Update() {
        // Gravity is reassigned every frame, so toggling debugPin at run time takes effect on the
        // next frame.
        if (debugPin) {
            rigidbody.useGravity = false;
        }
        else {
            rigidbody.useGravity = true;
        }
    }
	
	public void Land() {
		if (verbose) {Debug.Log("FcgCar: Land");}
		landed = true;
		fcgCarBody.PlayLandingAnim();
		fcgCarEngine.Land();
	}
	
	public void UnLand() {
		if (verbose) {Debug.Log("FcgCar: UnLand");}
		landed = false;
	}
	
	void OnCollisionEnter(Collision c) {
		if (verbose) {Debug.Log("Collision "+c.relativeVelocity.magnitude);}
		
		// Both thresholds are compared with the relative speed: an impact of 50 only dents, while
		// an impact of 90 dents and then crashes.
		float dentThreshold = 40;
		float explodeThreshold = 80;
		
		// have the body cause permanent detents
		if (c.relativeVelocity.magnitude > dentThreshold) {
			int count = 0;
	        foreach (ContactPoint contact in c.contacts)
	        {
	        	fcgCarBody.Dent(contact.point, contact.normal, c.relativeVelocity.magnitude);
	        	
	          	count++;
	          	// The count is checked after each dent, so at most three contact points are dented
	          	// per collision.
	          	if (count > 2) {
	            	break;
	          	}
	        }
		}
		
		if (c.relativeVelocity.magnitude > explodeThreshold) {
			if (verbose) {Debug.Log("EXPLODE!");}
			Crash();
		}
	}
	
	public void Crash() {
        fcgCarCamera.Detach();
        fcgCarCamera.CrashShake();
		landed = false;
		crashed = true;
		fcgCarEngine.Crash();
		fcgCarInput.ResetButtonControls();
		fcgCarEngine.ResetControls();
		// Low angular drag lets any spin, such as the one from ApplyCrashSpin, persist after the
		// crash.
		rigidbody.angularDrag = 0.1f;
        // Needs a scene object tagged LevelObject that carries a LevelStateMachine; otherwise this
        // lookup throws.
        GameObject.FindGameObjectWithTag("LevelObject").GetComponent<LevelStateMachine>().Crashed();
	}

    public void ApplyCrashSpin() {
        // Each axis gets its own random torque between 25000 and 100000, relative to the car's
        // orientation.
        rigidbody.AddRelativeTorque(Vector3.up * Random.Range(25000f,100000f));
        rigidbody.AddRelativeTorque(Vector3.left * Random.Range(25000f,100000f));
        rigidbody.AddRelativeTorque(Vector3.forward * Random.Range(25000f,100000f));
    }

    public FlyingCarGame.PhysicsBundle GetPhysicsInfo()
    {
        return fcgCarEngine.GetPhysicsInfo();
        
    }
}
