using System.Linq;
using FlyingCarGame;
using UnityEngine;
using Xunit;

// The stand-in's scene is one per process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scenes
{
	public const KeyCode Thrust = KeyCode.Space, Fly = KeyCode.LeftShift, Brake = KeyCode.B;

	// The README's flights on the example's level.
	public static Level LandOnFirstPad(string goal, float flight = 1.2f)
	{
		Level level = Level.Build(goal);
		level.Run(1, Thrust);
		level.Run(flight, Fly);
		level.Run(3, Brake);
		level.Run(8);
		return level;
	}

	public static Level Dive()
	{
		Level level = Level.Build("SingleCp");
		level.Run(1, Thrust);
		level.Run(2, Fly);
		level.Run(2, Fly, KeyCode.W);
		return level;
	}

	// Puts the started car at a pose with a velocity, as a warp would.
	public static void Place(FcgCar car, Vector3 position, Vector3 velocity, float pitch = 0)
	{
		car.transform.position = position;
		car.transform.rotation = Quaternion.Euler(pitch, 0, 0);
		car.GetRigidBody().velocity = velocity;
	}

	public static T Part<T>(Component root, string name) where T : class
	{
		return root.GetComponentsInChildren<Transform>().First(t => t.name == name).GetComponent<T>();
	}

	public static Vector3[] Vertices(Component body) { return body.GetComponent<MeshFilter>().mesh.vertices; }
}

// Records the landing scores that the pads broadcast to the level object.
class ScoreRecorder : MonoBehaviour
{
	public LzScoreBundle last;
	void LzTrigger(LzScoreBundle score) { last = score; }
}
