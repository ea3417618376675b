/*
 * Single ScriptableObject that loads a level by build index in two steps. LoadLevel records the
 * request. The next IsLevelLoaded call loads it and returns true, and later calls return true only
 * once a second of game time has passed.
 */
using UnityEngine;

public class LevelLoader : ScriptableObject
{
	private int levelToLoad;
	private float fadeTime;
	private bool levelLoaded;
	private int lastLoadedLevel;
	public LevelLoader()
	{
	}
	[System.NonSerialized]
	public static LevelLoader instance = ScriptableObject.CreateInstance("LevelLoader") as LevelLoader;

	public virtual void Awake()
	{
		Object.DontDestroyOnLoad(this);
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void LoadLevel(int level)
	{
		this.levelToLoad = level;
		this.levelLoaded = false;
	}

	public virtual bool IsLevelLoaded()
	{
		bool result;
		// levelToLoad 0 means nothing is pending, so index 0 can never be requested this way.
		if (this.levelToLoad != 0 && !this.levelLoaded)
		{
			this.fadeTime = Time.time + 1f;
			Application.LoadLevel(this.levelToLoad);
			this.OnLevelWasLoaded(this.levelToLoad);
			result = true;
		}
		else
		{
			result = Time.time > this.fadeTime && this.levelLoaded;
		}
		return result;
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		this.levelLoaded = true;
		this.levelToLoad = 0;
		this.lastLoadedLevel = level;
	}

	public virtual int LastLoadedLevel()
	{
		return this.lastLoadedLevel;
	}
}
