using UnityEngine;
using FlyingCarGame;

/// <summary>
/// Turns the held keys into the engine's control calls: buttons on change, axes every frame. A
/// locked control counts as released and a locked axis sends 0.
/// </summary>
public class FcgCarInput : MonoBehaviour {
	
	public FcgCar fcgCar;
	public bool verbose = false;
	
	FcgCarInputLock inputLock = new FcgCarInputLock();
	
	// which buttons the engine has been told are on
	bool thrustOn;
	bool flightOn;
	bool hoverOn;
	bool brakeOn;
	bool descendOn;
	
	public FcgCarInputLock GetInputLock() { return inputLock; }
	
	public void Reset() {
		if (verbose) {Debug.Log("FcgCarInput: Reset");}
		ResetButtonControls();
	}
	
	public void ResetButtonControls() {
		thrustOn = false;
		flightOn = false;
		hoverOn = false;
		brakeOn = false;
		descendOn = false;
	}
	
	void Update() {
		if (fcgCar.IsCrashed()) { return; }
		
		FcgCarEngine engine = fcgCar.GetEngine();
		
		thrustOn = Button(KeyCode.Space, false, thrustOn, engine.ControlThrustOn, engine.ControlThrustOff);
		flightOn = Button(KeyCode.LeftShift, inputLock.FLIGHT, flightOn, engine.ControlFlightModeOn, engine.ControlFlightModeOff);
		hoverOn = Button(KeyCode.H, inputLock.HOVER, hoverOn, engine.ControlHoverModeOn, engine.ControlHoverModeOff);
		brakeOn = Button(KeyCode.B, inputLock.BRAKE, brakeOn, engine.ControlBrakeOn, engine.ControlBrakeOff);
		descendOn = Button(KeyCode.C, inputLock.DESCEND, descendOn, engine.ControlDescendOn, engine.ControlDescendOff);
		
		engine.ControlSteering(inputLock.STEERING ? 0 : Input.GetAxis("Horizontal"));
		engine.ControlAttitude(inputLock.ATTITUDE ? 0 : Input.GetAxis("Vertical"));
	}
	
	// Tells the engine when a button changes; returns whether it is now on.
	bool Button(KeyCode key, bool locked, bool wasOn, System.Action on, System.Action off) {
		bool held = Input.GetKey(key) && !locked;
		if (held != wasOn) {
			if (verbose) {Debug.Log("FcgCarInput: " + key + " " + held);}
			if (held) { on(); } else { off(); }
		}
		return held;
	}
}
