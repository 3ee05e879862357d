/*
 * Drives one exhaust nozzle's visuals: two halo lights and an exhaust effect that switch on and
 * off together and scale with a size value, and a pitch tilt that follows the attitude last passed
 * in. Start captures the rest rotation and hides the effects until ThrustFx(true) is called.
 */
using UnityEngine;

	public class FcgCarExhaust : MonoBehaviour 
	{
		public GameObject haloL;
		public GameObject haloR;
		public FlyingCarGame.ExhaustEffect exhaustEffect;
		
		public float haloSizeMultiplier = 1;
		public float haloIntensityBoost = 2;
		
		public bool verbose = true;
		
		private float pitchSpeedMax = 20;
		private float pitchSpeedRampSpeed = 4;
		private float returnSpeed = 20;
		
		private float attitude;
		private float pitchSpeedCurrent;
		
		private Quaternion neutralRotation;
		
		
		public void SetAttitude(float a)
		{
			attitude = a;
		}

		public void SetToNeutralRotation()
		{
			transform.localRotation = neutralRotation; //assumes car doesn't pitch up or down dramatically (!)
		}
		
		void Start()
		{
			attitude = 0;
			neutralRotation = transform.localRotation;
			TurnOff();
		}
		
		/// <summary>
		/// Each step eases the nozzle back toward its rest rotation, then adds a pitch whose rate
		/// ramps toward 20 times the attitude. With attitude 0.5 the rate nears 10 degrees per
		/// step, so the tilt settles where the pull-back balances it.
		/// </summary>
		void FixedUpdate()
		{
			transform.localRotation = Quaternion.Slerp(transform.localRotation, neutralRotation, Time.deltaTime * returnSpeed);
			pitchSpeedCurrent = Mathf.Lerp(pitchSpeedCurrent, pitchSpeedMax * attitude, Time.deltaTime * pitchSpeedRampSpeed);
			transform.Rotate(pitchSpeedCurrent, 0, 0);
		}
		
		//set thrust fx size
		public void SetThrustFxSize(float size)
		{
			// Range and intensity both scale linearly, so size 1.2 with the defaults gives range
			// 1.2 and intensity 2.4.
			haloL.light.range = size * haloSizeMultiplier;
			haloR.light.range = size * haloSizeMultiplier;
			
			haloL.light.intensity = size * haloIntensityBoost;
			haloR.light.intensity = size * haloIntensityBoost;
			exhaustEffect.SetExhaustEffectLength(size);
		}
		
		public void ThrustFx(bool on)
		{
			if(on)
			{
				TurnOn();
			}
			else
			{
				TurnOff();
			}
		}
		
		private void TurnOn()
		{
			haloL.SetActive(true);
			haloR.SetActive(true);
			exhaustEffect.SetExhaustEffect(true);
		}
		
		private void TurnOff()
		{
			haloL.SetActive(false);
			haloR.SetActive(false);
			exhaustEffect.SetExhaustEffect(false);
		}
	}
