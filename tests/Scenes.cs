// The objects that the title menu and a level scene hold, built as the editor would lay them out,
// with blank placeholder textures.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the objects of the last built title menu or level scene in static fields for tests to
/// read; each build overwrites the fields from the one before.
/// </summary>
public static class Scenes
{
	public static MenuSystem1 menuSystem1;
	public static MenuSystem2 menuSystem2;
	public static GameObject ball, trail, death, pivot, flyby, goal;
	public static MusicController music;
	public static BallController_Leap steering;

	/// <summary>Gives every art field of a component a blank texture; the retina (2x) ones stay empty.</summary>
	public static T Art<T>(T component) where T : Component
	{
		// Only public fields declared exactly as Texture are filled; fields typed Texture2D or
		// another subtype, and fields ending in 2x or 2X, are left as they are.
		foreach (var f in component.GetType().GetFields().Where(f => f.FieldType == typeof(Texture) && !f.Name.EndsWith("2x") && !f.Name.EndsWith("2X")))
			f.SetValue(component, World.Blank());
		// Returns the component so the call can wrap AddComponent, as with the HUD parts.
		return component;
	}

	/// <summary>
	/// Builds a menu object whose options are children named Option0, Option1 and so on, each made
	/// by its builder function and numbered by its position.
	/// </summary>
	public static Menu Menu(string name, params Func<GameObject, MenuOption>[] options)
	{
		var menu = new GameObject(name);
		for (int i = 0; i < options.Length; i++)
		{
			var option = options[i](World.Child(menu, "Option" + i));
			option.index = i;
		}
		// The Menu component is added last, once every option child exists.
		return menu.AddComponent<Menu>();
	}

	/// <summary>
	/// Returns a builder for a plain button: icon children numbered from 0 with blank textures,
	/// then a MenuOption1 with the given id and odd flag.
	/// </summary>
	public static Func<GameObject, MenuOption> Button(string id, int icons = 0, bool odd = false)
	{
		return go =>
		{
			for (int i = 0; i < icons; i++)
			{
				// Icons are created before the option component is added, so they are already
				// children when it is added.
				var icon = World.Child(go, "Icon" + i).AddComponent<MenuOptionIcon>();
				icon.index = i;
				icon.texture = World.Blank();
			}
			var option = Art(go.AddComponent<MenuOption1>());
			option.id = id;
			option.oddOption = odd;
			return option;
		};
	}

	/// <summary>
	/// Returns a builder that adds an option of type T with the given id; setup, when given, runs
	/// after the id is set.
	/// </summary>
	public static Func<GameObject, MenuOption> Option<T>(string id, Action<T> setup = null) where T : MenuOption
	{
		return go =>
		{
			var option = Art(go.AddComponent<T>());
			option.id = id;
			setup?.Invoke(option);
			return option;
		};
	}

	/// <summary>
	/// oddOption is true for even levels, so level 2 gets it and level 1 does not.
	/// </summary>
	public static Func<GameObject, MenuOption> Level(int level) { return Option<MenuOption2>("LEVEL", o => { o.level = level; o.oddOption = level % 2 == 0; }); }

	static Func<GameObject, MenuOption>[] Page(int first, int last, params Func<GameObject, MenuOption>[] buttons)
	{
		// Page(1, 6, NEXT, BACK) yields nine options: the title, levels 1 to 6 and the two
		// buttons; a last below first - 1 makes Enumerable.Range throw.
		return new[] { Option<MenuTitle>("MENU_TITLE") }.Concat(Enumerable.Range(first, last - first + 1).Select(Level)).Concat(buttons).ToArray();
	}

	static Menu Options()
	{
		// Both menu systems get an options menu of this shape: music and effects with two icons
		// each, sensitivity with three, then BACK.
		return Menu("Options", Button("OPTIONS_MUSIC", 2), Button("OPTIONS_FX", 2), Button("OPTIONS_SENSITIVITY", 3), Button("BACK"));
	}

