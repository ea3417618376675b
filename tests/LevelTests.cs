/*
 * Plays a level through its flyby, countdown, pause, restart, timeout and exit, using key presses,
 * clicks and bounded step loops. Host.FrameUntil steps until its condition holds or its limit runs
 * out, and its result is asserted, so each limit bounds how long a phase may take. State reads
 * MenuSystem2's private state field by reflection.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// The unboxing cast to int throws if the field holds another type.
	/// </summary>
	static int State() { return (int)typeof(MenuSystem2).GetField("state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Scenes.menuSystem2); }


	[Fact]
	public void Level_start_flyby_is_skipped_by_a_key_then_the_countdown_starts_play()
	{
		World.Start("Nivel2", Scenes.Level);
		// After 60 steps into the level, the flyby runs and the level title is drawn.
		Host.Frame(60);
		Assert.True(Game.instance.flyby);
		Assert.Contains("THE BRIDGE", GUI.drawn);
		// P pauses and unpauses during the flyby without ending it.
		Host.Key(KeyCode.P);
		Assert.True(Game.instance.paused);
		Host.Key(KeyCode.P);
		Assert.True(Game.instance.flyby && !Game.instance.paused);
		// Space skips to the countdown, and the player timer reads 0 until play starts.
		Host.Key(KeyCode.Space);
		Host.Frame();
		Assert.False(Game.instance.flyby);
		Assert.True(Game.instance.starting);
		Assert.False(Scenes.flyby.activeInHierarchy);
		Assert.Equal(0, HUD.instance.timer.GetPlayerTime());
		// The countdown lasts more than 60 steps and no more than 260.
		Host.Frame(60);
		Assert.False(Game.instance.started);
		Assert.True(Host.FrameUntil(() => Game.instance.started, 200));
		Assert.Equal(Scenes.music.levelClip, Scenes.music.GetComponent<AudioSource>().clip);
		Host.Frame(60);
		// 60 steps of play read as about one second on the timer, between 0.9 and 1.1.
		Assert.InRange(HUD.instance.timer.GetPlayerTime(), 0.9f, 1.1f);
		// A HUD without a timer still starts the flyby.
		World.Start("Nivel2", () => { Scenes.Level(); ((HUD)Object.FindObjectsOfType(typeof(HUD))[0]).timer = null; });
		Host.Frame(60);
		Assert.Contains("THE BRIDGE", GUI.drawn);
	}

	[Fact]
	public void Pause_by_the_timer_button_p_or_idling_resume_restart_and_exit()
	{
		Scenes.Play();
		var s = Scenes.menuSystem2;
		var r = HUD.instance.timer.GetButtonRect();
		// A click 5 pixels inside the timer's button rect pauses, with time scale 0 and the cursor
		// shown.
		Host.Click(r.x + 5, r.y + 5);
		Assert.True(Game.instance.paused);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Screen.showCursor);
		World.Settle(s.pauseMenu);
		Scenes.ClickOption(s.pauseMenu, "PAUSE_RESUME");
		Assert.False(Game.instance.paused);
		Assert.Equal(1, Time.timeScale);

		var trigger = new GameObject("Trigger").AddComponent<InactivityTrigger>();
		trigger.ball = Scenes.ball;
		trigger.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		// Once the ball enters the inactivity trigger, pausing comes after more than 170 steps but
		// within 200.
		Host.Frame(170);
		Assert.False(Game.instance.paused);
		Assert.True(Host.FrameUntil(() => Game.instance.paused, 30));
		Host.Key(KeyCode.P);
		Assert.False(Game.instance.paused);
		Host.Frame(60);

		// Backspace stops play, and play starts again within 300 steps.
		Host.Key(KeyCode.Backspace);
		Assert.True(Host.FrameUntil(() => !Game.instance.started, 60));
		Assert.True(Host.FrameUntil(() => Game.instance.started, 300));

		Host.Key(KeyCode.Escape);
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Menu", 300));
		// After Escape reaches the menu, World.NewStatus still reports level 2 as current.
		World.NewStatus();
		Assert.Equal(2, GameStatus.instance.currentLevel);
	}

	[Fact]
	public void Running_out_of_time_mutes_effects_and_opens_the_failed_menu()
	{
		Scenes.Play();
		var s = Scenes.menuSystem2;
		var fx = new GameObject("fx").AddComponent<AudioSource>();
		FXController.sources.push(fx);
		var source = Scenes.music.GetComponent<AudioSource>();
		// After 40 steps the music has switched to the danger clip, and the run times out within
		// 60 more.
		HUD.instance.timer.Reset(1.5f, 1f);
		Host.Frame(40);
		Assert.Equal(Scenes.music.dangerClip, source.clip);
		Assert.True(Host.FrameUntil(() => Game.instance.timedOut, 60));
		// Timing out mutes fx, which was pushed onto FXController.sources.
		Assert.True(fx.mute);
		World.Settle(s.failedMenu);
		Assert.True(Host.FrameUntil(() => source.clip == Scenes.music.timeoutClip, 200));
		// While the failed menu shows, the pivot keeps turning.
		float angle = Scenes.pivot.transform.eulerAngles.y;
		Host.Frame(10);
		Assert.True(Scenes.pivot.transform.eulerAngles.y > angle);
		// REPEAT restarts the level and unmutes fx.
		Scenes.ClickOption(s.failedMenu, "REPEAT");
		Assert.True(Host.FrameUntil(() => Game.instance.started && !Game.instance.timedOut, 400));
		Assert.False(fx.mute);

		// With the sensor plugged in, no hand over it and idle pausing on again, 6 s idle repeat the level.
		Leap.Device.connected = true;
		var trigger = new GameObject("Trigger").AddComponent<InactivityTrigger>();
		trigger.ball = Scenes.ball;
		trigger.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		HUD.instance.timer.Reset(0.1f, 0f);
		Assert.True(Host.FrameUntil(() => Game.instance.timedOut, 60));
		// Nothing is clicked after this timeout, so the level must repeat on its own within 900
		// steps.
		Assert.True(Host.FrameUntil(() => Game.instance.started && !Game.instance.timedOut, 900));

		HUD.instance.timer.Reset(0.1f, 0f);
		Assert.True(Host.FrameUntil(() => Game.instance.timedOut, 60));
		World.Settle(s.failedMenu);
		Host.Key(KeyCode.Escape);
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Menu", 300));
	}
}
