/*
 * Deforms the car's body mesh on impacts, restores it, and plays a landing bob. Start finds the
 * child MeshFilter named Body, saves its vertices for Repair, and records the starting height.
 * Dent finds the vertex nearest the hit and every vertex within 2 units of it, then pulls that
 * group toward the body transform by an amount that grows with impact speed. The landing bob moves
 * the mesh down along a damped sine for landingAnimDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class FcgCarBody : MonoBehaviour {
	
	public FcgCar fcgCar;
	
	public ParticleSystem paintChipsPrefab;
	public bool verbose = false;
	
	// Body is where we save the pristine copies of everything.
	
	MeshFilter bodyMesh;
	Vector3[] pristineBodyVerts;
	
	int vertIndex = 0; // which vert encircles the hit point
	ArrayList weldIndices; // which additional verts are between the big green dots
	
	Transform bodyMeshTransform;
	
	float startingY;
	
	public float landingAnimDuration = 1;
	public float landingAnimAmplitude = 0.07f;
	public float landingAnimSpeed = 16;
	float landingAnimTimer;
	float currentAmplitude;

    bool setup_ready = false;
	
	void Start() {
		verbose = fcgCar.verbose;
		if (verbose) {Debug.Log("FcgCarBody: Start");}
        setup_ready = false;
		
		MeshFilter[] mfs;
		mfs = GetComponentsInChildren<MeshFilter>();
		
		foreach (MeshFilter mf in mfs) {
			// If several children are named Body, the last one found is used.
			if (mf.gameObject.name == "Body") {
				bodyMesh = mf;
				pristineBodyVerts = bodyMesh.mesh.vertices;
				bodyMeshTransform = bodyMesh.gameObject.transform;
			}
		}
		
		if (!bodyMesh) {
			Debug.Log("FcgCarBody: WARNING - didn't find body mesh for damage deformation... I need a MeshFilter in a GO called 'Body'");
		}
		
		vertIndex = 0;
		weldIndices = FindWeldVerts();
		
		startingY = transform.localPosition.y;
		
        setup_ready = true;
		Reset();
	}
	
	public void Reset() {
		if (verbose) {Debug.Log("FcgCarBody: Reset");}
		
		// Setting the timer to the full duration leaves the bob idle until PlayLandingAnim sets it
		// to zero.
		landingAnimTimer = landingAnimDuration;
		
		transform.localPosition = new Vector3(transform.localPosition.x, 
                                             startingY, 
                                             transform.localPosition.z);
		
		Repair();
	}

	public void Repair() {
        if (!setup_ready) { return; }
		
		// reload pristine copies
		bodyMesh.mesh.vertices = pristineBodyVerts;
		
		bodyMesh.mesh.RecalculateBounds();
	}
	
	void Update() {
        if (!setup_ready) { return; }
		
		if (landingAnimTimer < landingAnimDuration) {
			// DeltaAngle maps the Euler pitch into the range -180 to 180, so 350 becomes -10;
			// above 10 degrees the frame is skipped and the timer does not advance, so the bob
			// pauses.
			if (Mathf.Abs(Mathf.DeltaAngle(0, fcgCar.transform.localRotation.eulerAngles.x)) > 10) { // kind of a hack b/c clips when nose really is bad on landing
				return;
			}
			// With the default values at timer 0.1, sin(1.6) is about 1, so the mesh drops by
			// about 0.07 × 0.9, or 0.063.
			currentAmplitude = Mathf.Sin(landingAnimTimer * landingAnimSpeed) * landingAnimAmplitude * (landingAnimDuration - landingAnimTimer);
			bodyMeshTransform.localPosition = new Vector3(bodyMeshTransform.localPosition.x, 
	                                             startingY - currentAmplitude, 
	                                             bodyMeshTransform.localPosition.z);
			
			landingAnimTimer += Time.deltaTime;
		} 
	}
	
	public void PlayLandingAnim() {
		if (verbose) {Debug.Log("FcgCarBody: PlayLandingAnim");}
		landingAnimTimer = 0;	
	}
	
	public void Dent(Vector3 worldCollisionPos, Vector3 normal, float magnitude) {
		if (verbose) {Debug.Log("Dent! "+worldCollisionPos);}
		
		DoPaintChips(worldCollisionPos);
		
		float dentMaxFactor = 0.0003f;
		
		worldCollisionPos.y++; // this strangely needs to be 1, maybe because of the starting position?
		vertIndex = FindClosestVert(worldCollisionPos);
		weldIndices = FindWeldVerts();
		
		Vector3[] verts = bodyMesh.mesh.vertices;
		
		// apply this dent to the welded vertices too
		foreach (int index in weldIndices) {
			// The lerp factor is magnitude × 0.0003, so an impact of 60 moves each welded vertex
			// 1.8% of the way toward the body transform's local position.
			verts[index] = Vector3.Lerp(verts[index], bodyMesh.transform.localPosition, magnitude*dentMaxFactor);
		}
		
		bodyMesh.mesh.vertices = verts;
		bodyMesh.mesh.RecalculateBounds();
	}
	
	void DoPaintChips(Vector3 worldCollisionPos) {
		if (paintChipsPrefab != null) {
			Instantiate(paintChipsPrefab, worldCollisionPos, Quaternion.identity);
		}
	}
	
	int FindClosestVert(Vector3 worldCollisionPos) {
		int count = 0;
		// The search starts at 9999, so an empty mesh returns index 0.
		float closestDist = 9999;
		int closestIndex = 0;
		
		foreach (Vector3 v in bodyMesh.mesh.vertices) {
			Vector3 scaledV = Vector3.Scale(v, transform.localScale);
			// Each vertex is scaled by this transform's scale, rotated by the mesh's rotation and
			// offset by this transform's position before it is compared with the hit point.
			float distance = Vector3.Distance(worldCollisionPos, transform.position + (bodyMesh.transform.rotation  * scaledV));
			if (distance < closestDist) {
				closestDist = distance;
				closestIndex = count;
			}
			count += 1;
		}
		
		return closestIndex;
	}
	
	ArrayList FindWeldVerts() {
		ArrayList buddyVerts = new ArrayList();
		
		int count = 0;
		
		foreach (Vector3 v in bodyMesh.mesh.vertices) {
			float buddyThreshold = 2;
			// Distances are in mesh space and include the centre vertex itself at distance 0.
			float distance = Vector3.Distance(bodyMesh.mesh.vertices[vertIndex], v);
			if (distance < buddyThreshold) {
				buddyVerts.Add(count);
			}
			count += 1;
		}
		
		return buddyVerts;
	}
	
}
