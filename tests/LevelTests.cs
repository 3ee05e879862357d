/*
 * Checks level rules from goal to result. Each test builds a named scene, flies or places the car,
 * then reads the pads, checkpoints, jumbotron labels and the level state machine. Landings use the
 * shared LandOnFirstPad flight. The scoring tests instead skip flying, either by moving the car
 * with Place or by broadcasting LzTrigger with a hand-made score bundle to the level object.
 * Several tests rely on the state machine settling on won or failed and keeping that state.
 */
using FlyingCarGame;
using UnityEngine;
using Xunit;
using static Scenes;

public class LevelTests
{
	[Fact]
	public void LandingOnTheSingleLZPadLandsBouncesScoresWinsAndUnlands()
	{
		Level level = Level.Build("SingleLZ");
		float lowest = 0;
		Transform body = level.car.GetBody().transform;
		// afterFrame runs after each frame and keeps the body's lowest local height. Since lowest
		// starts at 0, only a dip below rest is recorded, which is how the landing bounce is
		// detected.
		level.afterFrame = () => lowest = System.Math.Min(lowest, body.localPosition.y);
		LandOnFirstPad(level);
		Assert.True(level.car.IsLanded());
		Assert.True(lowest < -0.01f);
		Assert.True(level.pads[0].triggered);
		Assert.Equal(Color.gray, level.pads[0].GetComponent<MeshRenderer>().material.color);
		Assert.Equal(LevelStates.won, level.levelStateMachine.GetLevelState());
		// The expected text is the timer reading less 4 seconds with two decimals, so a timer of
		// 13.20 expects "Score 9.20".
		Assert.Equal(string.Format("Score {0:F2}", level.jumbotron.timer.GetTime() - 4), level.jumbotron.messageLabel.text);
		// Thrust after touchdown must lift the car off and clear the landed flag.
		level.Run(1, Thrust);
		Assert.False(level.car.IsLanded());
	}

	[Fact]
	public void PadScoresSoftCentredLevelLandingsAsBonusesAndTheRestAsPenalties()
	{
		Level level = Level.Build("MultiLZ");
		// ScoreRecorder sits on the level object, so it receives each LzTrigger broadcast and
		// keeps only the latest bundle.
		ScoreRecorder recorder = level.levelObject.AddComponent<ScoreRecorder>();
		level.Run(0.1f);
		Vector3 pad = level.pads[0].transform.parent.position;
		Place(level.car, pad + new Vector3(0, 8, 1), Vector3.zero);
		level.Run(2);
		LzScoreBundle soft = recorder.last;
		// angleBonus is rounded before the exact array comparison, so fractional angle left by the
		// physics cannot break it.
		Assert.Equal(new[] { -2f, 0f, -2f, 0f, 0f, 0f }, new[] { soft.speedBonus, soft.speedPenalty, soft.distanceBonus, soft.distancePenalty, soft.anglePenalty, (float)System.Math.Round(soft.angleBonus) });
		// Index 4 takes the fifth AudioSource on the engine audio object, which this test treats
		// as the landing sound. The check depends on that component order.
		AudioSource landingSound = level.car.GetEngine().engineAudio.GetComponents<AudioSource>()[4];
		Assert.False(landingSound.isPlaying);

		// The hard case starts 5 and 7 units off the second pad, falls at 40 and is pitched 50
		// degrees. The rounded angleBonus must equal that pitch, each penalty is 2, and the
		// landing sound must play.
		Place(level.car, level.pads[1].transform.parent.position + new Vector3(5, 8, 7), new Vector3(0, -40, 0), 50);
		level.Run(0.5f);
		LzScoreBundle hard = recorder.last;
		Assert.Equal(new[] { 0f, 2f, 0f, 2f, 2f, 50f }, new[] { hard.speedBonus, hard.speedPenalty, hard.distanceBonus, hard.distancePenalty, hard.anglePenalty, (float)System.Math.Round(hard.angleBonus) });
		Assert.True(landingSound.isPlaying);
	}

