using UnityEngine;

/// <summary>
/// Speedometer label: shows the car's speed each frame.
/// </summary>
public class FcgCarSpeedo : MonoBehaviour {
	
	public FcgCar fcgCar;
	
	UILabel speedo;
	
	string speedoString;
	
	void Start() {
		speedo = GetComponent<UILabel>();
		Reset();
	}
	
	// called when car is reset... warps, etc
	public void Reset() {
		speedoString = string.Empty;
	}
	
	void Update() {
		speedoString = string.Format("{0:F0}m/s", fcgCar.GetSpeed().magnitude);
		speedo.text = speedoString;
	}
	
	public void SetVisible(bool b) {
		if (b){
			TweenAlpha.Begin(speedo.gameObject, 0.5f, 0.5f);
		}
		else {
			TweenAlpha.Begin(speedo.gameObject, 0.5f, 0f);
		}
	}
}
