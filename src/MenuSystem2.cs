/*
 * Runs the in-level menus for pause, options, failed and completed, together with the restart and
 * exit-to-title sequences, as an integer state machine that OnGUI advances. Other code switches it
 * by calling EnterPause, ExitPause, EnterFailed, EnterCompletedLimbo and EnterCompleted. OnGUI
 * then runs the same enter, wait-for-Done, select and exit pattern as the title menu, and passes
 * the results to Game, HUD and GameStatus. Update latches Escape, Backspace (restart) and Return
 * or Right Arrow (next) each frame. OnGUI acts on these keys, then routes Escape through a second
 * switch that chooses the exit path from the current state.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MenuSystem2 : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened MenuSystem2.
	/// </summary>
	static public MenuSystem2 instance;

    public Menu pauseMenu;

	public Menu optionsMenu;

    public Menu failedMenu;
    public Menu completedMenu;

	/// <summary>
	/// State groups: 0 is init, 1 playing, 2-5 pause, 14-17 options, 6-10 exit to title, 18-21
	/// failed, 22-26 completed, 27-28 the fade before the next level, 29 the restart delay and 30
	/// the wait for the next level.
	/// </summary>
	private int state;
	private int nextState;

	private float startTime;

	/// <summary>
	/// Where the options exit (state 17) returns: PAUSE_OPTIONS sets 2 to reopen pause, and
	/// ExitPause sets 1 to resume play.
	/// </summary>
	private int optionsBackState;

	/// <summary>
	/// Built once in Awake and reused by EnterPause.
	/// </summary>
	private Hashtable enterPauseArgs;
	
	private bool escapeKeyPressed;
	private bool restartKeyPressed;

	/// <summary>
	/// Set when any exit-to-title state starts; every Escape branch checks it, so a second Escape
	/// cannot restart the exit.
	/// </summary>
	private bool exiting;

	private bool nextKeyPressed;
	/// <summary>
	/// Set by EnterCompleted; Return or Right Arrow only count when this option is active.
	/// </summary>
	private MenuOption nextOption;

	private int menuLevel;

    /// <summary>
    /// Seconds of inactivity after which the failed menu repeats the level and the completed menu
    /// moves to the next one.
    /// </summary>
    private float autorestartTime = 6;

	public void Awake()
	{
		instance = this;

		enterPauseArgs = new Hashtable();
		enterPauseArgs.Add("time", 0.5f);
		enterPauseArgs.Add("amount", 0.35f);
		// With ignoretimescale, the pause dim is not slowed or stopped by Time.timeScale.
		enterPauseArgs.Add("ignoretimescale", true);

		if (Mouse.instance)
			Mouse.instance.SetHideCursorOnInactivity(false);
		Screen.showCursor = false;
	}

    public void Start()
	{
		state = 0;

		menuLevel = Application.levelCount - 1;
	}

    public void Update()
	{
		// These flags are read in OnGUI; escape and restart are cleared there after handling.
		escapeKeyPressed = Input.GetKeyUp(KeyCode.Escape);
		restartKeyPressed = Input.GetKeyUp(KeyCode.Backspace);
		nextKeyPressed = Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.RightArrow);
	}

    public void OnGUI()
	{
		MenuOption option = null;

		switch (state)
		{
		// init

		case 0:

				// Passes through once, hiding the cursor before play state 1.
				Screen.showCursor = false;
				
				state = 1;
				
				break;

		// playing

		case 1:

				break;

		// pause

		case 2:

				Screen.showCursor = true;

				if (Mouse.instance)
					Mouse.instance.SetHideCursorOnInactivity(false);

				// The fourth pause option is shown only once the game has started.
				option = pauseMenu.GetOptions()[3] as MenuOption;
				option.gameObject.SetActive(Game.instance.started);

				pauseMenu.gameObject.SetActive(true);

				pauseMenu.Enter();

				state = 3;
				
				break;

		case 3:

                pauseMenu.Draw();

				if (pauseMenu.Done())
				{
                    state = 4;

                    // hack: make sure LeapMouse is on

                    LeapMouse.instance.enabled = true;
                    LeapMouse.instance.ResetTime();
				}

				break;

		case 4: 

                pauseMenu.Draw();

				option = pauseMenu.GetSelectedOption();
				
				// The mouse selection can be overridden below by the restart key.
				string id = option ? option.GetId() : null;

				// Backspace while paused acts as REPEAT, but only in a started game.
				if (Game.instance.started && restartKeyPressed)
				{
					id = "REPEAT";

					FXController.PlayFX(HUD.instance.timer.pauseAudio);
    
					restartKeyPressed = false;
				}
				
                switch (id)
                {
                case "PAUSE_RESUME":

                        Game.instance.TogglePause();
				
                        break;

                case "PAUSE_OPTIONS":
				
                        pauseMenu.Exit();
				
                        // The options menu opens only after the pause menu's exit animation,
                        // through state 5 and nextState 14.
                        state = 5;

						nextState = 14;
				
						optionsBackState = 2;
				
                        break;

                case "PAUSE_EXIT":
				
                        pauseMenu.Exit();

						state = 5;
						nextState = 6;
				
                        break;

                // REPEAT unpauses everything except music, hides the HUD, fades to black and exits
                // the pause menu. State 5 then hands over to 29, which restarts the level.
                case "REPEAT":

						Game.instance.TogglePauseExceptMusic();

						HUD.instance.SetExitFlags(true, true, true);
						HUD.instance.Exit();

						Game.instance.FadeToBlack();
						
						pauseMenu.Exit();

                        state = 5;
						nextState = 29;
						
						HUD.instance.SetEnterFlags(true, true, true);

						// State 29 measures its 0.5 seconds from here, so the wait includes the
						// pause menu's exit animation.
						startTime = Time.realtimeSinceStartup;

						break;
                }

				break;

		case 5: 

				// While the pause menu animates out, the cursor may hide on inactivity again.
				if (Mouse.instance)
					Mouse.instance.SetHideCursorOnInactivity(true);

                pauseMenu.Draw();

				if (pauseMenu.Done())
				{
					pauseMenu.gameObject.SetActive(false);
					state = nextState;
				}

				break;

		// options

		case 14:

				// Entry state for options opened from pause; unlike the title menu, it sets no
				// enter duration.
				optionsMenu.gameObject.SetActive(true);
				
				// update options with saved preferences
				
				option = optionsMenu.GetOptions()[0] as MenuOption;
				option.SetCurrentIconIndex(Preferences.instance.music);
				
				option = optionsMenu.GetOptions()[1] as MenuOption;
				option.SetCurrentIconIndex(Preferences.instance.fx);
				
				if (optionsMenu.GetOptions().length > 2)
				{
					option = optionsMenu.GetOptions()[2] as MenuOption;
					int sensitivity = Preferences.instance.sensitivity;
					// Keeps the stored sensitivity within the icons: with 3 icons the valid
					// indexes are 0 to 2, so a stored 4 becomes 0. The change is written back to
					// Preferences without calling Save.
					sensitivity = sensitivity <= option.GetIcons().length - 1 ? sensitivity : 0;
					Preferences.instance.sensitivity = sensitivity;
					option.SetCurrentIconIndex(Preferences.instance.sensitivity);
				}

				optionsMenu.Enter();
				
				state = 15;
				
				break;
				
		case 15: 
				
				optionsMenu.Draw();
				
				if (optionsMenu.Done())
					state = 16;
				
				break;
				
		case 17: 
				
				optionsMenu.Draw();
				
				if (optionsMenu.Done())
				{
					optionsMenu.gameObject.SetActive(false);
					state = optionsBackState;
				}
				
				break;
				
		case 16:
				
				optionsMenu.Draw();
				
				option = optionsMenu.GetSelectedOption();
				
                switch (option ? option.GetId() : null)
                {
                case "OPTIONS_SENSITIVITY":
					
						Preferences.instance.sensitivity = option.GetCurrentIconIndex();
					Preferences.instance.Save();
					
                        break;
					
                case "OPTIONS_MUSIC":
					
						Preferences.instance.music = option.GetCurrentIconIndex();
					Preferences.instance.Save();
					
						MusicController.instance.Configure();
					
                        break;
					
                case "OPTIONS_FX":
					
						Preferences.instance.fx = option.GetCurrentIconIndex();
					Preferences.instance.Save();
					
						// An fx change also reconfigures the music controller before the fx
						// controllers.
						MusicController.instance.Configure();

						FXController.ConfigureAll();
					
                        break;
					
                case "BACK":
					
                        optionsMenu.Exit();
					
						state = 17;
					
                        break;
                };
				
				break;

		// exit pause //

		case 6:
			
				// Exit to title from pause or Escape: ExitToMenu gets true flags here, while
				// states 7 and 8 pass false, and state 9 then waits for the HUD instead of a
				// timer.
				exiting = true;
			
				Game.instance.ExitToMenu(true, true, true); // go to title menu

				Teletype.instance.Exit();
				Countdown.instance.Exit();

				// State 9 saves GameStatus and reloads the menu once HUD.Done is true.
				state = 9;
			
				break;
		
		case 7:

				// States 7 and 8 do the same thing: they are the Escape or EXIT paths from the
				// failed and completed menus, and state 10 reloads after 0.5 seconds.
				exiting = true;

				Game.instance.ExitToMenu(false, false, false);

				startTime = Time.realtimeSinceStartup;

				state = 10;
				
				break;

		case 8:
			
				exiting = true;
			
				Game.instance.ExitToMenu(false, false, false);

				startTime = Time.realtimeSinceStartup;
				
				state = 10;
				
				break;

		case 9: 

				Screen.showCursor = false;

				if (HUD.instance.Done())
				{
					GameStatus.instance.Save();

					Game.instance.ReloadMenu();
				}
		
				break;
		
		case 10: 
				
				Screen.showCursor = false;
				
				// This time variable stays declared for the later cases, because C# switch
				// sections share one scope.
				float time = Time.realtimeSinceStartup - startTime;
				
				if (time >= 0.5f)
				{
					GameStatus.instance.Save();

					Game.instance.ReloadMenu();
				}
				
				break;

        // failed

        case 18:

                // Entry state set by EnterFailed; it shows the cursor and enters the failed menu.
                Screen.showCursor = true;

                if (Mouse.instance)
                    Mouse.instance.SetHideCursorOnInactivity(false);

                failedMenu.gameObject.SetActive(true);

                failedMenu.Enter();

                state = 19;

                break;

        case 19:

                failedMenu.Draw();

                if (failedMenu.Done())
                {
                    state = 20;

                    // hack: make sure LeapMouse is on

                    LeapMouse.instance.enabled = true;

                    // ungrab, for better feeling for short duration gestures

                    LeapMouse.tapGesture = false;

                    LeapMouse.instance.ResetTime();
                }

                break;

        case 20: 

                failedMenu.Draw();

                option = failedMenu.GetSelectedOption();

                // The menu selection is taken first; Backspace overrides it, and inactivity fills
                // it in only when nothing is selected.
                string option_id = option ? option.GetId() : null;

                if (restartKeyPressed)
                {
                    option_id = "REPEAT";

                    FXController.PlayFX(HUD.instance.timer.pauseAudio);

                    restartKeyPressed = false;
                }

                // autorestart if no activity
                
                if (string.IsNullOrEmpty(option_id) && Inactivity.instance.time > autorestartTime)
                {
                    // Example: with no selection and Inactivity.time at 6.2, above autorestartTime
                    // of 6, the level repeats as if REPEAT had been chosen.
                    FXController.PlayFX(HUD.instance.timer.pauseAudio);

                    option_id = "REPEAT";
                }

				switch (option_id)
                {
				case "REPEAT":

						// Repeating from the failed menu passes false exit flags to the HUD, while
						// the pause and play restart paths pass true.
						HUD.instance.SetExitFlags(false, false, false);
						HUD.instance.Exit();
						
						Game.instance.FadeToBlack();
						
						failedMenu.Exit();
						
						state = 21;
						nextState = 29;
						
						HUD.instance.SetEnterFlags(true, true, true);
						
						startTime = Time.realtimeSinceStartup;

						break;

				case "EXIT":

                        failedMenu.Exit();

						state = 21;
						// EXIT waits in state 21 for the menu animation, then goes to 7, which
						// exits to the title after 0.5 seconds.
						nextState = 7;
						
						break;
                };

				break;

		case 21: 

				if (Mouse.instance)
					Mouse.instance.SetHideCursorOnInactivity(true);

                failedMenu.Draw();

				if (failedMenu.Done())
				{
					failedMenu.gameObject.SetActive(false);

					state = nextState;

					switch (nextState)
					{
					case 1:
	
							// hack: game is not started but we need to init spheres

							Game.instance.RestartLevel();
					
							break;
					}
				}

				break;

        // completed

		case 22:

				// do nothing, must wait until all spheres have levitated to black

				break;

        // Entry state set by EnterCompleted after it has prepared the menu options.
        case 23:

				Screen.showCursor = true;

                if (Mouse.instance)
                    Mouse.instance.SetHideCursorOnInactivity(false);

				completedMenu.gameObject.SetActive(true);
				completedMenu.Enter();

				state = 24;

				break;

        case 24: 

                completedMenu.Draw();

				if (completedMenu.Done())
				{
                    // Progress is saved once the completed menu has finished entering.
                    GameStatus.instance.Save();

					state = 25;

                    // ungrab, for better feeling for short duration gestures

					LeapMouse.tapGesture = false;

					// hack: make sure LeapMouse is on
					
					LeapMouse.instance.enabled = true;
					LeapMouse.instance.ResetTime();
				}

				break;

        case 25: 

				completedMenu.Draw();

                option = completedMenu.GetSelectedOption();

                option_id = option ? option.GetId() : null;

                // Auto-advance after inactivity only happens when NEXT is visible. Otherwise the
                // inactivity timer is reset, so this check starts a fresh 6-second wait instead of
                // firing on every OnGUI call.
                if (string.IsNullOrEmpty(option_id) && Inactivity.instance.time > autorestartTime)
                {
                    FXController.PlayFX(HUD.instance.timer.pauseAudio);

                    option = completedMenu.GetOptionWithId("NEXT");

                    if (option && option.gameObject.activeInHierarchy)
                        option_id = "NEXT"; // autoforward
                    else
                        Inactivity.instance.ResetTime();
                }

				// Backspace takes priority over the next key; either key overrides the mouse
				// selection and the auto-advance.
				if (restartKeyPressed)
				{
					option_id = "REPEAT";

					FXController.PlayFX(HUD.instance.timer.pauseAudio);

					restartKeyPressed = false;
				}
				else if (nextKeyPressed && nextOption.gameObject.activeInHierarchy)
				{
					option_id = "NEXT";

					FXController.PlayFX(HUD.instance.timer.pauseAudio);

					nextKeyPressed = false;
				}

				switch (option_id)
                {
				case "EXIT": 

						completedMenu.Exit();

                        state = 26;

						// State 8 exits to the title after 0.5 seconds without waiting for the
						// HUD.
						nextState = 8;
				
						break;

                case "REPEAT":

						HUD.instance.SetEnterFlags(true, true, true);

						completedMenu.Exit();

                        state = 26;
						nextState = 29;

						Game.instance.FadeToBlack();
						startTime = Time.realtimeSinceStartup;

						break;

                case "NEXT":

					// NEXT starts loading the next level and clears the fade. States 27 and 28
					// then time the fade to black before waiting in 30.
					PlayerController.instance.Elevate();

						completedMenu.Exit();

                        state = 26;
						nextState = 27;

						Game.instance.LoadNextLevel();

					iTween.CameraFadeTo(0.0f, 0.5f);

					startTime = Time.realtimeSinceStartup;

                        break;
                }

				break;

        case 26:

				completedMenu.Draw();

                if (completedMenu.Done())
                {
                    completedMenu.gameObject.SetActive(false);

                    state = nextState;
                }

                break;

        case 27:
			
				// Example timeline: NEXT is chosen at t=0. Once the exit animation ends, state 27
				// waits until t≥0.75, starts a one-second fade to black and restarts the timer,
				// and state 28 moves to 30 one second later.
				time = Time.realtimeSinceStartup - startTime;
			
				if (time >= 0.75f)
				{
					startTime = Time.realtimeSinceStartup;

					iTween.CameraFadeTo(1.0f, 1);
					state = 28;
				}

				break;
			
        case 28: 
			
				time = Time.realtimeSinceStartup - startTime;
			
				if (time >= 1.0f)
					state = 30;

				break;
		
		// hack: reset game

        case 29: 
				
				// The restart delay is measured from the startTime set where the restart began.
				// After 0.5 seconds the level restarts and play resumes in state 1.
				time = Time.realtimeSinceStartup - startTime;
				
				if (time >= 0.5f)
				{
					Game.instance.RestartLevel();

					state = 1;
				}

				break;

		case 30: 
			
                Screen.showCursor = false;

                if (Mouse.instance)
                    Mouse.instance.SetHideCursorOnInactivity(false);

                if (LevelLoader.instance.IsLevelLoaded())
				{
				}

				break;
		}

		// restart while playing

		if (state == 1 && restartKeyPressed && Game.instance.started)
		{
			// Restart from play mirrors REPEAT in the pause menu but jumps straight to the timed
			// state 29, with no menu animation to wait for.
			Game.instance.restarting = true;

			FXController.PlayFX(HUD.instance.timer.pauseAudio);

			HUD.instance.SetExitFlags(true, true, true);
			HUD.instance.Exit();
			
			Game.instance.FadeToBlack();
			
			pauseMenu.Exit();

			state = 29;
			
			HUD.instance.SetEnterFlags(true, true, true);

			startTime = Time.realtimeSinceStartup;
		}

		// escape -> exit

		switch (state)
		{

		// exit from failed menu

		case 18: 
		case 19: 
		case 20: 
		case 21:
			
				// Escape on the failed menu goes to state 7; completed states 23-26 go to 8; limbo
				// state 22 ignores it; every other state, play included, goes to 6.
				if (escapeKeyPressed && !exiting)
				{
					FXController.PlayFX(HUD.instance.timer.pauseAudio);

                    state = 7;
				}
				
				break;

		// waiting for completed menu, ignore escape

		case 22:

				break;

		// exit from completed menu

		case 23: 
		case 24: 
		case 25: 
		case 26:
			
				if (escapeKeyPressed && !exiting)
				{
					FXController.PlayFX(HUD.instance.timer.pauseAudio);

					state = 8;
				}
			
				break;

		// otherwise exit to title menu
		
		default:

				if (escapeKeyPressed && !exiting)
				{
					FXController.PlayFX(HUD.instance.timer.pauseAudio);

					state = 6;
				}
				
				break;
		}
		
		// mark escape pressed as handled
		
		escapeKeyPressed = false;
		// Restart is cleared here too, so a Backspace that no state used does not carry into the
		// next OnGUI call.
		restartKeyPressed = false;
    }

	/// <summary>
	/// Dims the camera to 0.35 over 0.5 seconds; state 2 enters the pause menu on the next OnGUI
	/// call.
	/// </summary>
	public void EnterPause()
	{
		iTween.CameraFadeTo(enterPauseArgs);

		state = 2;
	}

	/// <summary>
	/// Closes whichever pause-level menu is showing and resumes play. Calls in any other state
	/// change nothing.
	/// </summary>
	public void ExitPause()
	{
		switch (state)
		{
		
		case 14:
		case 15:
		case 17:
		case 16:

				// With options open, it exits options straight to play (state 1) instead of back
				// to the pause menu.
				state = 17;

				optionsMenu.Exit();

				// hack: if state isn't in pause, it means that we are paused from a state beyond, so we can't exit options to pause

				optionsBackState = 1;
		
				// Returns so the pause-menu switch below does not also act on the state 17 just
				// set.
				return;
		}

		switch (state)
		{

		case 2:
		case 3:
		case 5:
		case 4:
			
				state = 5;
				
				pauseMenu.Exit();
				
				// State 5 waits for the pause menu's exit animation, then resumes play.
				nextState = 1;

				break;
		}
	}

    public void EnterFailed()
	{
        // Dims the camera to 0.35 over 0.5 seconds, and state 18 enters the failed menu.
        iTween.CameraFadeTo(0.35f, 0.5f);

        state = 18;
	}

	/// <summary>
	/// Holds the machine in state 22, where OnGUI does nothing and Escape is ignored, until
	/// EnterCompleted is called.
	/// </summary>
	public void EnterCompletedLimbo()
	{
		state = 22;
	}

    /// <summary>
    /// Updates the level result, the crowns and the unlock before the completed menu is shown, so
    /// that it reflects them.
    /// </summary>
    public void EnterCompleted()
	{
        GameStatus status = GameStatus.instance;

		status.UpdateCurrentLevelStatus();
        status.UpdateCrowns();

		bool unlocked = status.UnlockNextLevel();

		MenuSubtitle.instance.UpdateText2();

        // hack: generalize this - becomes error when other nodes are changed in design
            
		nextOption = completedMenu.GetOptions()[5] as MenuOption;
		// The NEXT option at index 5 is shown only when UnlockNextLevel reported an unlock.
		nextOption.gameObject.SetActive(unlocked);
            
		MenuOption2 option2= completedMenu.GetOptions()[6] as MenuOption2;
		// The option at index 6 gets isHead set to the same unlock result.
		option2.isHead = unlocked;
            
        // Lays the options out again after their visibility has changed.
        completedMenu.LayoutOptions();
        
		// let menu options complete their fade

		iTween.CameraFadeTo(0.35f, 0.5f);

		// State 23 shows the cursor and enters the completed menu.
		state = 23;
	}
}
