/*
 * Checks individual car and level parts directly: the chase camera and its pivot, the wireframe
 * camera, a free vehicle camera, exhaust, audio, tail light, beacon, flame tiles and the dentable
 * vehicle body. Most tests build the TargetAltitude level only to get a running scene. They then
 * either read parts of the car or create bare GameObjects, set their public fields before the
 * first Run, and drive them with keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

// Probes what the other behaviours on its object left in GL just before rendering.
class WireframeProbe : MonoBehaviour
{
	public bool seen;
	/// <summary>
	/// Unity sends OnPreRender only to behaviours on a camera's object, so the probe must sit
	/// beside the camera it watches.
	/// </summary>
	void OnPreRender() { seen = GL.wireframe; }
}

public class PartsTests
{
	[Fact]
	public void CarCameraRidesTheMountShakesOnThrustAndThePivotCountersTheTurn()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(0.1f);
		FcgCarCamera camera = level.car.GetCamera();
		Assert.Same(camera.myParent.transform, camera.transform.parent);
		Assert.Equal(camera.myParent.transform.position, camera.transform.position);
		// offTarget is the angle between the camera's view and the direction to its watch target.
		// Under 0.01 degree means locked on; above 0.02 after Fly shows the shake.
		System.Func<float> offTarget = () => Vector3.Angle(camera.transform.rotation * Vector3.forward, camera.defaultWatchTarget.position - camera.transform.position);
		Assert.True(offTarget() < 0.01f);
		level.Run(0.1f, Fly);
		Assert.True(offTarget() > 0.02f);

		level.Run(1, Thrust, KeyCode.D);
		Transform pivot = camera.myParent.transform.parent;
		float turn = level.car.GetRigidBody().angularVelocity.y;
		Assert.True(turn > 0.5f);
		// The pivot turns against the car by twice the y angular velocity, wrapped into 0 to 360.
		// For example, a rate of 0.8 expects 360 − 1.6 = 358.4.
		Assert.Equal(360 - turn * 2, pivot.localRotation.eulerAngles.y, 1);
	}

	[Fact]
	public void WireframeCameraDrawsItsOwnViewInWireframeOnly()
	{
		Level level = Level.Build("TargetAltitude");
		GameObject cameraObject = level.car.GetCamera().gameObject;
		WireframeProbe probe = cameraObject.AddComponent<WireframeProbe>();
		cameraObject.GetComponent<WireframeCamera>().wireframe = true;
		level.Run(0.02f);
		Assert.True(probe.seen);
		// GL.wireframe must be back to false after this camera renders, so that other rendering is
		// not left in wireframe.
		Assert.False(GL.wireframe);
	}

	[Fact]
	public void VehicleCameraTogglesOnJAndMovesItsWatchTargetWithTheArrows()
	{
		Level level = Level.Build("TargetAltitude");
		GameObject mount = new GameObject("Mount");
		mount.transform.position = new Vector3(0, 5, -10);
		VehicleCamera camera = new GameObject("VehicleCamera").AddComponent<VehicleCamera>();
		camera.myParent = mount;
		camera.defaultWatchTarget = new GameObject("Target").transform;
		level.Run(0.02f);
		Assert.Same(mount.transform, camera.transform.parent);
		level.Run(0.02f, KeyCode.J);
		Assert.Null(camera.transform.parent);
		// The idle frame between the two J presses releases the key, so the second J starts a new
		// press and toggles the camera back onto the mount.
		level.Run(0.02f);
		level.Run(0.02f, KeyCode.J);
		Assert.Same(mount.transform, camera.transform.parent);
		level.Run(0.02f, KeyCode.UpArrow);
		Assert.Equal(0.2f, camera.defaultWatchTarget.position.y, 4);
	}

	[Fact]
	public void ExhaustsAirBrakeRollAudioAndTailLightFollowTheControls()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(0.1f);
		FcgCarExhaust exhaust = level.car.GetExhausts()[0];
		AudioSource[] audio = level.car.GetEngine().engineAudio.GetComponents<AudioSource>();
		// At idle the first exhaust is shown short, under 1.6 in z, and the first audio source
		// plays. Thrust stretches it past 1.9, brightens the halo and switches playback to the
		// second source.
		Assert.True(exhaust.exhaustEffect.renderer.enabled && exhaust.haloL.activeSelf);
		Assert.True(exhaust.exhaustEffect.transform.localScale.z < 1.6f);
		Assert.True(audio[0].isPlaying);

		level.Run(3, Thrust, KeyCode.D);
		Assert.True(exhaust.exhaustEffect.transform.localScale.z > 1.9f);
		Assert.True(exhaust.haloL.light.intensity > 1.9f);
		Assert.True(audio[1].isPlaying && !audio[0].isPlaying);
		// Turning right leaves the body roll between 345 and 355, a lean of 5 to 15 degrees.
		Assert.InRange(level.car.GetBodyRoll().transform.localRotation.eulerAngles.z, 345, 355);

		level.Run(0.5f, Brake);
		Assert.True(audio[2].isPlaying && !audio[1].isPlaying);
		Assert.True(level.car.GetTailLight().tailLight.activeSelf);
		// The tail light goes off 0.1 s after Brake is released and comes back with H.
		level.Run(0.1f);
		Assert.False(level.car.GetTailLight().tailLight.activeSelf);
		level.Run(0.1f, KeyCode.H);
		Assert.True(level.car.GetTailLight().tailLight.activeSelf);
	}

	[Fact]
	public void BeaconBlinksAndFlamesStepThroughTheirTiles()
	{
		Level level = Level.Build("SingleLZ");
		GameObject beacon = level.pads[0].transform.parent.GetComponentInChildren<BeaconLight>().myLightC;
		// Both exhausts share this material, so the tile offset read through exhaust 1 is also
		// what exhaust 0 draws.
		Material flames = level.car.GetExhausts()[1].exhaustEffect.renderer.sharedMaterial;
		level.Run(1);
		Assert.False(beacon.activeSelf);
		// A scale of 0.5 by 0.5 shows one quarter of the texture, a 2 by 2 grid of tiles stepped
		// through by offset.
		Assert.Equal(new Vector2(0.5f, 0.5f), flames.GetTextureScale("_MainTex"));
		Vector2 tile = flames.GetTextureOffset("_MainTex");
		level.Run(0.1f);
		Assert.NotEqual(tile, flames.GetTextureOffset("_MainTex"));
		Assert.Same(flames, level.car.GetExhausts()[0].exhaustEffect.renderer.sharedMaterial);
		// The beacon is off at 1 s, on by 2.04 s and off again by 2.16 s, so each flash is brief.
		level.Run(0.94f);
		Assert.True(beacon.activeSelf);
		level.Run(0.12f);
		Assert.False(beacon.activeSelf);
	}

	[Fact]
	public void VehicleBodyDentsRepairsAndBounces()
	{
		Level level = Level.Build("TargetAltitude");
		VehicleBody vehicle = new GameObject("Vehicle").AddComponent<VehicleBody>();
		vehicle.paintChipsPrefab = new GameObject("Chips").AddComponent<ParticleSystem>();
		vehicle.landingAnimDuration = 1;
		vehicle.landingAnimAmplitude = 0.5f;
		vehicle.landingAnimSpeed = 16;
		GameObject body = new GameObject("Body");
		body.transform.parent = vehicle.transform;
		Vector3[] pristine = { new Vector3(-0.5f, 0, 0), new Vector3(1, 0, 0), new Vector3(5, 0, 0) };
		body.AddComponent<MeshFilter>().mesh.vertices = pristine;
		level.Run(0.02f);

		// The dent pulls the vertices at −0.5 and 1 in by a factor of 0.7, to −0.35 and 0.7, and
		// leaves the one at x 5 as it was.
		vehicle.Dent(new Vector3(1, -1, 0), Vector3.up, 1000);
		Vector3[] dented = Vertices(body.transform);
		Assert.Equal(new[] { new Vector3(-0.35f, 0, 0), new Vector3(0.7f, 0, 0), pristine[2] }, dented);
		// The paint chips prefab is instantiated as Chips(Clone) and found among objects with the
		// default tag.
		Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "Chips(Clone)");
		vehicle.Repair();
		Assert.Equal(pristine, Vertices(body.transform));

		vehicle.PlayLandingAnim();
		// Sixty 0.02 s frames cover 1.2 s, longer than the 1 s animation. The body must dip below
		// −0.1 and rise above 0.1 while bouncing, then settle within 0.02 of rest.
		float[] heights = Enumerable.Range(0, 60).Select(i => { level.Run(0.02f); return vehicle.transform.localPosition.y; }).ToArray();
		Assert.True(heights.Min() < -0.1f && heights.Max() > 0.1f);
		Assert.InRange(heights.Last(), -0.02f, 0.02f);
	}
}
