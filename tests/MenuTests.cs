/*
 * Walks the title menu through its pages with option clicks and key presses. It checks page
 * changes, saved preferences, level locks and the small-screen notice. World.Settle waits for a
 * page before each click. GUI.drawn is cleared just before a single step so only that step's text
 * is checked. State reads MenuSystem1's private state field by reflection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static int State() { return (int)typeof(MenuSystem1).GetField("state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Scenes.menuSystem1); }


	[Fact]
	public void Title_menu_intro_then_main_pages_about_and_exit()
	{
		World.Start("Menu", Scenes.TitleMenu);
		var s = Scenes.menuSystem1;
		Host.Frame(60);
		// State is 0 after 60 steps, before the main page has settled.
		Assert.Equal(0, State());
		World.Settle(s.mainMenu);
		Scenes.ClickOption(s.mainMenu, "MAIN_ABOUT");
		World.Settle(s.aboutMenu);
		GUI.drawn.Clear();
		Host.Frame();
		Assert.Contains("A BALL GAME", GUI.drawn);
		Assert.Contains("Steer the ball with your hand", GUI.drawn);
		Scenes.ClickOption(s.aboutMenu, "BACK");
		World.Settle(s.mainMenu);
		Scenes.ClickOption(s.mainMenu, "MAIN_PLAY");
		World.Settle(s.levelsMenu1);
		Scenes.ClickOption(s.levelsMenu1, "NEXT");
		World.Settle(s.levelsMenu2);
		Scenes.ClickOption(s.levelsMenu2, "BACK");
		World.Settle(s.levelsMenu1);
		// Returning from the second levels page leaves 17 stored under "menustate".
		Assert.Equal(17, PlayerPrefs.GetInt("menustate"));
		Scenes.ClickOption(s.levelsMenu1, "BACK");
		World.Settle(s.mainMenu);
		Scenes.ClickOption(s.mainMenu, "MAIN_EXIT");
		Assert.True(Host.FrameUntil(() => Host.quitRequested, 200));
	}

	[Fact]
	public void Saved_page_comes_back_escape_quits_and_a_narrow_screen_shows_only_the_notice()
	{
		World.Start("Menu", Scenes.TitleMenu);
		// Storing 5 under "menustate" and restarting with keepProgress opens the options page
		// instead of the main one.
		PlayerPrefs.SetInt("menustate", 5);
		World.Start("Menu", Scenes.TitleMenu, keepProgress: true);
		World.Settle(Scenes.menuSystem1.optionsMenu);
		Assert.False(Scenes.menuSystem1.mainMenu.Done());
		Host.Key(KeyCode.Escape);
		Assert.True(Host.FrameUntil(() => Host.quitRequested, 200));

		// At 800 pixels wide, below 1024, the menu reaches state 31 and draws only the three
		// notice lines.
		World.Start("Menu", Scenes.TitleMenu, width: 800);
		Host.Frame(200);
		Assert.Equal(31, State());
		GUI.drawn.Clear();
		Host.Frame();
		Assert.Equal(new[] { "SCREEN TOO SMALL", "This game needs a screen", "at least 1024 pixels wide" }, GUI.drawn.ToArray());
	}

	[Fact]
	public void Options_cycle_their_icons_are_saved_and_applied_at_once()
	{
		World.Start("Menu", Scenes.TitleMenu);
		var s = Scenes.menuSystem1;
		World.Settle(s.mainMenu);
		Scenes.ClickOption(s.mainMenu, "MAIN_OPTIONS");
		World.Settle(s.optionsMenu);
		var musicSource = Scenes.music.GetComponent<AudioSource>();
		Assert.False(musicSource.mute);
		Scenes.ClickOption(s.optionsMenu, "OPTIONS_MUSIC");
		// One click on music stores 1 and mutes the music source at once.
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.True(musicSource.mute);
		var fxSource = new GameObject("fx").AddComponent<AudioSource>();
		FXController.sources.push(fxSource);
		Scenes.ClickOption(s.optionsMenu, "OPTIONS_FX");
		Assert.Equal(1, PlayerPrefs.GetInt("fx"));
		Assert.True(fxSource.mute);
		// Two clicks on sensitivity bring both the stored value and the icon index to 0.
		Scenes.ClickOption(s.optionsMenu, "OPTIONS_SENSITIVITY");
		Scenes.ClickOption(s.optionsMenu, "OPTIONS_SENSITIVITY");
		Assert.Equal(0, PlayerPrefs.GetInt("sensitivity"));
		Assert.Equal(0, s.optionsMenu.GetOptionWithId("OPTIONS_SENSITIVITY").GetCurrentIconIndex());
		Scenes.ClickOption(s.optionsMenu, "BACK");
		World.Settle(s.mainMenu);
	}

	[Fact]
	public void Locked_levels_cannot_be_chosen_and_an_open_one_loads()
	{
		World.Start("Menu", Scenes.TitleMenu);
		var s = Scenes.menuSystem1;
		World.Settle(s.mainMenu);
		Scenes.ClickOption(s.mainMenu, "MAIN_PLAY");
		World.Settle(s.levelsMenu1);
		GUI.drawn.Clear();
		Host.Frame();
		Assert.Contains("LEVEL 1", GUI.drawn);
		Assert.Contains("--.-", GUI.drawn);
		// Level 2 is locked, so after the click and 30 steps the levels page is still active and
		// done.
		Scenes.ClickOption(s.levelsMenu1, "LEVEL", 2);
		Host.Frame(30);
		Assert.True(s.levelsMenu1.Done() && s.levelsMenu1.gameObject.activeInHierarchy);
		// Level 1 loads the "Nivel1" scene and sets currentLevel to 1.
		Scenes.ClickOption(s.levelsMenu1, "LEVEL", 1);
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Nivel1", 200));
		Assert.Equal(1, GameStatus.instance.currentLevel);
	}
}
