using UnityEngine;
using System.Collections;

public class VehicleBody : MonoBehaviour {

	public Transform vehicleBody;
	public float landingAnimDuration;
	public float landingAnimAmplitude;
	public float landingAnimSpeed;
	
	public ParticleSystem paintChipsPrefab;
	public Transform vertexHighlightMesh;

	MeshFilter bodyMesh;
	Vector3[] pristineBodyVerts;
	int vertIndex;
	ArrayList weldIndices;

	float startingY;
	float landingAnimTimer;
	float currentAmplitude;

	bool setup_ready;

	void Start () {
		setup_ready = false;
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		foreach(MeshFilter meshFilter in meshFilters) {
			if (meshFilter.gameObject.name=="Body") {
				bodyMesh = meshFilter;
				// Copies the vertices before any dent, so Repair can restore them; if several
				// children are named "Body", the last one found wins.
				pristineBodyVerts = bodyMesh.mesh.vertices;
			}
		}
		
		if (!bodyMesh) Debug.Log("WARNING - didn't find body mesh for damage deformation... I need a MeshFilter in a GO called 'Body'");

		vertIndex = 0;
		weldIndices = FindWeldVerts();
		
		// Captured once as the rest height; the bounce and Reset always return to this Y.
		startingY = transform.localPosition.y;
		setup_ready = true;
		Reset ();
	}

	void Reset () {
		// Setting the timer to the full duration stops the landing animation until PlayLandingAnim
		// resets it to zero.
		landingAnimTimer = landingAnimDuration;
		transform.localPosition = new Vector3(transform.localPosition.x, startingY, transform.localPosition.z);
	}

	public void Repair() {
		if (!setup_ready) return;
		
		// Assigning the saved array puts back every dented vertex in one step; bounds are
		// recalculated so culling matches the restored shape.
		bodyMesh.mesh.vertices = pristineBodyVerts;
		bodyMesh.mesh.RecalculateBounds();
	}
	
	void Update () {
		if (!setup_ready) return;
		if (vertexHighlightMesh) {
		}

		// animations
		if (landingAnimTimer < landingAnimDuration) {
			// Offset falls off linearly as the timer nears landingAnimDuration, so the bounce
			// decays to zero; e.g. amplitude 0.5, duration 1, timer 0.8 gives a peak of 0.1 scaled
			// by the sine.
			currentAmplitude = Mathf.Sin(landingAnimTimer * landingAnimSpeed) * (landingAnimAmplitude * (landingAnimDuration - landingAnimTimer));
			transform.localPosition = new Vector3(transform.localPosition.x, startingY - currentAmplitude, transform.localPosition.z);
			landingAnimTimer += Time.deltaTime;
		}
	}
	public void PlayLandingAnim () {
		landingAnimTimer = 0;			
	}

	void NextVertex () {
		vertIndex++;
		// Wraps to the first vertex after the last.
		if (vertIndex>=bodyMesh.mesh.vertexCount) vertIndex = 0;
		weldIndices = FindWeldVerts();
		Debug.Log("current vert: " + vertIndex);
	}

	void HighlightVertex () {
		// not actually good enough - need to know position of car!
		Vector3 localVertexPos = Vector3.Scale(bodyMesh.mesh.vertices[vertIndex], transform.localScale);
		vertexHighlightMesh.position = transform.position + (bodyMesh.transform.rotation * localVertexPos);
	}

	void HighlightPosition (Vector3 pos) {
		GameObject.Instantiate(vertexHighlightMesh, pos, Quaternion.identity);
	}

	
	void AnimateVertex () {
		Vector3[] verts = bodyMesh.mesh.vertices;
		foreach(int i in weldIndices) {
			verts[i].x += Mathf.Sin(Time.time) * 0.01f;
		}
		bodyMesh.mesh.vertices = verts;
		bodyMesh.mesh.RecalculateBounds();
	}

	// enter with world collision position and normal - assumes this will be on the Y of the car (up/down) but may have x/z too
	public void Dent(Vector3 worldCollisionPos, Vector3 normal, float magnitude) {

		DoPaintChips(worldCollisionPos);

		float movementScale = 0.0003f;
		worldCollisionPos.y++; // hack to handle the fact that our median point of contact will be the outside of the car rather than the inner edge		
		vertIndex = FindClosestVert(worldCollisionPos);
		// Must run after vertIndex is set, since the weld group is centred on that vertex.
		weldIndices = FindWeldVerts(); // find all verts within N of the closest - these are our welding verts
		Vector3[] tempVerts = bodyMesh.mesh.vertices;

		
		foreach(int i in weldIndices) {
			// Pulls each welded vertex toward the body's local position by magnitude * 0.0003, so
			// a magnitude of 1000 moves it 30% of the way in; a fraction above 1 is clamped by
			// Lerp.
			tempVerts[i] = Vector3.Lerp(tempVerts[i], bodyMesh.transform.localPosition, magnitude * movementScale);
		}
		bodyMesh.mesh.vertices = tempVerts;
		bodyMesh.mesh.RecalculateBounds();

	}

	void DoPaintChips (Vector3 worldCollisionPos) {
		GameObject.Instantiate(paintChipsPrefab, worldCollisionPos, Quaternion.identity);
	}

	// bail out of this if it takes too long - just do all for now
	int FindClosestVert(Vector3 worldCollisionPos) {
		int i = 0;
		float lowest = 9999;
		int index = 0;
		Vector3 nextVertPos;
		// need to take account of scale, rotation etc, so object space !== world space
		foreach(Vector3 vert in bodyMesh.mesh.vertices) {
			nextVertPos = Vector3.Scale(vert, transform.localScale);
			// Vertex positions are compared in world space: scaled, rotated, then offset by this
			// transform's position.
			float thisDistance = Vector3.Distance(worldCollisionPos, transform.position + (bodyMesh.transform.rotation * nextVertPos));
			if (thisDistance < lowest) {
				lowest = thisDistance;
				index = i;
			}
			i++;
		}
		return index;
	}
	
	// once you have a contact point, find other verts nearby to move together - bail if this takes too long (eg. vert index is at far end of list)
	ArrayList FindWeldVerts () {
		ArrayList outVerts = new ArrayList();
		int i = 0;
		foreach(Vector3 vert in bodyMesh.mesh.vertices) {
			float threshold = 2.0f;
			// All vertices within 2 units of the centre vertex, itself included, are grouped so
			// the dent moves them together without tearing seams.
			float dist = Vector3.Distance(bodyMesh.mesh.vertices[vertIndex], vert);
			if (dist < threshold) {
				outVerts.Add(i);
			}
			i++;
		}
		return outVerts;
	}
	
	void DumpVerts () {
		int i = 0;
		foreach(Vector3 vert in bodyMesh.mesh.vertices) {
			Debug.Log(i + " - " + vert);
			i++;
		}
		
	}
}
