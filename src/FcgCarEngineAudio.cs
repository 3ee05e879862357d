/*
 * Picks the engine sound from two flags that another component sets: source 1 loops while
 * thrusting, source 2 while braking, and source 0 plays when neither is set. Update polls the
 * flags every frame, stopping the other loops before it starts the chosen one. Sources 3 and 4 are
 * one-shot crash and landing sounds. The component needs at least five AudioSource components on
 * its own GameObject, read in component order.
 */
using UnityEngine;

	public class FcgCarEngineAudio : MonoBehaviour 
	{
		public bool thrusting;
		public bool braking;
		
		/// <summary>
		/// Filled in Start and indexed 0 to 4 by role, so the component order decides which clip
		/// plays for each state.
		/// </summary>
		private AudioSource[] audioSources;
		
		/// <summary>
		/// Latches after the first crash sound so it plays only once until Reset clears it.
		/// </summary>
		private bool crashed;
		
		//set up sounds
		void Start() 
		{
			audioSources = GetComponents<AudioSource>();
		}
	
		//reset sounds
		public void Reset()
		{
			StopAllSounds();
			crashed = false;
		}
		
		void Update()
		{
			if(thrusting)
			{
				if(audioSources[0].isPlaying)
					audioSources[0].Stop();
				if(audioSources[2].isPlaying)
					audioSources[2].Stop();
				if(!audioSources[1].isPlaying)
					audioSources[1].Play();
			}
			
			if(braking)
			{
				if(audioSources[0].isPlaying)
					audioSources[0].Stop();
				if(audioSources[1].isPlaying)
					audioSources[1].Stop();
				if(!audioSources[2].isPlaying)
					audioSources[2].Play();
			}
			
			if(!thrusting && !braking)
			{
				if(audioSources[1].isPlaying)
					audioSources[1].Stop();
				if(audioSources[2].isPlaying)
					audioSources[2].Stop();
				if(!audioSources[0].isPlaying)
					audioSources[0].Play();
			}
		}
		
		//cue crash sound
		public void Crash()
		{
			// Clearing both flags makes the next Update fall through to the idle sound, source 0.
			thrusting = false;
			braking = false;

			if(!audioSources[3].isPlaying && !crashed)
			{
				audioSources[3].Play();
				crashed = true;
			}
		}

		//Land
		public void Land()
		{
			if(!audioSources[4].isPlaying)
			{
				audioSources[4].Play();
			}
		}
		
		private void StopAllSounds()
		{
			// Reset can run before Start has filled audioSources.
			if(audioSources != null)
			{
				foreach(AudioSource item in audioSources)
				{
					item.Stop();
				}
			}
		}

		void DebugInput()
		{
			if(Input.GetKeyDown(KeyCode.Alpha1))
			{
				thrusting = true;
			}
			if(Input.GetKeyUp(KeyCode.Alpha1))
			{
				thrusting = false;
			}
			
			if(Input.GetKeyDown(KeyCode.Alpha2))
			{
				braking = true;
			}
			if(Input.GetKeyUp(KeyCode.Alpha2))
			{
				braking = false;
			}
			
			if(Input.GetKeyDown(KeyCode.Alpha3))
			{
				Crash();
			}
		}
	}
