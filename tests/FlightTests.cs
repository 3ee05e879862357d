/*
 * Checks the car's flight controls end to end. Each test builds a level by name, runs it for set
 * spans of time with keys held through the shared Scenes helpers, then asserts on the car's
 * position, rotation, speed and attached parts. Phases are chained on one level, so every
 * assertion depends on what the earlier Run calls left behind, such as climbing before flying or
 * flying before braking.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class FlightTests
{
	[Fact]
	public void ThrustLiftsWDrivesForwardDTurnsAndFlightModeCruises()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(2, Thrust);
		Assert.True(level.car.transform.position.y > 20);
		level.Run(2, Thrust, KeyCode.W);
		Assert.True(level.car.GetSpeed().z > 20);
		float yaw = level.car.transform.rotation.eulerAngles.y;
		level.Run(1, Thrust, KeyCode.D);
		// eulerAngles.y lies in 0 to 360, so the difference stays positive only while the right
		// turn does not wrap past 360. The locked-steering test shows the car starts at yaw 0, so
		// a 20 to 180 degree turn cannot wrap here.
		Assert.InRange(level.car.transform.rotation.eulerAngles.y - yaw, 20, 180);
		level.Run(3, Fly);
		Assert.True(level.car.GetSpeed().magnitude > 100);
	}

	[Fact]
	public void HoverHoldsHeightWhereTheCarWouldFall()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(2, Thrust);
		level.Run(1, KeyCode.H);
		float height = level.car.transform.position.y;
		level.Run(3, KeyCode.H);
		// The band of 3 either way allows some drift while hovering. The following three seconds
		// without H must lose more than 10, which shows that H, not leftover lift from the climb,
		// held the height.
		Assert.InRange(level.car.transform.position.y - height, -3, 3);
		level.Run(3);
		Assert.True(level.car.transform.position.y < height - 10);
	}

	[Fact]
	public void BrakeDeploysFlapsLightsAndStopsThenDescendSinks()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(1, Thrust);
		level.Run(2, Fly);
		level.Run(2, Brake);
		FcgCarAirBrake airBrake = level.car.GetAirBrake();
		Assert.True(level.car.GetSpeed().magnitude < 20);
		Assert.True(airBrake.haloL.activeSelf && level.car.GetTailLight().tailLight.activeSelf);
		// An AnimationState whose time equals its length has played its clip to the end, so every
		// deploy flap must be fully out.
		foreach (AnimationState flap in airBrake.airBrakeC) Assert.Equal(flap.length, flap.time);
		float height = level.car.transform.position.y;
		// Brake stays held while C is pressed, so the sink is checked with the brake still active,
		// and the descent flaps in airBrakeD must then also have played to their end.
		level.Run(6, Brake, KeyCode.C);
		Assert.True(level.car.transform.position.y < height - 5);
		foreach (AnimationState flap in airBrake.airBrakeD) Assert.Equal(flap.length, flap.time);
		// One second with no keys must switch off both the brake halo and the tail light.
		level.Run(1);
		Assert.False(airBrake.haloL.activeSelf || level.car.GetTailLight().tailLight.activeSelf);
	}

	[Fact]
	public void AltitudeLimitStopsTheClimb()
	{
		Level level = Level.Build("TargetAltitude");
		// The limit is set before the first frame. Five seconds of thrust climb past 20 within two
		// seconds when unlimited, so landing in 15 to 35 shows the limit capped the climb, with
		// room for overshoot.
		level.car.SetAltitudeLimit(20);
		level.Run(5, Thrust);
		Assert.InRange(level.car.transform.position.y, 15, 35);
	}

	[Fact]
	public void InputLockKeepsLockedControlsFromTheEngine()
	{
		Level level = Level.Build("TargetAltitude");
		LockInput lockInput = level.levelObject.GetComponent<LockInput>();
		lockInput.flight = true;
		lockInput.steering = true;
		// The idle 0.2 s runs first. Fly with flight locked must then leave speed under 1, while
		// Thrust still lifts the car and D, with steering locked, leaves yaw within 0.1 degree of
		// 0.
		level.Run(0.2f);
		level.Run(2, Fly);
		Assert.True(level.car.GetSpeed().magnitude < 1);
		level.Run(2, Thrust, KeyCode.D);
		Assert.True(level.car.transform.position.y > 10);
		Assert.InRange(level.car.transform.rotation.eulerAngles.y, 0, 0.1f);
	}

	[Fact]
	public void HudFollowsTheCarAndTheBonusPopsUpThenFades()
	{
		Level level = Level.Build("SingleCp");
		level.Run(1, Thrust);
		level.Run(3, Fly);
		// The HUD values use F0, so an altitude of 123.6 must read "124m". The expected text is
		// built from the car's own values on the same frame the labels are read.
		Assert.Equal(string.Format("{0:F0}m", level.car.GetAltitude()), level.altimeter.text);
		Assert.Equal(string.Format("{0:F0}m/s", level.car.GetSpeed().magnitude), level.speedometer.text);
		Assert.Equal(0.5f, level.altimeter.color.a);
		Assert.Equal("OK", level.bonus.text);
		Assert.Equal(1f, level.bonus.color.a);
		// Four seconds with no keys must take the bonus alpha from 1 all the way to 0.
		level.Run(4);
		Assert.Equal(0f, level.bonus.color.a);
	}

	[Fact]
	public void CompassShowsAndPointsAtAFarGoal()
	{
		Level level = Level.Build("MultiCp");
		level.Run(1, Thrust);
		level.Run(2, Fly);
		FcgCarCompass compass = level.car.GetCompass();
		// After two seconds of flight the arrow is still fully transparent. Only after 0.8 s more
		// does the compass target checkpoints[1] and fade the arrow in.
		Assert.Equal(0f, compass.compassArrow.material.color.a);
		level.Run(0.8f, Fly);
		Assert.Same(level.checkpoints[1].transform, compass.target);
		Assert.True(compass.compassArrow.enabled && compass.compassArrow.material.color.a > 0.1f);
		Vector3 toGoal = (compass.target.position - compass.transform.position).normalized;
		// A dot product above 0.99 between the compass forward axis and the unit vector to the
		// target allows at most about 8 degrees of pointing error.
		Assert.True(Vector3.Dot(compass.transform.rotation * Vector3.forward, toGoal) > 0.99f);
	}
}
