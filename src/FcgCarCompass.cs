/*
 * Points an arrow at a target and fades it in only while the target is farther than closeEnough
 * and also not seen by any camera, fading it out otherwise. Update picks the wanted alpha through
 * FadeTo and eases the material's alpha toward it; SetVisible enables or hides the arrow outright.
 */
using UnityEngine;

public class FcgCarCompass : MonoBehaviour {
	public Transform target;
	public Renderer compassArrow;
	
	public bool verbose = false;
	
	private bool faded = false;
	private float targetAlpha = 0.0f;
	
	private float distanceToTarget = 0.0f;
	
	public float fullAlpha = 0.5f;
	public float fadeTime = 0.2f;
	
	private float closeEnough = 200.0f; //minimum distance to target. 
	
	void Start () {
		SetVisible(false);
	}
	
	void Update () {
		if ( target!=null && compassArrow.enabled ) {
			transform.LookAt(target.transform);
				
			distanceToTarget = Vector3.Distance(target.position, transform.position);
			
			bool farAway = distanceToTarget > closeEnough;
			bool targetOffScreen = !target.renderer.isVisible;
			
			// A visible target, even far away, hides the arrow.
			bool tooFarAway = farAway && targetOffScreen;
		
		if ( !tooFarAway && !faded ) {
			FadeTo( false );
		}
		if ( tooFarAway && faded ) {
			FadeTo( true );
		}
		
		
		
		Color currentColor = compassArrow.renderer.material.color;
		// Covers deltaTime/fadeTime of the remaining gap each frame: at 0.02 s and 0.2 s that is
		// 10%, so the fade eases out rather than ending at a fixed time.
		float newAlpha = Mathf.Lerp(currentColor.a, targetAlpha, Time.deltaTime/fadeTime ); 
		currentColor.a = newAlpha;
		compassArrow.renderer.material.color = currentColor;
		}
	}
	
	private void FadeTo(bool b) {
				
		// faded flips here, which stops Update from calling FadeTo again every frame.
		if ( b ) {
			if ( verbose ) { Debug.Log("FcgCarCompass: FadeTo " + b); }
			targetAlpha = fullAlpha;
			faded = false;
		} else {
			if ( verbose ) { Debug.Log("FcgCarCompass: FadeTo " + b); }
			targetAlpha = 0.0f;
			faded = true;
		}
	}
	
	public void SetVisible(bool b) {
		if ( verbose ) { Debug.Log ("FcgCarCompass: SetVisible " + b); }
		compassArrow.enabled = b;
		
		if ( !b ) {
			Color currentColor = compassArrow.renderer.material.color;
			currentColor.a = 0.0f;
			compassArrow.renderer.material.color = currentColor;
			// Once shown again, Update fades the arrow in only if the target is too far away.
			faded = true;
		}
	}
	
	public void SetTarget(Transform t) {
		if ( verbose ) { Debug.Log ("FcgCarCompass: SetTarget " + t); }
		target = t;
	}
}
