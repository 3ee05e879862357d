using UnityEngine;
using Xunit;

// The stand-in's scene is one per process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scenes
{
	public const KeyCode Thrust = KeyCode.Space, Fly = KeyCode.LeftShift;

	// The README's flights on the example's level.
	public static Level LandOnFirstPad(string goal, float flight = 1.2f)
	{
		Level level = Level.Build(goal);
		level.Run(1, Thrust);
		level.Run(flight, Fly);
		level.Run(3, KeyCode.B);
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
}
