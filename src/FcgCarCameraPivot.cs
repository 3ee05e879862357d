/*
 * Each frame resets the pivot to its parent's rotation and then yaws it opposite to the car's
 * current spin rate.
 */
using UnityEngine;

public class FcgCarCameraPivot : MonoBehaviour {

	public FcgCar fcgCar;
	private Rigidbody fcgCarRigidBody;
	public float scale = 2.0f;
	
	void Start () {
		fcgCarRigidBody = fcgCar.GetRigidBody();
		if( fcgCarRigidBody == null ) {
			Debug.Log ("FcgCarCameraPivot: WARNING - couldn't get rigidbody");
		}
	}
	
	void Update () {
		transform.localRotation = Quaternion.identity;
		if( fcgCarRigidBody == null ) { return; }
	
		// angularVelocity is in radians per second but Rotate takes degrees, so with scale 2 a
		// spin of 1 rad/s gives a -2 degree yaw.
		transform.Rotate( 0, -fcgCarRigidBody.angularVelocity.y * scale, 0 );
	}
}
