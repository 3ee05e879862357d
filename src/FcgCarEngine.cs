using UnityEngine;
using FlyingCarGame;

	/// <summary>
	/// Drives the car body through its Rigidbody: thrust, braking, descent and auto-hover forces,
	/// plus exhaust lights, engine audio flags and the ground-distance altimeter.
	/// </summary>
	public class FcgCarEngine : MonoBehaviour 
	{	
		public FcgCar fcgCar;
		public GameObject lrra;
		public FcgCarEngineAudio engineAudio;
		
		public float turnForce = 12000;
		public float thrustForce = 150000;
		public float minThrustForce = 25000;
		public float thrustRampSpeed = 1.7f; //lower is faster
		public float flightModeThrustRampSpeed = 0.8f;
		public float brakeThrustRampSpeed = 2;
		public float brakeThrustMultiplier = 0.5f;
		public float brakingDrag = 3.0f;
		public float flightModeTransitionTime = 1.0f; //time until we go from default mode to flightmode
		public float altitudeLimit = 999;
		public bool verbose = true;
		private float recoveryThrustRampSpeed = 0.5f; //this affects all types of transition changes
				
		private Rigidbody fcgCarRigidBody;
		private FcgCarExhaust[] fcgCarExhausts;

		private FcgCarBodyRoll fcgCarBodyRoll;
		private FcgCarCamera fcgCarCamera;
		private FcgCarAirBrake fcgCarAirBrake;

		//current
		private float steering;
		private float attitude;
		private float attitudeFromInput;
		private float currentThrustForce;
		private float currentBrakeDownForce;

		//auto hover
		private float autoHoverUpThrust;
		private float autoHoverDownThrust;

		private float cruiseAttitude;
		private float currentFlightModeTransitionTime;

		private float lastLandingVelocity;
		private float currentLrraAltitude;

		//start
		private Vector3 startPosition;
		private Quaternion startRotation;
		private float startDrag;
		private float startAngularDrag;

		//control
		private bool setup_ready = false;

		private bool thrusting;
		private bool braking;
		private bool flightMode;

		private bool autoHoverMode;

		private bool descend;

		private bool preventAltitudeLoss;
		private bool preventAltitudeGain;

		private bool requestPhysicsReset;
				
		void Start()
		{
			verbose = fcgCar.verbose;
			fcgCarRigidBody = fcgCar.GetRigidBody();
			startDrag = fcgCarRigidBody.drag;
			startAngularDrag = fcgCarRigidBody.angularDrag;
			startPosition = fcgCar.transform.position;
			startRotation = fcgCar.transform.rotation;

			fcgCarExhausts = fcgCar.GetExhausts();
			fcgCarBodyRoll = fcgCar.GetBodyRoll();
			fcgCarCamera = fcgCar.GetCamera();
			fcgCarAirBrake = fcgCar.GetAirBrake();

			setup_ready = true;
		}
		
		public void Reset()
		{
			if(verbose) Debug.Log("FcgEngine: Reset");

			fcgCar.GetTailLight().SwitchOff();
			
			ResetControls();
			engineAudio.Reset();

			// The physics reset is deferred to the next FixedUpdate, so the Rigidbody is moved
			// inside the physics step.
			requestPhysicsReset = true;
			// The air brake is only fetched in Start, so before Start it is still null.
			if(setup_ready)
			{
				fcgCarAirBrake.Reset();
			}
		}
		
		public void ResetControls()
		{
			if(verbose) Debug.Log("FcgEngine: ResetControls");
			
			thrusting = false;
			braking = false;
			flightMode = false;
			autoHoverMode = false;
			descend = false;
			
			preventAltitudeLoss = false;
			preventAltitudeGain = false;
			
			steering = 0;
			attitude = 0;
			autoHoverUpThrust = 0;
			autoHoverDownThrust = 0;

			// Thrust restarts from idle rather than zero, so the next ramp begins at
			// minThrustForce.
			currentThrustForce = minThrustForce;
			currentBrakeDownForce = 0;
			cruiseAttitude = 0;
			currentFlightModeTransitionTime = flightModeTransitionTime;

			lastLandingVelocity = 0;
			currentLrraAltitude = 0;
		}
		
		//Control Thrust
		public void ControlThrustOn() 
		{
			thrusting = true;
			engineAudio.thrusting = true;
			ThrustFx(thrusting);
			fcgCarCamera.SmallThrustShake();
		}
		
		public void ControlThrustOff() 
		{
			thrusting = false;
			engineAudio.thrusting = false;
		}
		
		//FLIGHT MODE
		public void ControlFlightModeOn()
		{
			flightMode = true;
			thrusting = true;
			engineAudio.thrusting = true;

			ThrustFx(thrusting);
			fcgCarCamera.BigThrustShake();

			if(!fcgCar.IsLanded())
				if(fcgCarRigidBody.velocity.magnitude > 80) //if the velocity is large enough to make a noticeable transition
					currentFlightModeTransitionTime = flightModeTransitionTime / 5.0f; //make a big speedy transition
				//otherwise use normal transition time
		}
		
		public void ControlFlightModeOff()
		{
				flightMode = false;
				thrusting = false;
				engineAudio.thrusting = false;
				currentFlightModeTransitionTime = flightModeTransitionTime; //soft transition
		}
		
		//AUTO HOVER MODE
		public void ControlHoverModeOn() 
		{
			autoHoverMode = true;
			engineAudio.braking = true;
			SetThrustFxSize(1);
			ThrustFx(true);
			fcgCar.GetTailLight().SwitchOn();
		}
		
		public void ControlHoverModeOff() 
		{
			thrusting = false;
			engineAudio.braking = false;
			autoHoverMode = false;
			fcgCar.GetTailLight().SwitchOff();
		}
		
		//Control MAIN BRAKE
		public void ControlBrakeOn() 
		{
			fcgCarAirBrake.Deploy();
			
			braking = true;
			engineAudio.braking = true;
			fcgCar.GetTailLight().SwitchOn();
		}
		
		public void ControlBrakeOff() 
		{
			fcgCarAirBrake.Undeploy();

			braking = false;
			engineAudio.braking = false;
			fcgCar.GetTailLight().SwitchOff();
		}
		
		//Control descend (while phasing)
		public void ControlDescendOn() 
		{
			// Descent only starts while braking, but ControlDescendOff always uninverts the air
			// brake.
			if(braking)
			{
				descend = true;
				fcgCarAirBrake.Invert();
				if(verbose) Debug.Log("DESCEND "+descend);
			}
		}
		
		public void ControlDescendOff() 
		{
			descend = false;
			fcgCarAirBrake.Uninvert();
			if(verbose) Debug.Log("DESCEND "+descend);
		}
		
		//Control steering
		public void ControlSteering(float s)
		{
			steering = s;
		}
		
		//Control attitude
		public void ControlAttitude(float a)
		{
			attitudeFromInput = a; //will be corrected during flight mode transition
		}
		
		//UPDATE
		
		//UPDATING IS FRAME DEPENDANT, USE FOR ANIMATION & INPUT
		void Update()
		{
			// Rebuilt from raw input every frame, so the cruise offset added below never
			// accumulates.
			attitude = attitudeFromInput; //refresh attitude on each frame from input
			
			//this is the transition time from not flying to flying

			if(flightMode)
			{
				if(cruiseAttitude < 1)
					cruiseAttitude += Time.deltaTime / currentFlightModeTransitionTime;

					//transition from not flying to flying
			}
			else
			{
				if(cruiseAttitude > 0)
					cruiseAttitude -= Time.deltaTime / currentFlightModeTransitionTime;

					//transition from flying to not flying
			}
			
			cruiseAttitude = Mathf.Clamp(cruiseAttitude, 0, 1);

			//automatically leaning back when flying
			if(flightMode)
			{
				// Not clamped: input scaled to about ±0.91 plus cruise up to 1 gives a range of
				// about -0.91 to 1.91.
				attitude = attitude / 1.1f + cruiseAttitude; //automatically neg pitch, leaning backwards
			}
			else
			{
				// Outside flight mode the decaying cruise offset still adds to the input, held
				// within -1..1.
				attitude = Mathf.Clamp(attitude + cruiseAttitude, -1, 1);
			}

			//prevent altitude loss by adding up-thrust
			preventAltitudeLoss = false;
			preventAltitudeGain = false;

			//prevent both altitude loss and altitude gain
			if(thrusting && Mathf.Abs(attitude) > 0.5f) //if we drifting too much we loose drag, attitude pitch activates drag; pitch neg activates more drag
			{
				preventAltitudeLoss = true;
				// Only reachable in flight mode, since elsewhere attitude is clamped to ±1.
				if(flightMode && attitude > 1.1f)
				{
					preventAltitudeLoss = false; //deactivate when diving down
				}
			}
			
			//prevent altitude gain by adding down-thrust
			if(thrusting && Mathf.Abs(steering) > 0.5f) //if we steering too much we gain drag
			{
				preventAltitudeGain = true;
			}


			if(braking)
			{
				preventAltitudeLoss = true;
				preventAltitudeGain = true;
			}
			
			if(autoHoverMode)
			{
				preventAltitudeLoss = true;
				preventAltitudeGain = true;
			}
		}
		
		//FIXED UPDATE is realtime dependant, set to 0.02 seconds (50 times per second) should be used for movement and physics
		void FixedUpdate()
		{
			if(!setup_ready)
				return;
			
			//reset movement if we are called to reset
			if(requestPhysicsReset)
			{
				ResetPhysics();
				requestPhysicsReset = false;
			}
			
			//stuff for smooth transition while flyinig
			if(thrusting)
			{
				if(flightMode)
					currentThrustForce = Mathf.Lerp(currentThrustForce, thrustForce, Time.deltaTime / flightModeThrustRampSpeed);
				else
					currentThrustForce = Mathf.Lerp(currentThrustForce, thrustForce, Time.deltaTime / thrustRampSpeed);
			}
			else
			{
				currentThrustForce = Mathf.Lerp(currentThrustForce, minThrustForce, Time.deltaTime / recoveryThrustRampSpeed);
			}
			
			//braking & thrust fx
			if(braking)
			{
				if(descend)
				{
					// With defaults this heads for 150000 × 0.5 = 75000.
					currentBrakeDownForce = Mathf.Lerp(currentBrakeDownForce, thrustForce * brakeThrustMultiplier, Time.deltaTime / brakeThrustRampSpeed);
					fcgCarRigidBody.drag = startDrag; //do not use drag while descending (used for phasing)
				}
				else
				{
					currentBrakeDownForce = Mathf.Lerp(currentBrakeDownForce, 0, Time.deltaTime / brakeThrustRampSpeed);
					fcgCarRigidBody.drag = brakingDrag;
				}
				// Heads for 8 × 25000 = 200000 with defaults, above thrustForce, so the exhaust
				// size ratio can exceed 1.
				currentThrustForce = Mathf.Lerp(currentThrustForce, minThrustForce * 8, Time.deltaTime / (recoveryThrustRampSpeed * 2)); //especially if we brake mid air
			}
			else
			{
				// Idles at 25000 × 0.5 = 12500 instead of 0. It is only applied while braking, so
				// the next brake starts from there.
				currentBrakeDownForce = Mathf.Lerp(currentBrakeDownForce, minThrustForce * brakeThrustMultiplier, Time.deltaTime / recoveryThrustRampSpeed);
				fcgCarRigidBody.drag = startDrag;
			}

			SetThrustFxSize(currentThrustForce / thrustForce); //exhaust fx
			
			//DO ENGINE
			DoEngine();

			//Q-Handling
			if(thrusting)
			{
				// Only while thrusting, the car slerps toward level keeping its yaw, at 2 × 0.02 =
				// 4% per step.
				Quaternion current = fcgCar.transform.localRotation;
				Quaternion final = Quaternion.Euler(0, fcgCar.transform.localRotation.eulerAngles.y, 0);
				float speed = 2.0f;
				fcgCar.transform.localRotation = Quaternion.Slerp(current, final, speed * Time.deltaTime); //roll back to 0 steering, perserve actual heading (Y)
			}

			if(!fcgCar.IsLanded())
			{
				foreach(FcgCarExhaust item in fcgCarExhausts)
				{
					item.SetAttitude(attitude);
				}
				
				fcgCarBodyRoll.SetAttitudeAndSteering(attitude, steering);
			}
			else
			{
				foreach(FcgCarExhaust item in fcgCarExhausts)
				{
					item.SetToNeutralRotation();
				}
			}
		}

		//Reset physics
		void ResetPhysics()
		{
			fcgCarRigidBody.velocity = Vector3.zero;
			fcgCarRigidBody.angularVelocity = Vector3.zero;
			fcgCarRigidBody.angularDrag = startAngularDrag;
			fcgCar.transform.rotation = startRotation;
			fcgCar.transform.position = startPosition;
		}

		//Do engine thrust
		void DoEngine()
		{	
			// In flight mode the forward force follows only cruiseAttitude, so pitch input changes
			// exhaust angle and lift, not forward push.
			float tilt = currentThrustForce * attitude;
			if(flightMode)
				tilt = currentThrustForce * cruiseAttitude;

			float steerModifier = 0.5f; 
			if(flightMode)
				steerModifier = 1; //steering is more efficent while flying
			// Lift falls to 0 at |attitude| 1 and turns negative beyond it, e.g. attitude 1.5
			// gives -0.5 × thrust, a downward push.
			float steer = currentThrustForce * steerModifier * (1 - Mathf.Abs(attitude));
			
			// Above the limit only upward lift is removed. thrusting stays false until the next
			// ControlThrustOn, and this logs every step while above.
			if(fcgCar.transform.position.y > altitudeLimit)
			{
				Debug.Log("altitudeLimit! "+fcgCar.transform.position.y); //safety because raycasting may go through mesh in high speeds
				if(steer > 0)
				{
					steer = 0;
					thrusting = false;
				}
			}

			if(thrusting)
			{
				fcgCarRigidBody.AddRelativeForce(Vector3.up * steer); //STEER UP
				fcgCarRigidBody.AddRelativeForce(Vector3.forward * tilt); //PITCH
			}
			if(braking)
			{
				fcgCarRigidBody.AddRelativeForce(Vector3.up * -currentBrakeDownForce); //BRAKE DOWN
				fcgCarRigidBody.AddRelativeForce(Vector3.forward * tilt); //PITCH
			}
			
			RunAutoHoverComputer();
			// Yaw torque applies whether or not the engine is thrusting.
			fcgCarRigidBody.AddRelativeTorque(Vector3.up * steering * turnForce); //structure-coordinated
			
			if(!fcgCar.IsLanded())
			{
				// Updated only while airborne, so after touchdown it holds the vertical speed of
				// the last airborne step, which Land reads.
				lastLandingVelocity = Mathf.Abs(fcgCarRigidBody.velocity.y);
				
				//raycast low res altimeter (lrra)
				RaycastHit rcHit;
				// Unbounded ray straight down in world space. On a miss the previous altitude is
				// kept.
				if(Physics.Raycast(lrra.transform.position, -Vector3.up, out rcHit))
				{
					currentLrraAltitude = rcHit.distance;
				}
			}
		}
		
		//run the auto hover computer
		void RunAutoHoverComputer()
		{
			float threshold = 0;
			// 75000 with default thrust.
			float hoverPower = thrustForce / 2; //0.5 decel per update frame
			float speed = 1;
			
			if(preventAltitudeLoss)
			{
				if(fcgCarRigidBody.velocity.y < threshold)
				{
					// Up-thrust is applied only while falling. Otherwise it just decays, at a lerp
					// factor of 0.02 per 0.02 s step.
					autoHoverUpThrust = Mathf.Lerp(autoHoverUpThrust, hoverPower, Time.deltaTime * speed);
					fcgCarRigidBody.AddRelativeForce(Vector3.up * autoHoverUpThrust);
				}
				else
				{
					autoHoverUpThrust = Mathf.Lerp(autoHoverUpThrust, 0.0f, Time.deltaTime * speed);
				}
			}
			
			if(preventAltitudeGain)
			{
				if(fcgCarRigidBody.velocity.y > threshold)
				{
					autoHoverDownThrust = Mathf.Lerp(autoHoverDownThrust, hoverPower, Time.deltaTime * speed);
					fcgCarRigidBody.AddRelativeForce(Vector3.up * -autoHoverDownThrust);
				}
				else
				{
					autoHoverDownThrust = Mathf.Lerp(autoHoverDownThrust, 0.0f, Time.deltaTime * speed);
				}
			}
		}

		//get altitude
		public float GetAltitude()
		{
			// Ground distance below the lrra object, not world height. It is frozen while landed.
			return currentLrraAltitude;
		}

		//get physics package (inquire)
		public PhysicsBundle GetPhysicsInfo()
		{
			PhysicsBundle p = new PhysicsBundle();
			p.landingVelocity = lastLandingVelocity;
			p.currentRotation = fcgCarRigidBody.rotation;

			return p;
		}
		
		//where the thrust is emitted
		void ThrustFx(bool on)
		{
			foreach(FcgCarExhaust item in fcgCarExhausts)
			{
				item.ThrustFx(on);
			}
		}
		
		void SetThrustFxSize(float size)
		{
			// Floor is 1.3 × 25000 / 150000 ≈ 0.217 with defaults. The random 0.1–0.3 added below
			// makes the halos flicker.
			if(size < minThrustForce / thrustForce * 1.3f)
				size = minThrustForce / thrustForce * 1.3f;
			
			foreach(FcgCarExhaust item in fcgCarExhausts)
			{
				// FixedUpdate calls this every step, so the halos are switched back on every step.
				item.ThrustFx(true);
				item.SetThrustFxSize(size + Random.Range(0.1f, 0.3f));
			}
		}
		
		//Cue crash sound
		public void Crash()
		{
			engineAudio.Crash();
		}
		
		//Land
		public void Land()
		{
			// The landing sound plays only above 33 units/s of vertical speed.
			if(lastLandingVelocity > 33.0f)
				engineAudio.Land();
		}
	}
