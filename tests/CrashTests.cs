/*
 * Checks how the flying car crashes by building a level, running it with scripted input, and then
 * reading the car, the level state machine, the jumbotron and the camera. One test drives the car
 * into a hard hit and checks the crash, dent, spin, sound and camera detachment, then checks that
 * Reset undoes them. One table maps fall speeds to dented and crashed. Another maps wall tags to
 * whether the crash sensor fires.
 */
using FlyingCarGame;
using UnityEngine;
using Xunit;
using static Scenes;

public class CrashTests
{
	[Fact]
	public void HardHitCrashesDentsSpinsSoundsAndDetachesTheCamera()
	{
		Level level = Level.Build("SingleCp");
		level.Run(0.1f);
		FcgCar car = level.car;
		// Taken before anything hits, so the dent check and the repair check after Reset both
		// compare against the undamaged mesh.
		Vector3[] pristine = Vertices(car.GetBody());
		Transform mount = car.GetCamera().myParent.transform;
		level.Run(1, Thrust);
		level.Run(2, Fly);
		level.Run(2, Fly, KeyCode.W);
		Assert.True(car.IsCrashed());
		Assert.Equal(LevelStates.crashed, level.levelStateMachine.GetLevelState());
		Assert.Equal("CRASHED", level.jumbotron.fanfareLabel.text);
		Assert.NotEqual(pristine, Vertices(car.GetBody()));
		Assert.True(car.GetRigidBody().angularVelocity.magnitude > 0.3f);
		Assert.True(car.GetEngine().engineAudio.GetComponents<AudioSource>()[3].isPlaying);
		Assert.Null(car.GetCamera().transform.parent);
		// The detached camera has to keep turning during the next Run(0.1f), so its rotation is
		// taken first.
		Quaternion look = car.GetCamera().transform.rotation;
		level.Run(0.1f);
		Assert.NotEqual(look, car.GetCamera().transform.rotation);

		// the car reset puts it back at the start, repaired, with its camera on the mount
		car.Reset();
		level.Run(0.1f);
		Assert.False(car.IsCrashed());
		Assert.InRange(Vector3.Distance(car.transform.position, new Vector3(0, 0.75f, 0)), 0, 0.05f);
		Assert.Equal(pristine, Vertices(car.GetBody()));
		Assert.Same(mount, car.GetCamera().transform.parent);
	}

	[Theory]
	[InlineData(30, false, false)]
	[InlineData(60, true, false)]
	[InlineData(90, true, true)]
	public void ImpactsDentAbove40AndCrashAbove80(float speed, bool dented, bool crashed)
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(0.1f);
		Vector3[] pristine = Vertices(level.car.GetBody());
		Place(level.car, new Vector3(0, 3, 0), new Vector3(0, -speed, 0));
		level.Run(0.1f);
		Assert.Equal(dented, !System.Linq.Enumerable.SequenceEqual(Vertices(level.car.GetBody()), pristine));
		Assert.Equal(crashed, level.car.IsCrashed());
	}

	[Theory]
	[InlineData("Untagged", true)]
	[InlineData("ZoneControl", false)]
	[InlineData("Checkpoint", false)]
	[InlineData("LevelObject", false)]
	public void CrashSensorIgnoresTheGameTags(string tag, bool crashed)
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(0.1f);
		GameObject wall = new GameObject("Wall");
		wall.tag = tag;
		wall.transform.position = new Vector3(0, 1, 3.4f);
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 0.2f);
		level.Run(0.1f);
		Assert.Equal(crashed, level.car.IsCrashed());
	}
}
