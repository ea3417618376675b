/*
 * Game-wide state object created on first use and shared through Game.instance. Other components
 * read its flags each frame. It drives pausing, timeout, exit to menu, restart and level loading
 * by calling into the HUD, music, menu, input and sound controllers. Camera fades use iTween with
 * three argument tables built in Awake. RestartLevel resets the flags and then re-arms the HUD,
 * countdown and level areas in a fixed order.
 */
using UnityEngine;
using System.Collections;

public class Game : ScriptableObject {
	public bool paused = false;
	public bool timedOut = false;
	public bool levelCompleted = false;
	public bool started = false;
	public bool restarting = false;
	public bool exiting = false;
	public bool starting = false;

	public bool flyby;
	
	public bool quitting;
	public bool loading;

	/// <summary>
	/// Runs in the static initializer, so the instance exists as soon as the class is first used.
	/// </summary>
	public static Game instance = ScriptableObject.CreateInstance("Game") as Game;

	Hashtable enterPauseFadeArgs;
	Hashtable exitPauseFadeArgs;
	Hashtable exitToMenuFadeArgs;
	
	int menuLevel;

	public void Awake() {
		enterPauseFadeArgs = new Hashtable();
		enterPauseFadeArgs.Add("time", 0.5f);
		enterPauseFadeArgs.Add("amount", 0.35f);
		// ignoretimescale lets the fade run while Time.timeScale is 0 during pause.
		enterPauseFadeArgs.Add("ignoretimescale", true);
		exitPauseFadeArgs = new Hashtable();
		exitPauseFadeArgs.Add("time", 0.5f);
		exitPauseFadeArgs.Add("amount", 0.0f);
		exitPauseFadeArgs.Add("ignoretimescale", true);
		exitToMenuFadeArgs = new Hashtable();
		exitToMenuFadeArgs.Add("time", 0.5f);
		exitToMenuFadeArgs.Add("amount", 1.0f);
		exitToMenuFadeArgs.Add("ignoretimescale", true);
		
		// The menu is the last scene in the build list.
		menuLevel = Application.levelCount - 1;
	}

	public void Init() {
		this.levelCompleted = false;
		Debug.Log("Game initialized");
	}

	public void TogglePause() {
		MusicController.instance.Pause();
		DoTogglePause();
	}
	
	public void TogglePauseExceptMusic() {
		DoTogglePause();
	}
	
	void DoTogglePause() {
		this.paused = !this.paused;
		// A timeScale of 0 freezes physics and time-based movement while paused.
		int timeScale = (this.paused) ? 0 : 1;
		Time.timeScale = timeScale;

		HUD.instance.TogglePause();
		if (this.paused) {
			Screen.showCursor = true;
			Mouse.instance.hideCursorOnInactivity = false;
			LeapMouse.instance.enabled = true;
			LeapMouse.instance.ResetTime();
			// Sources paused here are resumed by PlayAll in the unpause branch.
			FXController.PauseAll();
			iTween.CameraFadeTo(enterPauseFadeArgs);
			MenuSystem2.instance.EnterPause();
		}
		else {
			Mouse.instance.hideCursorOnInactivity = true;
			LeapMouse.instance.enabled = false;
			FXController.PlayAll();
			iTween.CameraFadeTo(exitPauseFadeArgs);
			MenuSystem2.instance.ExitPause();			
		}
	}

	public void SetTimedOut() {
		// A timeout arriving during a restart is ignored.
		if (this.restarting) return;
		
		this.timedOut = true;
		FXController.MuteAll();
		MusicController.instance.PlayTimeout();
		MenuSystem2.instance.EnterFailed();
		HUD.instance.timer.Exit();
		HUD.instance.energy.Exit();
		HUD.instance.checkpoints.Exit();
	}

	public void SetLevelCompleted() {
		this.levelCompleted = true;
		MusicController.instance.PlayGoal();
	}

	public void ExitToMenu(bool hideTimer, bool hideEnergy, bool hideCheckpoints) {
		this.exiting = true;
		this.loading = false;
		this.starting = false;
			
		LeapMouse.instance.enabled = false;
		this.paused = false;
		HUD.instance.TogglePause();
		HUD.instance.SetExitFlags(hideTimer, hideEnergy, hideCheckpoints);
		HUD.instance.Exit();
		iTween.CameraFadeTo(exitToMenuFadeArgs);
	}
	
	public void ReloadMenu() {
		// Time scale is restored because the menu can be reached from the paused state, where it
		// is 0.
		Time.timeScale = 1.0f;
		Application.LoadLevel(menuLevel);
	}
	
	public void Exit() {
		Application.Quit();
	}
	
	public void RestartLevel() {
		this.exiting = false;
		
		if (LeapMouse.instance) LeapMouse.instance.enabled = false;
		LeapMouse.swipeGesture = false;
		
		this.timedOut = false;
		this.started = false;
		this.levelCompleted = false;
		this.restarting = false;
		this.starting = true;
		this.loading = false;

		GameStatus.instance.currentStatus.checkpoints = 0;
		
		// The player is reset before the timer and HUD are re-armed with the level's settings.
		PlayerController.instance.SetRestartToOrigin();
		PlayerController.instance.RestartPlayer();
		
		string levelName = Application.loadedLevelName;
		LevelSettings settings = GameSettings.instance.GetSettingsForLevel(levelName);
		float maxTime = settings.maxTime;
		float dangerTime = settings.dangerTime;		
		
		HUD.instance.timer.Reset(maxTime, dangerTime);
		HUD.instance.timer.SetPaused(true);
		
		HUD.instance.checkpoints.Reset();
		
		iTween.CameraFadeTo(0.35f, 1.0f);
		HUD.instance.Enter();
		FXController.UnMuteAll();
		Countdown.instance.Enter();

		MenuSubtitle.instance.UpdateText();
		
		AreaController.enableUpdate = true;
		AreaController.ShowAllAreas();
		// LevelReset runs while every area is shown; afterwards only the initial areas stay
		// visible.
		LevelReset.instance.Reset();
		AreaController.ShowOnlyInitialAreas();
		
		Keyboard.Reset();
		
		Inactivity.instance.enabled = false;
		Inactivity.instance.ResetTime();
	}
	
	public void LoadLevel(int levelNumber) {
		if (LeapMouse.instance) LeapMouse.instance.enabled = false;
		// Set before the loader starts so other components can see that a load is in progress.
		this.loading = true;
		
		GameStatus.instance.currentLevel = levelNumber;
		LevelLoader.instance.LoadLevel(levelNumber);
	}

	public void LoadNextLevel() {
		int nextLevelNumber = GameSettings.instance.GetNextLevelNumber();
		LoadLevel(nextLevelNumber);
	}
	
	public void FadeToBlack() {
		iTween.CameraFadeTo(exitToMenuFadeArgs);
	}
	
	public void FadeToHalfBlack() {
		iTween.CameraFadeTo(enterPauseFadeArgs);
	}
	
	public void FadeToClear() {
		iTween.CameraFadeTo(exitPauseFadeArgs);
	}
	
	public void FadeToHalfBlack2() {
		iTween.CameraFadeFrom(enterPauseFadeArgs);
	}
}
