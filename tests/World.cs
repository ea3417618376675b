// Test helpers: a fresh run of the game on the stand-ins, and the objects a scene would hold.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	static World()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
	}

	/// <summary>A new run: no saved progress (unless kept), the boot scene, the title menu, then the
	/// given scene loaded as the title menu loads a level.</summary>
	public static void Start(string scene = "Menu", Action build = null, bool keepProgress = false, int width = 1280)
	{
		Host.Reset();
		Host.SetScreen(width, 800);
		Leap.Device.Reset();
		if (!keepProgress) PlayerPrefs.DeleteAll();
		PlayerPrefs.Reload();
		GUI.drawn.Clear();
		var scenes = new Dictionary<string, Action>();
		Host.SetScenes(BootScene.buildList, scenes);
		Game.instance = ScriptableObject.CreateInstance("Game") as Game;
		Preferences.instance = ScriptableObject.CreateInstance("Preferences") as Preferences;
		LevelLoader.instance = ScriptableObject.CreateInstance("LevelLoader") as LevelLoader;
		// The boot scene leads to an empty title menu; the progress is read there, as on a first start.
		BootScene.Start(-1, scenes);
		NewStatus();
		if (build != null) scenes[scene] = build;
		Host.SetScenes(BootScene.buildList, scenes);
		if (scene == "Menu")
			Game.instance.ReloadMenu();
		else
		{
			Game.instance.LoadLevel(Array.IndexOf(BootScene.buildList, scene));
			LevelLoader.instance.IsLevelLoaded();
		}
		Host.Frame();
	}

	/// <summary>Reads the saved progress again, as a new run of the program does.</summary>
	public static void NewStatus()
	{
		GameStatus.instance = ScriptableObject.CreateInstance("GameStatus") as GameStatus;
	}

	/// <summary>Runs frames until the menu is shown and has settled.</summary>
	public static void Settle(Menu menu) { Assert.True(Host.FrameUntil(() => menu.gameObject.activeInHierarchy && menu.Done(), 300)); }

	public static Texture Blank(int width = 64, int height = 64) { return new Texture2D(width, height) { name = "blank" }; }

	public static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