	[Fact]
	public void CheckpointWaitsActiveThenTakesTheFlyThrough()
	{
		Level level = Level.Build("SingleCp");
		level.Run(0.1f);
		Checkpoint cp = level.checkpoints[0];
		LineRenderer line = cp.GetComponent<LineRenderer>();
		Assert.False(cp.triggered);
		// Before the fly-through the checkpoint is untriggered and shows both its height guide and
		// its line. Passing it must hide both, grey the mesh, show OK, play its sound and win.
		Assert.True(cp.heightGuide.activeSelf && line.enabled);
		Assert.Equal(new[] { new Vector3(0, 0, 170), new Vector3(0, 24, 170) }, line.positions);
		Assert.Equal(1f, line.startWidth, 3);
		level.Run(1, Thrust);
		level.Run(3, Fly);
		Assert.True(cp.triggered);
		Assert.False(cp.heightGuide.activeSelf || line.enabled);
		Assert.Equal(Color.gray, cp.GetComponent<MeshRenderer>().material.color);
		Assert.Equal("OK", level.bonus.text);
		Assert.True(cp.GetComponentInChildren<AudioSource>().isPlaying);
		Assert.Equal(LevelStates.won, level.levelStateMachine.GetLevelState());
	}

	[Fact]
	public void HeightGuideColoursWidthAndAlphaFollowTheCar()
	{
		Level level = Level.Build("SingleCp");
		level.car.debugPin = true;
		level.Run(0.1f);
		Checkpoint cp = level.checkpoints[0];
		Material guide = cp.heightGuide.GetComponent<MeshRenderer>().material;
		Assert.Equal(Color.red.g, guide.color.g);
		Assert.Equal(1f, cp.heightGuide.transform.localScale.x);
		// Alpha follows (distance − 150) / 750. At the start a distance of 175.7 gives about
		// 0.034, and placing the car 450 behind gives 300 / 750 = 0.4.
		Assert.Equal((175.7f - 150) / 750, guide.color.a, 2);

		// Moving the car 450 back at y 33.6 must turn the guide green, narrow it to 0.8 and move
		// it to the car's height.
		Place(level.car, new Vector3(0, 45 - 11.4f, 170 - 450), Vector3.zero);
		level.Run(0.02f);
		Assert.Equal(Color.green.g, guide.color.g);
		Assert.Equal(0.8f, cp.heightGuide.transform.localScale.x, 2);
		Assert.Equal(0.4f, guide.color.a, 2);
		Assert.Equal(45 - 11.4f, cp.heightGuide.transform.position.y, 1);
	}

	[Fact]
	public void MultiCpCountsCheckpointsHidesTheTutorialAndWins()
	{
		Level level = Level.Build("MultiCp");
		level.Run(1, Thrust);
		// After one second of thrust no checkpoint is passed and the tutorial is showing. Six
		// seconds of flight must pass all three and hide it.
		Assert.Equal("0/3", level.jumbotron.goalLabel.text);
		Assert.True(level.jumbotron.tutorial.activeSelf);
		level.Run(6, Fly);
		Assert.Equal("3/3", level.jumbotron.goalLabel.text);
		Assert.False(level.jumbotron.tutorial.activeSelf);
		Assert.Equal(LevelStates.won, level.levelStateMachine.GetLevelState());
	}

	[Theory]
	[InlineData(1.25f, 0, "Incorrect landing angle")]
	[InlineData(1.2f, 25, "Score must be under 30.00")]
	public void SingleLZFailsAnOffCentreLandingOrOneOverTheTimeGoal(float flight, float hold, string message)
	{
		Level level = Level.Build("SingleLZ");
		// Both rows change only the shared flight. A Fly phase of 1.25 s gives a landing the level
		// rejects for its angle. Adding 25 s of braking makes the run about 1 + 1.2 + 28 + 8 =
		// 38.2 s, over the 30 s goal.
		LandOnFirstPad(level, flight, hold);
		Assert.Equal(message, level.jumbotron.messageLabel.text);
		Assert.Equal(LevelStates.failed, level.levelStateMachine.GetLevelState());
	}

	[Fact]
	public void MultiLZGradesEachLandingAndWinsOnTheLast()
	{
		Level level = Level.Build("MultiLZ");
		LandOnFirstPad(level);
		// The first pad reports one of two pads done with a 0.0 penalty and a PERFECT grade. The
		// follow-up 1.25 s flight, brake and drop land on the second pad and win.
		Assert.Equal("1/2 (0.0)", level.jumbotron.messageLabel.text);
		Assert.Equal("PERFECT :-)", level.jumbotron.fanfareLabel.text);
		level.Run(1, Thrust);
		level.Run(1.25f, Fly);
		level.Run(3, Brake);
		level.Run(8);
		Assert.Equal(LevelStates.won, level.levelStateMachine.GetLevelState());
	}

