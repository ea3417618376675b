/*
 * Plays runs to the goal and checks the recorded result, the unlocked next level, the saved
 * progress and the end scene. ReachGoal sends the goal's trigger message with the ball's collider
 * and waits for the completed menu. The last test also registers End as the builder for the TheEnd
 * scene, and End keeps its menu system in a static field for the test to click.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProgressTests
{

	static void ReachGoal()
	{
		Scenes.goal.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		// Settle asserts within 300 frames, so a goal that never opens the completed menu fails
		// here.
		World.Settle(Scenes.menuSystem2.completedMenu);
	}

	[Fact]
	public void Reaching_the_goal_records_the_run_unlocks_the_next_level_and_next_loads_it()
	{
		Scenes.Play(1);
		GameStatus.instance.currentStatus.checkpoints = 2;
		Host.Frame(120);
		ReachGoal();
		Assert.True(Game.instance.levelCompleted);
		float time = GameStatus.instance.currentStatus.time;
		// The 120 frames played before the goal are expected to put the run time in this range.
		Assert.InRange(time, 1.9f, 2.5f);
		Assert.Equal(Scenes.music.goalClip, Scenes.music.GetComponent<AudioSource>().clip);
		var record = GameStatus.instance.GetStatusForLevelNumber(1);
		Assert.True(record.completed);
		Assert.Equal(2, record.checkpoints);
		Assert.False(GameStatus.instance.GetStatusForLevelNumber(2).locked);
		// Completing level 1 with two checkpoints is expected to leave 16 crowns still to collect.
		Assert.Equal(16, GameStatus.instance.crownsLeft);
		GUI.drawn.Clear();
		Host.Frame();
		string shown = Utilities.PreciseRaceTimeToString(time);
		// Only the formatted time without its last character must appear among the drawn strings.
		Assert.Contains(shown.Substring(0, shown.Length - 1), GUI.drawn);
		shown = Utilities.PreciseRaceTimeToString(100 - time);
		// The completed menu is also expected to show 100 minus the run time, with a leading minus
		// sign.
		Assert.Contains("-" + shown.Substring(0, shown.Length - 1), GUI.drawn);
		Assert.Contains(GUI.drawn, d => d.StartsWith("[blank]"));
		Assert.Contains("Level 2 is now open", GUI.drawn);
		// No drawn text may still hold the "%nl" marker.
		Assert.DoesNotContain(GUI.drawn, text => text.Contains("%nl"));
		Assert.True(Scenes.menuSystem2.completedMenu.GetOptionWithId("NEXT").gameObject.activeInHierarchy);
		Host.Key(KeyCode.Return);
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Nivel2", 300));
		Assert.Equal(2, GameStatus.instance.currentLevel);
	}

	[Fact]
	public void Progress_is_saved_encrypted_and_read_back_by_the_next_run()
	{
		World.Start();
		World.NewStatus();
		Assert.False(GameStatus.instance.GetStatusForLevelNumber(1).locked);
		Assert.True(GameStatus.instance.GetStatusForLevelNumber(2).locked);
		Assert.True(GameStatus.instance.firstPlay);
		Scenes.Play(1);
		// Starting a level is expected to store "N" under firstplay, which the reload below turns
		// into firstPlay being false.
		Assert.Equal("N", PlayerPrefs.GetString("firstplay"));
		GameStatus.instance.currentStatus.checkpoints = 1;
		Host.Frame(30);
		ReachGoal();
		float time = GameStatus.instance.currentStatus.time;
		string data = PlayerPrefs.GetString("data");
		// The saved string is expected to hold 364 characters, written here as 4 + 18 × 20.
		Assert.Equal(4 + 18 * 20, data.Length);
		// The literal "0001" must not appear; this is the test's check that the saved string is
		// not plain digits.
		Assert.DoesNotContain("0001", data);

		// Reloading the prefs file and creating a new GameStatus acts as the next run of the
		// program.
		PlayerPrefs.Reload();
		World.NewStatus();
		var level1 = GameStatus.instance.GetStatusForLevelNumber(1);
		Assert.True(level1.completed);
		Assert.Equal(1, level1.checkpoints);
		// The time read back must equal the recorded time to two decimal places.
		Assert.Equal(time, level1.time, 2);
		Assert.False(GameStatus.instance.GetStatusForLevelNumber(2).locked);
		Assert.False(GameStatus.instance.firstPlay);
		Assert.Equal(1, GameStatus.instance.currentLevel);
	}

	[Fact]
	public void After_the_last_level_the_end_scene_scrolls_the_credits_and_goes_back_to_the_title()
	{
		Scenes.Play(18);
		// Adds a builder for the TheEnd scene to the scene table after the level has already
		// started.
		Host.SetScenes(BootScene.buildList, new Dictionary<string, System.Action> { ["TheEnd"] = End });
		ReachGoal();
		Host.Key(KeyCode.RightArrow);
		Host.Frame(200);
		Assert.Equal("TheEnd", Application.loadedLevelName);
		GUI.drawn.Clear();
		Host.Frame();
		Assert.Contains("THE END", GUI.drawn);
		Assert.Contains("You have finished every level.", GUI.drawn);
		Host.Key(KeyCode.Escape);
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Menu", 120));

		// Build index 19 is loaded directly, so the end menu is reached again without playing a
		// level.
		Application.LoadLevel(19);
		Host.Frame(100);
		Scenes.ClickOption(menuSystem3.endMenu, "EXIT");
		Assert.True(Host.FrameUntil(() => Application.loadedLevelName == "Menu", 120));
	}

	static MenuSystem3 menuSystem3;

	/// <summary>
	/// Builds the TheEnd scene: the TheEnd component, a pointer, and a menu system whose end menu
	/// holds a single EXIT button.
	/// </summary>
	static void End()
	{
		var theEnd = new GameObject("TheEnd").AddComponent<TheEnd>();
		new GameObject("LeapMouse").AddComponent<LeapMouse>().material = new Material(Shader.Find("Spinner"));
		menuSystem3 = new GameObject("MenuSystem3").AddComponent<MenuSystem3>();
		menuSystem3.theEnd = theEnd;
		menuSystem3.endMenu = Scenes.Menu("End", Scenes.Button("EXIT"));
	}
}
