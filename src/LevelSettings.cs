/*
 * Holds per-level time limits, checkpoint count and title. New sets title from Strings only for a
 * non-empty key.
 */
using UnityEngine;

public class LevelSettings : ScriptableObject
{
	public float maxTime;
	public float dangerTime;
	public float bestTime;
	public int checkpoints;
	public string title;

	public LevelSettings()
	{
		// dangerTime defaults to 10 unless set elsewhere.
		this.dangerTime = 10f;
	}

	public static LevelSettings New(string title)
	{
		LevelSettings settings = ScriptableObject.CreateInstance("LevelSettings") as LevelSettings;
		
		if (!string.IsNullOrEmpty(title))
		{
			settings.title = Strings.instance.Get(title);
		}
		return settings;
	}
}
