// The host's part: declares the build list (Boot, Nivel1 to Nivel18, the end scene, the menu
// last), builds the boot scene as the editor lays it out, and runs frames until Boot has loaded
// its next scene. Every other scene is engine data that is not here, so it loads empty.
using System.Collections.Generic;
using UnityEngine;

public static class BootScene
{
	public static readonly string[] buildList = Names();

	static string[] Names()
	{
		var names = new List<string> { "Boot" };
		for (int i = 1; i <= 18; i++) names.Add("Nivel" + i);
		names.Add("TheEnd");
		names.Add("Menu");
		return names.ToArray();
	}

	/// <summary>Base with its seven service prefabs, Startup and Boot.</summary>
	public static void Build(int nextLevel)
	{
		var services = new GameObject("Base").AddComponent<Base>();
		services.consolePrefab = Host.Prefab("Console", typeof(global::Console));
		services.platformPrefab = Host.Prefab("Platform", typeof(Platform));
		services.displayPrefab = Host.Prefab("VDisplay", typeof(VDisplay));
		services.mousePrefab = Host.Prefab("Mouse", typeof(Mouse));
		services.keyboardPrefab = Host.Prefab("Keyboard", typeof(Keyboard));
		services.leapPrefab = Host.Prefab("LeapMotion", typeof(LeapMotion));
		services.stringsPrefab = Host.Prefab("Strings", typeof(Strings));
		new GameObject("Startup").AddComponent<Startup>();
		new GameObject("Boot").AddComponent<Boot>().nextLevel = nextLevel;
	}

	/// <summary>Declares the scenes, loads the boot scene and runs frames until Boot has moved on.</summary>
	public static void Start(int nextLevel, Dictionary<string, System.Action> scenes = null)
	{
		scenes = new Dictionary<string, System.Action>(scenes ?? new Dictionary<string, System.Action>());
		scenes["Boot"] = () => Build(nextLevel);
		Host.SetScenes(buildList, scenes);
		Application.LoadLevel(0);
		Host.Frame();
		Host.FrameUntil(() => Application.loadedLevel != 0, 10);
	}

	public static void Main(string[] args)
	{
		// Boot's nextLevel: -1, the last scene, is the title menu.
		Start(args.Length > 0 ? int.Parse(args[0]) : -1);
	}
}
