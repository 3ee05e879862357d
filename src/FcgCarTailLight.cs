using UnityEngine;

/// <summary>
/// The brake light: its light object is on while braking or hovering.
/// </summary>
public class FcgCarTailLight : MonoBehaviour {
	
	public GameObject tailLight;
	
	public void SwitchOn() {
		tailLight.SetActive(true);
	}
	
	public void SwitchOff() {
		tailLight.SetActive(false);
	}
}
