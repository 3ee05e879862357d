using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AudioCollection
{
    // CONFIGURABLE PARAMS
    public int repeatInterval;
    public AudioClip[] audioClips;

    // some garbage collection is OK because these aren't played
    // very often (like every 0.5 seconds is probably hte fastest they might)
    [HideInInspector]
    public List<int> recentlyPlayedSounds = new List<int>();
}
