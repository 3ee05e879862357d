/*
 * Passes reset and visibility calls on to the altimeter, speedometer and bonus widgets, in that
 * order.
 */
using UnityEngine;

	public class FcgCarHud : MonoBehaviour {
		
		public FcgCar fcgCar;
		
		public FcgCarLrra fcgCarLrra;
		public FcgCarSpeedo fcgCarSpeedo;
		public FcgCarBonus fcgCarBonus;
	
		void Start() {}
		
		public void Reset()
		{
			fcgCarLrra.Reset();
			fcgCarSpeedo.Reset();
			fcgCarBonus.Reset();
		}
		
		public void SetVisible(bool b)
		{
			fcgCarLrra.SetVisible(b);
			fcgCarSpeedo.SetVisible(b);
			fcgCarBonus.SetVisible(b);
		}
	}
