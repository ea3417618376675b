/*
 * Drives the hand-sensor pointer, the sensor connection banner and the level 1 tutorial with fed
 * sensor frames, frames of the host loop and trigger messages. PointAt turns a GUI point into a
 * hand whose finger aims at it. Tutorial builds a level with the tutorial objects and keeps the
 * controller in a static field so the test can inspect its parts.
 */
using System.Linq;
using Leap;
using UnityEngine;
using Xunit;

public class PointerTests
{
	/// <summary>A hand whose finger points straight at a point of the screen (GUI coordinates).</summary>
	static void PointAt(float x, float y)
	{
		var s = Device.screen;
		// u and v are the point's fractions of the screen width and height, with v flipped because
		// GUI y grows downward: on 1280×800, (640, 200) gives u = 0.5 and v = 0.75.
		float u = x / UnityEngine.Screen.width, v = (UnityEngine.Screen.height - y) / UnityEngine.Screen.height;
		// The tip lies on the screen rectangle at (u, v), moved 150 units along z off it; the
		// finger direction (0, 0, -1) points back at it.
		var tip = s.BottomLeftCorner + s.HorizontalAxis * u + s.VerticalAxis * v + new Vector(0, 0, 150);
		Device.Feed(new Frame(new Hand(1, tip, new Pointable(7, tip, new Vector(0, 0, -1)))));
	}

	[Fact]
	public void The_finger_points_and_holding_it_on_a_button_selects_it()
	{
		World.Start("Menu", Scenes.TitleMenu);
		var s = Scenes.menuSystem1;
		Device.connected = true;
		Assert.True(Host.FrameUntil(() => s.mainMenu.Done(), 300));
		var option = s.mainMenu.GetOptionWithId("MAIN_OPTIONS");
		// The point is 100 to the right of the option's end and 40 below its top, a spot expected
		// to select MAIN_OPTIONS.
		float x = option.GetEndX() + 100, y = option.GetY() + 40;
		PointAt(x, y);
		Host.Frame();
		Assert.True(LeapMouse.showing);
		Assert.Equal(x, LeapMouse.position.x, 0);
		Assert.Equal(y, LeapMouse.position.y, 0);
		// After 60 frames the options menu is not yet done, so the finger must be held longer;
		// within 120 more frames it must be done.
		Host.Frame(60);
		Assert.False(s.optionsMenu.Done());
		Assert.True(Host.FrameUntil(() => s.optionsMenu.Done(), 120));
		// With the hand gone, the idle time grows by the time that passes.
		Device.Feed(new Frame());
		Host.Frame();
		float idle = LeapMouse.instance.inactivityTime;
		Host.Frame(10);
		Assert.Equal(idle + 10 * Host.step, LeapMouse.instance.inactivityTime, 3);
	}

	[Fact]
	public void The_banner_shows_after_60_frames_unplugged_and_a_tick_on_connecting()
	{
		World.Start("Menu", Scenes.TitleMenu);
		Host.Build(() => Scenes.Art(new GameObject("LeapConnection").AddComponent<LeapConnection>()));
		// 58 frames without the sensor show no banner, but by 88 frames it must be drawn.
		Host.Frame(58);
		Assert.DoesNotContain("HAND SENSOR NOT CONNECTED", GUI.drawn);
		Host.Frame(30);
		Assert.Contains("HAND SENSOR NOT CONNECTED", GUI.drawn);
		Device.connected = true;
		Host.Frame(30);
		Assert.Contains("HAND SENSOR CONNECTED", GUI.drawn);
	}

	static InstructionsController tutorial;

	static void Tutorial()
	{
		Scenes.Level();
		tutorial = new GameObject("Instructions").AddComponent<InstructionsController>();
		// The child objects act as the tutorial camera and the two animations whose active state
		// the test checks.
		tutorial.cam = World.Child(tutorial.gameObject, "Camera");
		tutorial.anim1 = World.Child(tutorial.gameObject, "Anim1");
		tutorial.anim2 = World.Child(tutorial.gameObject, "Anim2");
		tutorial.teletype = new GameObject("Tips").AddComponent<Teletype2>();
		tutorial.material = new Material(Shader.Find("Tip"));
		foreach (var name in new[] { "trigger1", "trigger2" })
		{
			var trigger = new GameObject(name).AddComponent<InstructionsTrigger>();
			trigger.ball = Scenes.ball;
			trigger.instructions = tutorial;
			// GetField with only a name finds public fields, so trigger1 and trigger2 must be
			// public on InstructionsController.
			typeof(InstructionsController).GetField(name).SetValue(tutorial, trigger);
		}
	}

	[Fact]
	public void Level_1_tutorial_walks_through_its_tips_by_its_triggers()
	{
		World.Start("Nivel1", Tutorial);
		Host.Key(KeyCode.Space);
		Host.Frame();
		Assert.True(Host.FrameUntil(() => Game.instance.started, 600));
		Host.Frame(120);
		Assert.True(tutorial.anim1.activeInHierarchy && tutorial.cam.activeInHierarchy);
		// The outline's alpha reaching 1 is the test's sign that the tip has fully faded in.
		Assert.True(tutorial.material.GetColor("_OutlineColor").a >= 1);
		Assert.Contains("Hold your hand over the sensor.", GUI.drawn);
		Game.instance.TogglePause();
		Host.Frame();
		// Pausing hides the tutorial camera; the second toggle resumes play before the trigger is
		// sent.
		Assert.False(tutorial.cam.activeInHierarchy);
		Game.instance.TogglePause();
		tutorial.trigger1.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Host.Frame(200);
		Assert.False(tutorial.anim1.activeInHierarchy);
		Assert.True(tutorial.anim2.activeInHierarchy);
		Assert.Contains("Push your palm forward", GUI.drawn);
		tutorial.trigger2.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Host.Frame(120);
		Assert.False(tutorial.teletype.gameObject.activeInHierarchy || tutorial.anim2.activeInHierarchy || tutorial.cam.activeInHierarchy);

		// The same builder is used for level 2, where the tutorial object is expected to be
		// inactive within two frames.
		World.Start("Nivel2", Tutorial);
		Host.Frame(2);
		Assert.False(tutorial.gameObject.activeInHierarchy);
	}
}
