using FlyingCarGame;
using UnityEngine;
using Xunit;

// The stand-in's scene is one per process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scenes
{
	public const KeyCode Thrust = KeyCode.Space, Fly = KeyCode.LeftShift, Brake = KeyCode.B;

	// The README's flight to the first pad: climb, fly, brake to a stop, then drop onto it.
	public static void LandOnFirstPad(Level level, float flight = 1.2f, float hold = 0)
	{
		level.Run(1, Thrust);
		level.Run(flight, Fly);
		level.Run(3 + hold, Brake);
		level.Run(8);
	}

	// Puts the started car at a pose with a velocity, as a warp would.
	public static void Place(FcgCar car, Vector3 position, Vector3 velocity, float pitch = 0)
	{
		car.transform.position = position;
		car.transform.rotation = Quaternion.Euler(pitch, 0, 0);
		car.GetRigidBody().velocity = velocity;
	}

	public static Vector3[] Vertices(Component body) { return body.GetComponent<MeshFilter>().mesh.vertices; }
}

// Records the landing scores that the pads broadcast to the level object.
class ScoreRecorder : MonoBehaviour
{
	public LzScoreBundle last;
	void LzTrigger(LzScoreBundle score) { last = score; }
}
