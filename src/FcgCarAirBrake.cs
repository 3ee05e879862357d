/*
 * Animates the air brake flaps and two halo lights. Deploy plays the centre, left and right flap
 * clips forward and shows the halos, and Undeploy plays them in reverse and hides the halos.
 * Invert and Uninvert drive the separate airBrakeD clip. Flags keep every action from being
 * replayed, and while deployed the halos flicker each frame.
 */
using UnityEngine;

public class FcgCarAirBrake : MonoBehaviour {
	
	public FcgCar fcgCar;
	
	public Animation airBrakeD;
	public Animation airBrakeC;
	public Animation airBrakeL;
	public Animation airBrakeR;
	public GameObject haloL;
	public GameObject haloR;
	
	public float haloSizeMultiplier = 1;
	public float haloIntensityBoost = 2;

    bool deployed = false;
    bool inverted = false;

    void Start()
    {
        Reset();
    }

	public void Reset() {
        haloL.light.range = 1;
        haloR.light.range = 1;
        haloL.light.intensity = 2;
        haloR.light.intensity = 2;
		// Undeploy only acts while deployed, so Reset from Start does not replay the flaps.
		TurnOff();
		Undeploy();
	}
    
	void Update() {
		if (deployed) {
			// The halos flicker between 1.1 and 1.3 times their multipliers; with a multiplier of
			// 1 and a boost of 2, a roll of 0.2 gives range 1.2 and intensity 2.4.
			SetThrustFxSize(1 + Random.Range(0.1f,0.3f));
		}
	}

    public void Deploy()
    {
        // The flag makes repeated Deploy calls do nothing until Undeploy runs.
        if (!deployed)
        {
            deployed = true;
            foreach (AnimationState animState in airBrakeC) animState.speed = 1;
            foreach (AnimationState animState in airBrakeL) animState.speed = 2;
            foreach (AnimationState animState in airBrakeR) animState.speed = 2;
            airBrakeC.Play();
            airBrakeL.Play();
            airBrakeR.Play();
        	TurnOn();
        }
    }
    public void Undeploy()
    {
        if (deployed)
        {
            deployed = false;
            // Negative speed with time set to the clip length plays each flap back from its end to
            // its start.
            foreach (AnimationState animState in airBrakeC) {animState.speed = -1; animState.time = animState.length;}
            foreach (AnimationState animState in airBrakeL) {animState.speed = -0.8f; animState.time = animState.length;}
            foreach (AnimationState animState in airBrakeR) {animState.speed = -0.8f; animState.time = animState.length;}
            airBrakeC.Play();
            airBrakeL.Play();
            airBrakeR.Play();
            TurnOff();
        }
    }
    public void Invert() {
        if (!inverted) {
            inverted = true;
            foreach (AnimationState animState in airBrakeD) animState.speed = 2;
            airBrakeD.Play();
        }
    }
    public void Uninvert() {
        if (inverted) {
            inverted = false;
            foreach (AnimationState animState in airBrakeD) { animState.speed = -1; animState.time = animState.length; }
            airBrakeD.Play();
        }
    }

    void TurnOn() {
        haloL.SetActive(true);
        haloR.SetActive(true);
    }
    void TurnOff() {
        haloL.SetActive(false);
        haloR.SetActive(false);
    }
    
    void SetThrustFxSize(float size) {
        haloL.light.range = size * haloSizeMultiplier;
        haloR.light.range = size * haloSizeMultiplier;
        haloL.light.intensity = size * haloIntensityBoost;
        haloR.light.intensity = size * haloIntensityBoost;
    }
}
