using UnityEngine;

	/// <summary>
	/// Expects at least five AudioSources on this GameObject, in order: 0 idle, 1 thrust, 2 brake,
	/// 3 crash, 4 landing.
	/// </summary>
	public class FcgCarEngineAudio : MonoBehaviour 
	{
		public bool thrusting;
		public bool braking;
		
		private AudioSource[] clips;
		
		private bool crashed;
		
		//set up sounds
		void Start() 
		{
			clips = GetComponents<AudioSource>();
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
				if(clips[0].isPlaying)
					clips[0].Stop();
				if(clips[2].isPlaying)
					clips[2].Stop();
				if(!clips[1].isPlaying)
					clips[1].Play();
			}
			
			if(braking)
			{
				if(clips[0].isPlaying)
					clips[0].Stop();
				if(clips[1].isPlaying)
					clips[1].Stop();
				if(!clips[2].isPlaying)
					clips[2].Play();
			}
			
			if(!thrusting && !braking)
			{
				if(clips[1].isPlaying)
					clips[1].Stop();
				if(clips[2].isPlaying)
					clips[2].Stop();
				if(!clips[0].isPlaying)
					clips[0].Play();
			}
		}
		
		//cue crash sound
		public void Crash()
		{
			thrusting = false;
			braking = false;

			// The crashed latch makes the crash sound play once until Reset.
			if(!clips[3].isPlaying && !crashed)
			{
				clips[3].Play();
				crashed = true;
			}
		}

		//Land
		public void Land()
		{
			if(!clips[4].isPlaying)
			{
				clips[4].Play();
			}
		}
		
		private void StopAllSounds()
		{
			// Reset can run before Start has filled clips.
			if(clips != null)
			{
				foreach(AudioSource item in clips)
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
