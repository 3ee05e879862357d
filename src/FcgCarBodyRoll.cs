/*
 * Tilts this transform to show pitch and roll from the latest input. SetAttitudeAndSteering stores
 * the values, and FixedUpdate turns them into target angles, which are zero while the car is
 * landed, then slerps toward them.
 */
using UnityEngine;

public class FcgCarBodyRoll : MonoBehaviour {
	
	public FcgCar fcgCar;
	
	public float rollAmount = 1; // multiplier for how much the ship rolls
	public float rollSpeed = 1; // multiplier for how fast the ship rolls	
	
	public bool verbose = false;
	
	float attitude;
	float attitudeFromInput;
	float displayPitchLimit = 10;
	
	float steering;
	float steeringFromInput;
	float displayRollLimit = 10;
	float displayRotateRate = 3;
	
	void Start () {
		displayPitchLimit *= rollAmount;
		displayRollLimit *= rollAmount;
		displayRotateRate *= rollSpeed;
	}
	
	public void SetAttitudeAndSteering(float a, float s) {
		attitudeFromInput = a;
		steeringFromInput = s;
	}
	
	// called by physics timer
	void FixedUpdate() {
		attitude = attitudeFromInput;
		steering = steeringFromInput;

		float pitchAngle = 0;
		float rollAngle = 0;

        if (!fcgCar.IsLanded())
        {
			// Clamping to -1..1.5 lets positive input tilt further: with a limit of 10, attitude 2
			// gives 15 degrees, and steering 0.5 gives -5 degrees of roll.
			pitchAngle = displayPitchLimit * Mathf.Clamp(attitude, -1f, 1.5f);
			rollAngle = displayRollLimit * -Mathf.Clamp(steering, -1f, 1.5f);
        }
		
		// apply the rotation
		Quaternion fromAngle = transform.localRotation;
		Quaternion toAngle = Quaternion.Euler(pitchAngle, 0 , rollAngle);
		transform.localRotation = Quaternion.Slerp(fromAngle, toAngle, displayRotateRate * Time.deltaTime);
	}
}
