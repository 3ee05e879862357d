/*
 * Drives a car camera that either rides on a parent object or, once detached, hangs free and
 * drifts toward whatever it watches, while three separate timers add a pitch wobble for thrusts
 * and crashes. Update first settles where the camera looks and moves, then runs each active shake.
 * Attach, Detach and AttachTo swap the parent and the attached flag, and Watch and Unwatch set the
 * look target Update uses, with defaultWatchTarget as the fallback. A shake call only reloads its
 * timer, so calling it again restarts it at full strength.
 */
using UnityEngine;

public class FcgCarCamera : MonoBehaviour {
	public FcgCar fcgCar;
	public GameObject myParent;
	public Transform defaultWatchTarget;

	public bool verbose = false;
	
	private float bigThrustShakeTimer = 0;
	private float smallThrustShakeTimer = 0;
	private float crashShakeTimer = 0;

	private bool attached = false;
	private bool watching = false;

	private Transform watchTarget;

	public float bigThrustShakeAmount = 5.0f;
	public float bigThrustShakeTime = 1.0f;

	public float smallThrustShakeAmount = 2.0f;
	public float smallThrustShakeTime = 0.6f;
	
	public float crashShakeAmount = 10.0f;
	public float crashShakeTime = 3.0f;

	void Awake () {
		if (myParent == null) {
			Debug.Log ("FcgCarCamera: WARNING! myParent is null... expect a crash when attempting to re-attach the camera");
		}
	}

	void Start () {
		// Overwrites the inspector value, so logging follows the car's setting.
		verbose = fcgCar.verbose;
		Reset ();
	}

	public void Reset() {
			
		bigThrustShakeTimer = 0;
		smallThrustShakeTimer = 0;
		crashShakeTimer = 0;
		Attach();
		Unwatch();
	}
	
	void Update () {
		if ( watching && watchTarget != null ) { 
			transform.LookAt(watchTarget);
			
			if ( !attached ) {
				// Step size grows with log10 of distance over 7: at 70 units xVal is 1, at 7 or
				// closer it is 0 and the camera stays put, and beyond about 111 units it is capped
				// at 1.2.
				float dist = Vector3.Distance( transform.position, watchTarget.position );
				float xVal = Mathf.Log( dist/7.0f, 10);
				xVal = Mathf.Clamp( xVal , 0.0f, 1.2f );
				
				if ( xVal > 0.01f ) {
					transform.position = Vector3.Lerp(transform.position, watchTarget.position, xVal * Time.deltaTime); 
				}
			}
		}
		else {
			transform.LookAt(defaultWatchTarget);
		}
		
		if( bigThrustShakeTimer > 0 ) {
			bigThrustShakeTimer -= Time.deltaTime;
			DoBigThrustShake();
		}
		else {
			bigThrustShakeTimer = 0;
		}

		if( smallThrustShakeTimer > 0 ) {
			smallThrustShakeTimer -= Time.deltaTime;
			DoSmallThrustShake();
		}
		else {
			smallThrustShakeTimer = 0;
		}

		if( crashShakeTimer > 0 ) {
			crashShakeTimer -= Time.deltaTime;
			DoCrashShake();
		}
		else {
			crashShakeTimer = 0;
		}
		
	}

	private void DoBigThrustShake() {
		// Amplitude scales with the time left, so the wobble dies out linearly; Time.time/0.02
		// gives a sine at 50 radians per second, tilting the camera about world X.
		float shakeAmt = Mathf.Sin(Time.time/0.02f)*bigThrustShakeAmount*bigThrustShakeTimer;
		transform.Rotate( shakeAmt*Time.deltaTime, 0, 0, Space.World );
	}

	public void BigThrustShake() {
		if(verbose) {
			Debug.Log ("FcgCarCamera: BigThrustShake");
		}
		
		bigThrustShakeTimer = bigThrustShakeTime;
	}

	private void DoSmallThrustShake() {
		float shakeAmt = Mathf.Sin(Time.time/0.02f)*smallThrustShakeAmount*smallThrustShakeTimer;
		transform.Rotate( shakeAmt*Time.deltaTime, 0, 0, Space.World );
	}

	public void SmallThrustShake() {
		if(verbose) {
			Debug.Log ("FcgCarCamera: SmallThrustShake");
		}
		smallThrustShakeTimer = smallThrustShakeTime;
	}
	
	private void DoCrashShake() {
		float shakeAmt = Mathf.Sin(Time.time/0.02f)*crashShakeAmount*crashShakeTimer;
		transform.Rotate( shakeAmt*Time.deltaTime, 0, 0, Space.World );
	}

	public void CrashShake() {
		if(verbose) {
			Debug.Log ("FcgCarCamera: CrashShake");
		}
		crashShakeTimer = crashShakeTime;
	}

	public void Detach() {
		if(verbose) {
			Debug.Log ("FcgCarCamera: Detach");
		}
		transform.parent = null;

		// Watches the top of the parent's hierarchy, so the free camera keeps tracking the object
		// it rode on.
		Watch( myParent.transform.root );
		attached = false;
	}
	
	public void Attach() {
		if(verbose) {
			Debug.Log ("FcgCarCamera: Attach");
		}
		// Snaps onto the parent and faces defaultWatchTarget.
		transform.parent = myParent.transform;
		transform.position = myParent.transform.position;
		transform.LookAt( defaultWatchTarget );
		
		Unwatch();
		attached = true;
	}
	
	public void AttachTo(GameObject o) {
		if(verbose) {
			Debug.Log ("FcgCarCamera: AttachTo");
		}
		// Unlike Attach, keeps the current watch state and facing.
		transform.parent = o.transform;
		transform.position = o.transform.position;
		attached = true;
	}
	
	public void Watch(Transform t) {
		if(verbose) {
			Debug.Log ("FcgCarCamera: Watch");
		}
		watchTarget = t;
		watching = true;
	}
	
	public void Unwatch() {
		if(verbose) {
			Debug.Log ("FcgCarCamera: Unwatch");
		}
		watchTarget = null;
		watching = false;
	}
	
	public void SetSkyBox( Material m ) {
		transform.GetComponent<Skybox>().material = m;
	}
}
