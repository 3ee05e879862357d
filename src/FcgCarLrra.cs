using UnityEngine;

/// <summary>
/// Altimeter label: shows the engine's ground distance each frame.
/// </summary>
public class FcgCarLrra : MonoBehaviour {
	
	public FcgCar fcgCar;
	
	UILabel lrra;
	
	string lrraString;
	
	void Start() {
		lrra = GetComponent<UILabel>();
		Reset();
	}
	
	// called when car is reset... warps, etc
	public void Reset() {
		lrraString = string.Empty;
	}
	
	void Update() {
		lrraString = string.Format("{0:F0}m", fcgCar.GetAltitude());
		lrra.text = lrraString;
	}
	
	public void SetVisible(bool b) {
		if (b){
			TweenAlpha.Begin(lrra.gameObject, 0.5f, 0.5f);
		}
		else {
			TweenAlpha.Begin(lrra.gameObject, 0.5f, 0f);
		}
	}
}
