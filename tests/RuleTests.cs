/*
 * Checks game rules one at a time: what boot does with the screen, how a level record is replaced,
 * when the last level opens, what the level menus and the timer button show and do, and what the
 * pause and completed menus do. Most tests start from World.Start or Scenes.Play; the boot test
 * calls Host.Reset and BootScene.Start itself.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{

	[Fact]
	public void Boot_toggles_full_screen_on_a_wide_full_screen_mac_and_counts_back_from_the_end()
	{
		Host.Reset();
		Screen.fullScreen = true;
		// The list holds a 2880-wide resolution while full screen is on, the case in which the
		// retina message is expected.
		Screen.resolutions = new[] { new Resolution { width = 1280 }, new Resolution { width = 2880 } };
		// Passing -2 is expected to count back from the end of the build list and load TheEnd.
		BootScene.Start(-2);
		Assert.Contains("Retina hack required.", Host.log);
		Assert.True(Screen.fullScreen);
		Assert.Equal("TheEnd", Application.loadedLevelName);
		// Screen.resolutions is static, so the test empties it again before finishing.
		Screen.resolutions = new Resolution[0];
	}

	[Fact]
	public void The_record_keeps_more_checkpoints_else_the_faster_time()
	{
		World.Start();
		var gs = GameStatus.instance;
		gs.currentLevel = 3;
		var record = gs.GetStatusForLevelNumber(3);
		// Run sets the current run's checkpoints and time, then has GameStatus merge them into
		// level 3's record.
		void Run(int checkpoints, float time) { gs.currentStatus.checkpoints = checkpoints; gs.currentStatus.time = time; gs.UpdateCurrentLevelStatus(); }
		// Traced: 1 checkpoint in 50 gives 50; 2 in 60 wins by checkpoints though slower; 2 in 55
		// wins by time; 2 in 58 loses by time; 1 in 20 loses by checkpoints though faster, so the
		// record stays at 2 and 55.
		Run(1, 50);
		Assert.Equal(50, record.time);
		Run(2, 60);
		Assert.Equal(60, record.time);
		Run(2, 55);
		Assert.Equal(55, record.time);
		Run(2, 58);
		Assert.Equal(55, record.time);
		Run(1, 20);
		Assert.Equal(2, record.checkpoints);
		Assert.Equal(55, record.time);
		Assert.True(record.completed);
	}

	[Fact]
	public void The_last_level_opens_only_with_every_crown()
	{
		World.Start();
		var gs = GameStatus.instance;
		// Test1 is expected to leave exactly one crown missing, so completing level 17 cannot open
		// level 18.
		gs.Test1();
		gs.UpdateCrowns();
		Assert.Equal(1, gs.crownsLeft);
		gs.currentLevel = 17;
		Assert.False(gs.UnlockNextLevel());
		Assert.True(gs.GetStatusForLevelNumber(18).locked);
		gs.currentLevel = 1;
		// Two checkpoints in 30 on level 1 are expected to earn the last crown, which opens level
		// 18.
		gs.currentStatus.checkpoints = 2;
		gs.currentStatus.time = 30;
		gs.UpdateCurrentLevelStatus();
		gs.UpdateCrowns();
		Assert.Equal(0, gs.crownsLeft);
		Assert.False(gs.GetStatusForLevelNumber(18).locked);
	}

	[Fact]
	public void Level_18_shows_the_crowns_still_needed()
	{
		World.Start("Menu", Scenes.TitleMenu);
		var s = Scenes.menuSystem1;
		// With menustate 25 stored, the title menu is expected to open on the third levels page.
		PlayerPrefs.SetInt("menustate", 25);
		World.Settle(s.levelsMenu3);
		GUI.drawn.Clear();
		Host.Frame();
		// Level 17's number and the 17 crowns a new player still needs.
		Assert.Equal(2, GUI.drawn.FindAll(t => t == "17").Count);
	}

	[Fact]
	public void A_click_on_the_timer_button_pauses_the_flyby_and_a_click_elsewhere_skips_it()
	{
		World.Start("Nivel2", Scenes.Level);
		Host.Frame();
		var r = HUD.instance.timer.GetButtonRect();
		// Clicks 5 pixels inside the top-left corner of the timer button.
		Host.Click(r.x + 5, r.y + 5);
		Host.Frame();
		Assert.True(Game.instance.flyby && Game.instance.paused);
		// P is pressed before the click elsewhere, and that click is then expected to end the
		// flyby.
		Host.Key(KeyCode.P);
		Host.Click(600, 700);
		Host.Frame();
		Assert.False(Game.instance.flyby);
	}

	[Fact]
	public void Pause_options_reset_a_stored_sensitivity_past_the_icons_and_pause_exit_saves_and_leaves()
	{
		Scenes.Play();
		var s = Scenes.menuSystem2;
		// 3 lies past the sensitivity option's three icons, indexes 0 to 2, so opening the options
		// is expected to reset it to 0.
		Preferences.instance.sensitivity = 3;
		Host.Key(KeyCode.P);
		World.Settle(s.pauseMenu);
		Scenes.ClickOption(s.pauseMenu, "PAUSE_OPTIONS");
		World.Settle(s.optionsMenu);
		Assert.Equal(0, Preferences.instance.sensitivity);
		Assert.Equal(0, s.optionsMenu.GetOptionWithId("OPTIONS_SENSITIVITY").GetCurrentIconIndex());
		Scenes.ClickOption(s.optionsMenu, "BACK");
		World.Settle(s.pauseMenu);
		Scenes.ClickOption(s.pauseMenu, "PAUSE_EXIT");
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Menu", 300));
		// Leaving through the pause menu must restore normal time speed.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void The_completed_menu_repeats_exits_or_goes_on_by_itself()
	{
		Scenes.Play(1);
		Scenes.goal.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		World.Settle(Scenes.menuSystem2.completedMenu);
		Scenes.ClickOption(Scenes.menuSystem2.completedMenu, "REPEAT");
		Assert.True(Host.FrameUntil(() => Game.instance.starting && !Game.instance.levelCompleted, 200));
		Assert.True(Host.FrameUntil(() => Game.instance.started, 300));

		// The InactivityTrigger entered by the ball, together with a connected sensor, sets up the
		// case where the completed menu moves on to level 2 without input within 900 frames.
		var trigger = new GameObject("Trigger").AddComponent<InactivityTrigger>();
		trigger.ball = Scenes.ball;
		trigger.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Leap.Device.connected = true;
		Scenes.goal.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Nivel2", 900));

		Scenes.Play(1);
		Scenes.goal.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		World.Settle(Scenes.menuSystem2.completedMenu);
		Scenes.ClickOption(Scenes.menuSystem2.completedMenu, "EXIT");
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Menu", 300));
	}
}
