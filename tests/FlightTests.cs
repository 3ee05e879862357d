using UnityEngine;
using Xunit;
using static Scenes;

public class FlightTests
{
	[Fact]
	public void ThrustLiftsWDrivesForwardAndDTurns()
	{
		Level level = Level.Build("TargetAltitude");
		level.Run(2, Thrust);
		Assert.True(level.car.transform.position.y > 20);
		level.Run(2, Thrust, KeyCode.W);
		Assert.True(level.car.GetSpeed().z > 20);
		float yaw = level.car.transform.rotation.eulerAngles.y;
		level.Run(1, Thrust, KeyCode.D);
		Assert.InRange(level.car.transform.rotation.eulerAngles.y - yaw, 20, 180);
	}
}
