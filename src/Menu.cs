/*
 * Lays out the MenuOption children in a vertically centred column and runs their enter and exit
 * animations. Awake collects active children, sorts them by index and positions them. State 0 is
 * idle, 1 entering, 2 exiting and 3 settled. Update moves every option while entering or exiting
 * and settles once all report Done. Draw shows only glow and base while animating, and text, hover
 * and icon once settled.
 */
using UnityEngine;
using UnityScript.Lang;

public class Menu : MonoBehaviour
{
	public AudioClip selectAudio;
	private Array options;
	private GUIStyle style;
	private int state;
	private int sw;
	private int sh;
	private float dx;
	private float sx;
	private int optionsCount;
	private float th;
	public Menu()
	{}

	public virtual int CompareOptions(MenuOption a, MenuOption b)
	{
		return a.index.CompareTo(b.index);
	}

	public virtual void Awake()
	{
		this.options = new Array();
		foreach (Transform child in this.transform)
		{
			if (child.gameObject.activeInHierarchy)
			{
				var option = (child.GetComponent(typeof(MenuOption)) as MenuOption);
				this.options.push(option);
				option.Init();
			}
		}
		// Sorting by MenuOption.index makes display order independent of hierarchy order.
		this.options.Sort(delegate (object a, object b) { 
			return this.CompareOptions(a as MenuOption, b as MenuOption);
		});
		optionsCount = options.length;
		state = 0;
		th = 0;
		for (var i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			// th is the column's total height and is used to centre it. Each step counts double on
			// retina.
			th += option.vSpace * (!VDisplay.retina ? 1 : 2);
		}
		sh = (int) VDisplay.height;
		LayoutOptions();
	}

	public virtual void LayoutOptions()
	{
		var half = sh / 2f;
		var tHalf = th / 2f;
		// Top of the column, e.g. screen height 768 and th 300 give y 234.
		var y = half - tHalf;
		for (int i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			option.SetIndex(i);
			option.SetY(y);
			y += option.vSpace * VDisplay.ppu;
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.state == 1 || this.state == 2)
		{
			bool done = true;
			for (int i = 0; i < optionsCount; i++)
			{
				var option = options[i] as MenuOption;
				option.UpdateX();
				// Every option keeps moving, but Done is asked only until one option reports
				// false.
				if (done)
				{
					done = option.Done();
				}
			}
			// State 3 is reached after both entering and exiting, and Done() reports it.
			if (done)
				this.state = 3;
		}
	}

	public virtual void Draw()
	{
		GUI.depth = 10;
		var i = 0;
		MenuOption option = null;
		for (i = 0; i < optionsCount; i++)
		{
			option = options[i] as MenuOption;
			if (option.gameObject.activeInHierarchy)
				option.DrawGlow();
		}
		if (this.state == 1 || this.state == 2)
		{
			for (i = 0; i < optionsCount; i++)
			{
				option = options[i] as MenuOption;
				if (option.gameObject.activeInHierarchy)
					option.DrawBase();
			}
		}
		else if (this.state == 3)
		{
			for (i = 0; i < optionsCount; i++)
			{
				option = options[i] as MenuOption;
				if (option.gameObject.activeInHierarchy)
				{
					option.DrawBase();
					option.DrawHover();
					option.DrawText();
					option.DrawIcon();
				}
			}
		}
	}

	public virtual MenuOption GetSelectedOption()
	{
		for (int i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			if (option.IsSelected())
			{
				if (Platform.computer)
					Mouse.Reset();
				else
				 	VDisplay.Reset();
				FXController.PlayFX(this.selectAudio);
				// Options with icons switch to their next icon each time they are selected.
				if (option.GetIcons().length > 0)
					option.NextIcon();
				return option;
			}
		}
		return null;
	}

	public virtual void Enter()
	{
		for (int i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			option.Enter();
		}
		this.state = 1;
	}

	public virtual void SetEnterDuration(float enterDuration)
	{
		for (int i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			option.SetEnterDuration(enterDuration);
		}
	}

	public virtual void Exit()
	{
		for (int i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			option.Exit();
		}
		this.state = 2;
	}

	public virtual void SetExitDuration(float exitDuration)
	{
		for (int i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			option.SetExitDuration(exitDuration);
		}
	}
	
	public virtual bool Done()
	{
		return this.state == 3;
	}

	public virtual void EnableAll()
	{
		for (int i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			option.gameObject.SetActive(true);
		}
	}

	public virtual void DisableNoSticky()
	{
		for (int i = 0; i < optionsCount; i++)
		{
			var option = options[i] as MenuOption;
			// Sticky options stay active.
			if (!option.sticky)
				option.gameObject.SetActive(false);
		}
	}

	public virtual Array GetOptions()
	{
		return this.options;
	}

	public virtual MenuOption GetOptionWithId(string id)
	{
		MenuOption option = null;
		// Returns the first option whose id matches, or null if none does.
		foreach (MenuOption iter in this.options)
		{
			option = iter;
			if (option.id == id)
				return option;    	
		}
		return null;
	}
}
