using UnityEngine;

/// <summary>
/// The car's vanity camera; nothing drives it yet.
/// </summary>
public class FcgVanityCamera : MonoBehaviour {
}