	[Theory]
	[InlineData(new float[] { 1 }, "PERFECT :-)", 0)]
	[InlineData(new float[] { 5 }, "GREAT!", 0)]
	[InlineData(new float[] { 10 }, "GOOD +1s", 1)]
	[InlineData(new float[] { 30 }, "OK +3s", 3)]
	[InlineData(new float[] { 50 }, "BAD +10s", 10)]
	[InlineData(new float[] { 10, 50, 2 }, "PERFECT :-)", 0)]
	public void MultiLZGradesTheAngleAndAPerfectLandingClearsThePenalties(float[] angles, string grade, float penalty)
	{
		Level level = Level.Build("MultiLZ");
		level.Run(0.1f);
		// Each broadcast carries a bundle with only angleBonus set. The grades step by angle: 1 is
		// PERFECT, 5 GREAT, 10 GOOD +1 s, 30 OK +3 s and 50 BAD +10 s. The last row shows a later
		// perfect landing clearing the earlier penalties.
		foreach (float angle in angles)
			level.levelObject.BroadcastMessage("LzTrigger", new LzScoreBundle { angleBonus = angle }, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(grade, level.jumbotron.fanfareLabel.text);
		// Marking every pad triggered completes the level without flying, so the score is the
		// timer plus whatever penalty remains.
		foreach (LZ pad in level.pads) pad.triggered = true;
		level.Run(1.1f);
		Assert.Equal(string.Format("Score {0:F2}", level.jumbotron.timer.GetTime() + penalty), level.jumbotron.messageLabel.text);
	}

	[Fact]
	public void MultiMixedRunsACheckpointThenAPad()
	{
		Level level = Level.Build("MultiMixed");
		level.Run(1, Thrust);
		Assert.Equal("0/2", level.jumbotron.goalLabel.text);
		Assert.True(level.pads[0].triggered);
		level.Run(3.9f, Fly);
		Assert.Equal("1/2", level.jumbotron.goalLabel.text);
		// After the checkpoint the compass retargets to the pad, which the brake-and-drop sequence
		// then lands on for 2/2.
		Assert.Same(level.pads[0].transform, level.car.GetCompass().target);
		level.Run(3, Brake);
		level.Run(8);
		Assert.Equal("2/2", level.jumbotron.goalLabel.text);
		Assert.Equal(LevelStates.won, level.levelStateMachine.GetLevelState());
	}

	[Fact]
	public void TargetAltitudeShowsTheClimbAndWinsAboveTheTarget()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(2, Thrust);
		// The label shows current altitude over the 100 m target in whole metres. Reaching the
		// target switches the state to won.
		Assert.Equal("6/100m", level.jumbotron.goalLabel.text);
		Assert.Equal(Color.white, level.jumbotron.goalLabel.color);
		level.Run(4, Thrust);
		Assert.Equal("100/100m", level.jumbotron.goalLabel.text);
		Assert.Equal(LevelStates.won, level.levelStateMachine.GetLevelState());
	}

	[Fact]
	public void AvoidZoneFailsTheLevel()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(1, Thrust);
		// Turning right for 1.3 s and then flying sends the car into the avoid zone. The level
		// fails while the car is not counted as crashed.
		level.Run(1.3f, Thrust, KeyCode.D);
		level.Run(4, Fly);
		Assert.Equal(LevelStates.failed, level.levelStateMachine.GetLevelState());
		Assert.Equal("You entered the avoid zone", level.jumbotron.messageLabel.text);
		Assert.False(level.car.IsCrashed());
	}

	[Fact]
	public void LevelLeavesRacingOnceAndTheTimerStopsThere()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(1);
		Assert.Equal(LevelStates.racing, level.levelStateMachine.GetLevelState());
		// After one idle second the timer reads 1.00, so the clock runs from level start without
		// any input.
		Assert.Equal("1.00", level.jumbotron.timer.GetComponent<UILabel>().text);
		level.Run(6, Thrust);
		float time = level.jumbotron.timer.GetTime();
		// Failed and Crashed are called after the level has already won. The state must stay won
		// and the timer frozen, so the first result is final.
		level.levelStateMachine.Failed("late", 0, 0);
		level.levelStateMachine.Crashed();
		level.Run(1);
		Assert.Equal(LevelStates.won, level.levelStateMachine.GetLevelState());
		Assert.Equal(time, level.jumbotron.timer.GetTime());
		Assert.Equal("YOU WIN!", level.jumbotron.fanfareLabel.text);
		Assert.Equal(string.Format("Score {0:F2}", time), level.jumbotron.messageLabel.text);
	}
}
