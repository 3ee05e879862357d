/*
 * Crashes the car when its trigger volume enters any collider not tagged ZoneControl, Checkpoint
 * or LevelObject; those three tags pass through.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FcgCarCrashTrigger : MonoBehaviour {
	public FcgCar fcgCar;

	public bool verbose = false;
	
	private static Dictionary<String, int> rollThroughTags = null;
	private static Dictionary<String, int> rollThroughLayers = null;
	
	void OnTriggerEnter(Collider c) {
		if ( verbose ) { Debug.Log ("FcgCarCrashTrigger: OnCollisionEnter " + c.transform.tag); }
		
		switch( c.transform.tag ) {
			case "ZoneControl":
			case "Checkpoint":
			case "LevelObject":
				{ break; }
			default: { 
				if ( verbose ) { Debug.Log ("FcgCarCrashTrigger: OnCollisionEnter " + c.transform.tag); }
				// Keeps repeated trigger contacts from crashing an already crashed car again.
				if ( !fcgCar.IsCrashed() ) {
					fcgCar.Crash(); 
				}
				break; 
			}
		}

	}
	
	/// <summary>
	/// Exit only logs; every tag case ends without action.
	/// </summary>
	void OnTriggerExit(Collider c) {
		if ( verbose ) { Debug.Log ("FcgCarCrashTrigger: OnCollisionExit " + c.transform.tag); }
		switch(c.transform.tag ) {
			case "ZoneControl":
			case "Checkpoint":
			case "LevelObject":
				{ break; }
			default: { break; }
		}
	}
}
