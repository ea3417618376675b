/*
 * Checks that the boot scene starts each service once, in a fixed log order, sets sleep and frame
 * rate, and moves on to the Menu scene.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void Boot_makes_the_services_once_and_loads_the_next_scene()
	{
		World.Start();
		// Log entry 0 is skipped; the next eight must appear in exactly this order.
		Assert.Equal(new[] { "Console initialized", "Platform initialized: Mac", "VDisplay initialized", "Mouse initialized",
			"Keyboard initialized", "LeapMotion initialized", "Strings initialized", "Base ready." }, Host.log.GetRange(1, 8).ToArray());
		Assert.Contains("Game initialized", Host.log);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(60, Application.targetFrameRate);
		// The services outlive the boot scene; a second Base makes no second set.
		Assert.True(Platform.instance && Strings.instance && VDisplay.instance);
		Host.Build(() => new GameObject("Base").AddComponent<Base>());
		// Single matches the exact string, so more than one entry would mean the second Base
		// logged its ready line again.
		Assert.Single(Host.log.FindAll(l => l == "Base ready."));
	}
}
