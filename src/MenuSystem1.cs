/*
 * Runs the title screen as an integer state machine that OnGUI advances. Start begins loading a
 * level in the background and fades the camera in. Update leaves the initial state 0 after two
 * seconds, moving to the menu state saved in PlayerPrefs, and latches the Escape key. Each menu
 * uses the same four states: an entry state activates it and calls Enter, a wait state draws it
 * until Done reports the animation finished, a selection state acts on the chosen option, and an
 * exit state draws until Done and then moves on to nextState or a fixed state. Entry states pass
 * their own number to SaveState so the next launch resumes there. Escape in any state fades to
 * black and quits through state 30.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MenuSystem1 : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened MenuSystem1.
	/// </summary>
	static public MenuSystem1 instance;

    public Menu mainMenu;
	public Menu optionsMenu;
    public Menu scoresMenu;
    public Menu aboutMenu;

	public Menu levelsMenu1;
	public Menu levelsMenu2;
	public Menu levelsMenu3;

	/// <summary>
	/// State groups: 0 is the startup wait, 31 the low-resolution notice, 1-4 the main menu, 5-8
	/// options, 13-16 about, 17-20, 21-24 and 25-28 the three level pages, 29 the wait after a
	/// level is picked, and 30 quitting.
	/// </summary>
	private int state;
	/// <summary>
	/// Target read by the exit states 4, 20, 24 and 28 once the current menu's exit animation
	/// reports Done.
	/// </summary>
	private int nextState;

    /// <summary>
    /// PlayerPrefs key holding the last entry state; Update reads it after the startup wait,
    /// defaulting to 1 (main menu).
    /// </summary>
    private string MENU_STATE_KEY = "menustate";
    /// <summary>
    /// Last value written under MENU_STATE_KEY, so SaveState only writes when the value changes; -1
    /// matches no state, so the first call always writes.
    /// </summary>
    private int savedState = -1;

	private float startTime;

	/// <summary>
	/// State that the options exit (case 8) returns to; in this class only Start sets it, to the
	/// main menu entry 1.
	/// </summary>
	private int optionsBackState;
	/// <summary>
	/// Passed to SetEnterDuration each time options or a levels page is entered; case 1 resets both
	/// durations to 1.
	/// </summary>
	private float optionsEnterDuration;

	private int levelsBackState;
	private float levelsEnterDuration;

	/// <summary>
	/// Set every frame in Update and cleared at the end of OnGUI, so only the first OnGUI call of a
	/// frame sees the key.
	/// </summary>
	private bool escapeKeyPressed;

	private int menuLevel;

	/// <summary>
	/// Created only when the screen is too narrow; drawn by state 31.
	/// </summary>
	private BadResolution badResolution;

	public void Awake()
	{
		instance = this;

		// Creates the camera fade overlay that the later CameraFadeFrom and CameraFadeTo calls
		// animate.
		iTween.CameraFadeAdd();
	}

	public void Start()
	{
		int currentLevel = GameStatus.instance.currentLevel;
		Game.instance.exiting = false;

		menuLevel = Application.levelCount - 1;

        // A current level of 0 is loaded as level 1; any other value is loaded unchanged.
        LevelLoader.instance.LoadLevel(currentLevel == 0 ? 1 : currentLevel);
		
		// Real time is unaffected by Time.timeScale, so the two-second startup wait still runs if
		// time is scaled.
		startTime = Time.realtimeSinceStartup;

		state = 0;

		optionsBackState = 1;
		optionsEnterDuration = 1;

		levelsBackState = 1;
		levelsEnterDuration = 1;

		// Fades in from half opacity over one second while state 0 waits.
		Hashtable args = new Hashtable();
		args.Add("time", 1.0f);
		args.Add("amount", 0.5f);

		iTween.CameraFadeFrom(args);

		Screen.showCursor = true;

		if (Mouse.instance)
			Mouse.instance.SetHideCursorOnInactivity(false);

		// Widths below 1024 pixels switch to state 31. Update only leaves state 0, so the notice
		// stays until Escape quits.
		if (Screen.width < 1024)
		{
			state = 31;
			badResolution = ScriptableObject.CreateInstance(typeof(BadResolution)) as BadResolution;
		}
	}

	public void Update()
	{
		// exit init state

		if (state == 0)
		{
            // Example: if the last session entered the second levels page, PlayerPrefs holds 21,
            // and that page reopens two seconds after Start.
            float time = Time.realtimeSinceStartup - startTime;

            if (time >= 2)
                state = PlayerPrefs.GetInt(MENU_STATE_KEY, 1);
		}

		escapeKeyPressed = Input.GetKeyUp(KeyCode.Escape);
	}

	public void OnGUI()
	{
		// A lower depth draws on top of OnGUI calls that use a higher depth.
		GUI.depth = -100;

		MenuOption option = null;
		MenuOption2 option2 = null;

		switch (state)
		{
		// bad resolution
		case 31:

				badResolution.Draw();

				break;

		// main

		case 1:

				// Runs for a single OnGUI call, then hands over to wait state 2.
				mainMenu.gameObject.SetActive(true);

				mainMenu.Enter();

				SaveState(state);

				state = 2;

				// set enter duration to default
				optionsEnterDuration = 1;
				levelsEnterDuration = 1;

				break;

		case 2:

				mainMenu.Draw();
				
				if (mainMenu.Done())
					state = 3;

				break;

		case 3: 

				mainMenu.Draw();

				option = mainMenu.GetSelectedOption();

				// With no selection the key is null and matches no case, so the menu keeps drawing
				// in state 3.
				switch (option ? option.GetId() : null)
				{
				case "MAIN_PLAY":

						mainMenu.Exit();

						// Every main-menu choice that leaves goes through exit state 4, which
						// waits for the exit animation before jumping to nextState.
						state = 4;
						nextState = 17;
						
						break;
						
				case "MAIN_OPTIONS":

						mainMenu.Exit();

						state = 4;
						nextState = 5;

						break;
						
				case "MAIN_SCORES":
						
						break;
						
				case "MAIN_ABOUT":
						
						mainMenu.Exit();
						
                        state = 4;
                        nextState = 13;

						break;

				case "MAIN_EXIT":

						mainMenu.Exit();

						Game.instance.exiting = true;

						// The timer starts at selection, so state 30's one-second wait includes
						// the main menu's exit animation.
						startTime = Time.realtimeSinceStartup;

						iTween.CameraFadeTo(1.0f, 1);
						state = 4;
						nextState = 30;

						break;
				}

				break;
    
		case 4: 

				mainMenu.Draw();
			
				// Deactivates the main menu only after its exit animation has finished.
				if (mainMenu.Done())
				{
					mainMenu.gameObject.SetActive(false);
					state = nextState;
				}

				break;
            
		// Quit state, reached from MAIN_EXIT or Escape: it hides the cursor and calls Game.Exit
		// once at least one second has passed since startTime.
		case 30: 

                if (Mouse.instance)
                    Mouse.instance.SetHideCursorOnInactivity(false);

                Screen.showCursor = false;

                float time = Time.realtimeSinceStartup - startTime;

                if (time >= 1)
                {
                    mainMenu.gameObject.SetActive(false);
                    Game.instance.Exit();
                }

				break;

		// options

		case 5:

				// Icon indexes mirror the stored preferences: option 0 is music and option 1 is
				// fx. Option 2, sensitivity, is set only when the menu has more than two options.
				optionsMenu.gameObject.SetActive(true);

				// update options with saved preferences

				option = optionsMenu.GetOptions()[0] as MenuOption;
				option.SetCurrentIconIndex(Preferences.instance.music);

				option = optionsMenu.GetOptions()[1] as MenuOption;
				option.SetCurrentIconIndex(Preferences.instance.fx);

				if (optionsMenu.GetOptions().length > 2)
				{
					option = optionsMenu.GetOptions()[2] as MenuOption;
					option.SetCurrentIconIndex(Preferences.instance.sensitivity);
				}

				// Duration from the field; case 1 resets it to 1.
				optionsMenu.SetEnterDuration(optionsEnterDuration);

				optionsMenu.Enter();

				// if not paused, remember state

				if (!Game.instance.paused)
					SaveState(state);

				state = 6;

				break;

		case 6: 

				optionsMenu.Draw();
			
				if (optionsMenu.Done())
					state = 7;

				break;

		// Exit state for options, written before case 7; case order in the switch has no effect.
		case 8: 

				optionsMenu.Draw();
			
				if (optionsMenu.Done())
				{
					optionsMenu.gameObject.SetActive(false);
					state = optionsBackState;
				}

				break;

		case 7:

                optionsMenu.Draw();

				option = optionsMenu.GetSelectedOption();

                // Each setting change is saved at once and applied to the audio controllers, so
                // BACK has nothing left to commit.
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
						
						FXController.ConfigureAll();

                        break;

                case "BACK":

                        // BACK goes through exit state 8, which returns to optionsBackState.
                        optionsMenu.Exit();

						state = 8;

                        break;
                };

				break;

		// about

		case 13:

                aboutMenu.gameObject.SetActive(true);

				aboutMenu.Enter();

				// Dims the camera to 0.4 while about is open; case 16 fades back to 0 on leaving.
				Hashtable args = new Hashtable();
				args.Add("time", 1.0f);
				args.Add("amount", 0.4f);
				
				iTween.CameraFadeTo(args);

				if (!Game.instance.paused)
					SaveState(state);

                state = 14;

				break;

        case 14: 

				aboutMenu.Draw();

				if (aboutMenu.Done())
					state = 15;

				break;

        // Unlike the other exit states, this one returns straight to main menu entry 1 instead of
        // reading nextState.
        case 16: 

				aboutMenu.Draw();
			
				if (aboutMenu.Done())
				{
					aboutMenu.gameObject.SetActive(false);

					Hashtable args2 = new Hashtable();
					args2.Add("time", 1.0f);
					args2.Add("amount", 0);
					
					iTween.CameraFadeTo(args2);

					state = 1;
				}

				break;

        case 15:

				aboutMenu.Draw();

				option = aboutMenu.GetSelectedOption();

                switch (option ? option.GetId() : null)
                {
                case "BACK":

                        aboutMenu.Exit();

						state = 16;

                        break;
                };
                
				break;

		// levels 1

		case 17:
			
				levelsMenu1.gameObject.SetActive(true);

				// update enter duration, might get set, expecially the case when selecting PLAY from main menu

				levelsMenu1.SetEnterDuration(levelsEnterDuration);

				levelsMenu1.Enter();

				if (!Game.instance.paused)
					SaveState(state);

				state = 18;

				break;
		
        case 18: 
			
				levelsMenu1.Draw();
			
				if (levelsMenu1.Done())
					state = 19;

				break;

        case 19:

				levelsMenu1.Draw();

				option = levelsMenu1.GetSelectedOption();

                switch (option ? option.GetId() : null)
                {
				case "BACK": 

                        levelsMenu1.Exit();

						state = 20;
						// BACK on the first levels page returns to levelsBackState, which Start
						// sets to main menu entry 1.
						nextState = levelsBackState;

						break;

				case "NEXT": 

                        levelsMenu1.Exit();

						state = 20;
						nextState = 21;

						break;

				case null:

						// do nothing
						
						break;

				// Any other id is treated as a level button: the option is cast to MenuOption2 to
				// read its level.
				default:
					
						option2 = option as MenuOption2;

						Game.instance.LoadLevel(option2.level);

                        levelsMenu1.Exit();

						state = 20;
						nextState = 29;

						// Fades to black over one second while the page exits; the page then ends
						// in state 29.
						iTween.CameraFadeTo(1.0f, 1);

						break;
                };

				break;

        case 20: 

				levelsMenu1.Draw();
			
				if (levelsMenu1.Done())
				{
					levelsMenu1.gameObject.SetActive(false);
					state = nextState;
				}

				break;

		// levels 2

		case 21:

				levelsMenu2.gameObject.SetActive(true);

				// update enter duration, might get set, expecially the case when selecting PLAY from main menu

				levelsMenu2.SetEnterDuration(levelsEnterDuration);
				
				levelsMenu2.Enter();
				
				if (!Game.instance.paused)
					SaveState(state);
				
				state = 22;
				
				break;

        case 22: 
				
				levelsMenu2.Draw();
				
				if (levelsMenu2.Done())
					state = 23;
				
				break;
				
        case 23:
				
				levelsMenu2.Draw();
				
				option = levelsMenu2.GetSelectedOption();
				
                switch (option ? option.GetId() : null)
                {
				case "BACK": 
					
						levelsMenu2.Exit();
						
						state = 24;
						// Page 2 links back to page 1 entry 17 and forward to page 3 entry 21's
						// successor, 25.
						nextState = 17;
						
						break;
						
				case "NEXT": 
					
						levelsMenu2.Exit();
						
						state = 24;
						nextState = 25;
						
						break;
					
				case null:
					
						// do nothing
						
						break;
					
				default:

						option2 = option as MenuOption2;
						
						Game.instance.LoadLevel(option2.level);
						
						levelsMenu2.Exit();
						
						state = 24;
						nextState = 29;
						
						iTween.CameraFadeTo(1.0f, 1);

						break;
                };
				
				break;
				
        case 24: 
				
				levelsMenu2.Draw();
				
				if (levelsMenu2.Done())
				{
					levelsMenu2.gameObject.SetActive(false);
					state = nextState;
				}
				
				break;

		// levels 3

		case 25:

				levelsMenu3.gameObject.SetActive(true);

				// update enter duration, might get set, expecially the case when selecting PLAY from main menu

				levelsMenu3.SetEnterDuration(levelsEnterDuration);
				
				levelsMenu3.Enter();
				
				if (!Game.instance.paused)
					SaveState(state);
				
				state = 26;
				
				break;
				
        case 26: 
				
				levelsMenu3.Draw();
				
				if (levelsMenu3.Done())
					state = 27;
				
				break;
				
        case 27:
				
				levelsMenu3.Draw();
				
				option = levelsMenu3.GetSelectedOption();
				
                switch (option ? option.GetId() : null)
                {
				case "BACK": 
					
						levelsMenu3.Exit();
						
						state = 28;
						// Page 3 has no NEXT case, so only BACK, no selection and level buttons
						// are handled.
						nextState = 21;
						
						break;

				case null:
					
						// do nothing
						
						break;
					
				default:

						option2 = option as MenuOption2;

						Game.instance.LoadLevel(option2.level);
                        
						levelsMenu3.Exit();
                        
						state = 28;
						nextState = 29;

						iTween.CameraFadeTo(1.0f, 1);

						break;
                };
				
				break;
				
        case 28:
				
				levelsMenu3.Draw();
				
				if (levelsMenu3.Done())
				{
					levelsMenu3.gameObject.SetActive(false);
					state = nextState;
				}
				
				break;

		// State reached after a level is picked: it hides the cursor. Within this class only
		// Escape leaves it.
		case 29: 

				Screen.showCursor = false;

                if (Mouse.instance)
                    Mouse.instance.SetHideCursorOnInactivity(false);

                if (LevelLoader.instance.IsLevelLoaded())
				{
				}

				break;
		}

		// escape -> exit with fade

		if (escapeKeyPressed)
		{
			// Escape is checked after the switch, so it overrides whatever state the switch just
			// set, even mid-animation.
			Game.instance.exiting = true;
			
			startTime = Time.realtimeSinceStartup;
			
			iTween.CameraFadeTo(1.0f, 1);
			state = 30;
		}
		
		// mark escape pressed as handled
		
		escapeKeyPressed = false;
    }

    /// <summary>
    /// Called from entry states with the new state number.
    /// </summary>
    public void SaveState(int state)
    {
        // Skips the PlayerPrefs write when the value is unchanged, since entry states can be
        // re-entered many times.
        if (state != savedState)
        {
            PlayerPrefs.SetInt(MENU_STATE_KEY, state);
            savedState = state;
        }
    }
}
