using UnityEngine;

/// <summary>
/// Stays dark for timeOff, then lit for timeOn. With the defaults this gives a 0.1 s flash every
/// 2.1 s.
/// </summary>
public class BeaconLight : MonoBehaviour {


    public float timeOn = 0.1f;
    public float timeOff = 2f;
    public GameObject myLightC;		// the white light from a helicopter beacon
    public bool verbose;

    float nextTime;

    // Use this for initialization
    void Start () 
    {
        myLightC.SetActive( false );
        nextTime = Time.time + timeOff;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if( Time.time > nextTime )
        {
            if( myLightC.activeInHierarchy)
            {
                myLightC.SetActive( false );
                nextTime = Time.time + timeOff;

            }
            else
            {
                myLightC.SetActive( true );
                nextTime = Time.time + timeOn;
            }
        }
	}
}