	static MusicController Music(bool menu)
	{
		var go = new GameObject("Music");
		// The AudioSource is added before the controller, so it is present when the controller is
		// added.
		go.AddComponent<AudioSource>();
		var controller = go.AddComponent<MusicController>();
		controller.menu = menu;
		// Each public AudioClip field gets its own clip named after the field, so a test can tell
		// which clip a source holds, as with goalClip.
		foreach (var f in typeof(MusicController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(controller, new AudioClip { name = f.Name });
		return controller;
	}

	static void Pointer()
	{
		var leapMouse = new GameObject("LeapMouse").AddComponent<LeapMouse>();
		leapMouse.material = new Material(Shader.Find("Spinner"));
		leapMouse.disableOnStart = false;
	}

	/// <summary>The title menu scene: the menu system with its seven menus.</summary>
	public static void TitleMenu()
	{
		music = Music(true);
		Pointer();
		menuSystem1 = new GameObject("MenuSystem1").AddComponent<MenuSystem1>();
		menuSystem1.mainMenu = Menu("Main", Button("MAIN_PLAY"), Button("MAIN_OPTIONS", odd: true), Button("MAIN_SCORES"), Button("MAIN_ABOUT", odd: true), Button("MAIN_EXIT"));
		menuSystem1.optionsMenu = Options();
		menuSystem1.scoresMenu = Menu("Scores", Button("BACK"));
		menuSystem1.aboutMenu = Menu("About", Option<AboutOption>("ABOUT_TEXT"), Button("BACK"));
		// The three level pages cover levels 1–6, 7–12 and 13–18; only the first two have a NEXT
		// button.
		menuSystem1.levelsMenu1 = Menu("Levels1", Page(1, 6, Button("NEXT"), Button("BACK")));
		menuSystem1.levelsMenu2 = Menu("Levels2", Page(7, 12, Button("NEXT"), Button("BACK")));
		menuSystem1.levelsMenu3 = Menu("Levels3", Page(13, 18, Button("BACK")));
	}

	/// <summary>A level scene: the ball with its projector, trail and death effect, the camera, the
	/// flyby, the HUD, the in-game menus, the goal and the level's services.</summary>
	public static void Level()
	{
		new GameObject("LevelReset").AddComponent<LevelReset>();
		ball = new GameObject("Ball");
		ball.layer = 9;
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Ball"));
		ball.AddComponent<PlayerController>();
		ball.AddComponent<BallFXController>();
		new GameObject("Projector").AddComponent<ProjectorController>();
		steering = new GameObject("Steering").AddComponent<BallController_Leap>();
		// Steering drives the ball and uses an outline child of the ball with its own material.
		steering.target = ball;
		steering.outline = World.Child(ball, "Outline");
		steering.outline.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Outline"));
		trail = new GameObject("Trail");
		trail.AddComponent<ParticleSystem>();
		trail.AddComponent<MeshRenderer>();
		death = new GameObject("Death");
		var bolondro = death.AddComponent<BolondroDeath>();
		bolondro.trail = trail;
		bolondro.explosion = World.Child(death, "Explosion");
		// The explosion's emitter starts with emit turned off.
		bolondro.explosion.AddComponent<ParticleEmitter>().emit = false;
		pivot = new GameObject("CameraPivot");
		pivot.AddComponent<CameraController2>();
		World.Child(pivot, "Camera").AddComponent<Camera>();
		var audioParent = new GameObject("Sound");
		World.Child(audioParent, "Audio").AddComponent<AudioController>();
		flyby = new GameObject("Flyby");
		var flybyCamera = flyby.AddComponent<Camera>();
		World.Child(flyby, "Activator");
		// LevelStart gets the flyby camera created just above, so the flyby must be built first.
		new GameObject("LevelStart").AddComponent<LevelStart>().flybyCamera = flybyCamera;
		var hud = new GameObject("HUD").AddComponent<HUD>();
		// Timer, energy and checkpoints are HUD children with blank art; the timer's 200×60 size
		// gives the rect that the flyby test clicks in.
		hud.timer = Art(World.Child(hud.gameObject, "Timer").AddComponent<Timer>());
		hud.timer.SetSize(200, 60);
		hud.timer.pauseAudio = new AudioClip { name = "pause" };
		hud.energy = Art(World.Child(hud.gameObject, "Energy").AddComponent<Energy>());
		hud.checkpoints = Art(World.Child(hud.gameObject, "Checkpoints").AddComponent<Checkpoints>());
		new GameObject("Countdown").AddComponent<Countdown>();
		new GameObject("Teletype").AddComponent<Teletype>();
		new GameObject("Inactivity").AddComponent<Inactivity>();
		music = Music(false);
		Pointer();
		menuSystem2 = new GameObject("MenuSystem2").AddComponent<MenuSystem2>();
		menuSystem2.pauseMenu = Menu("Pause", Button("PAUSE_RESUME"), Button("PAUSE_OPTIONS"), Button("PAUSE_EXIT"), Button("REPEAT"));
		menuSystem2.optionsMenu = Options();
		menuSystem2.failedMenu = Menu("Failed", Option<MenuTitle>("MENU_TITLE"), Button("REPEAT"), Button("EXIT"));
		// The completed menu's options, in index order: title, time, checkpoints, REPEAT, EXIT,
		// NEXT, a bottom-aligned CROWNS level option and a subtitle.
		menuSystem2.completedMenu = Menu("Completed", Option<MenuTitle>("MENU_TITLE"), Option<MenuOption4>("TIME"),
			Option<MenuOption5>("CHECKPOINTS"), Button("REPEAT"), Button("EXIT"), Button("NEXT"),
			Option<MenuOption2>("CROWNS", o => o.bottomAligned = true), Option<MenuSubtitle>("MENU_SUBTITLE"));
		goal = new GameObject("Goal");
		var goalController = goal.AddComponent<GoalController>();
		goalController.particles = World.Child(goal, "Particles");
		goalController.particles.AddComponent<ParticleSystem>();
		goalController.border = World.Child(goal, "Border");
		goalController.border.AddComponent<Animation>();
		goalController.border.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Border"));
	}

	/// <summary>Starts a level from the boot scene and runs it until the run is playing.</summary>
	public static void Play(int level = 2)
	{
		// A level scene is named "Nivel" plus its number.
		World.Start("Nivel" + level, Level);
		Host.Key(KeyCode.Space);
		Host.Frame();
		// Waits up to 600 frames for the run to start after Space.
		Host.FrameUntil(() => Game.instance.started, 600);
	}

	/// <summary>The centre of an option's button, once the menu has settled.</summary>
	public static void ClickOption(Menu menu, string id, int level = 0)
	{
		// With level 0, any option with the id matches; otherwise it must be a MenuOption2 with
		// that level. First throws if nothing matches.
		var option = menu.GetOptions().Cast<MenuOption>().First(o => o.id == id && (level == 0 || ((MenuOption2)o).level == level));
		// Clicks at the option's end x plus half its width and its y plus half its height.
		Host.Click(option.GetEndX() + option.GetWidth() / 2, option.GetY() + option.GetHeight() / 2);
	}
}
