/*
 * Turns on GL wireframe just before this camera renders and off right after, so other cameras are
 * unaffected.
 */
using UnityEngine;

/**
 * Enabling wireframe mode on a camera
 */
public class WireframeCamera : MonoBehaviour {
    public bool wireframe = false;
	
    void OnPreRender() {
        if( wireframe ) {
            GL.wireframe = true;
        }
    }
	
    void OnPostRender() {
        if( wireframe ) {
            GL.wireframe = false;
        }
    }
}
