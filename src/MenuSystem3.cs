/*
 * Shows the end menu: state 0 enters it, state 1 waits until it is done animating in, state 2
 * waits for EXIT, and state 3 waits for the exit animation before hiding the menu. EXIT passes
 * control to TheEnd by setting its escapeKeyPressed flag and disables LeapMouse.
 */
using UnityEngine;

[System.Serializable]
public class MenuSystem3 : MonoBehaviour
{
	static public MenuSystem3 instance;

    public Menu endMenu;

    public TheEnd theEnd;

	private int state;
	private int nextState;

    public void Awake()
	{
		instance = this;

		Screen.showCursor = false;
	}

    public void Start()
	{
		state = 0;
	}

    public void OnGUI()
	{
		GUI.depth = 10;

		MenuOption option = null;
		
		switch (state)
		{
		
		case 0:
				
                endMenu.Enter();

				state = 1;

				break;

		case 1: 

                endMenu.Draw();

                if (endMenu.Done())
					state = 2;

				break;

		case 2:

                endMenu.Draw();

                option = endMenu.GetSelectedOption();

                switch (option ? option.GetId() : null)
                {
                case "EXIT":

                        endMenu.Exit();

                        theEnd.escapeKeyPressed = true;

                        LeapMouse.instance.enabled = false;

						state = 3;
						// State 4 has no case, so after the menu hides, OnGUI only sets the GUI
						// depth.
						nextState = 4;

                        break;
                };
                
				break;

		case 3: 
			
                endMenu.Draw();

                if (endMenu.Done())
				{
                    endMenu.gameObject.SetActive(false);

					state = nextState;
				}

				break;
		}
		
		// Restores the default depth after drawing at depth 10.
		GUI.depth = 0;
    }
}
