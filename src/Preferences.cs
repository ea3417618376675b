/*
 * Keeps the settings in a ScriptableObject singleton that loads them from PlayerPrefs in Awake and
 * writes them back in Save. For music and fx, 0 means enabled and 1 means muted, as the Enabled
 * methods show. Sensitivity defaults to 1.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class Preferences : ScriptableObject
{
	public int music;

	public int fx;

	public int sensitivity;

	[NonSerialized]
	public static Preferences instance = ScriptableObject.CreateInstance("Preferences") as Preferences;

	public Preferences()
	{
	}

	public virtual void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		music = PlayerPrefs.GetInt("music", 0);
		fx = PlayerPrefs.GetInt("fx", 0);
		sensitivity = PlayerPrefs.GetInt("sensitivity", 1);
	}

	public virtual void Save()
	{
		PlayerPrefs.SetInt("music", music);
		PlayerPrefs.SetInt("fx", fx);
		PlayerPrefs.SetInt("sensitivity", sensitivity);
		PlayerPrefs.Save();
	}

	public virtual bool MusicEnabled()
	{
		return music == 0;
	}

	public virtual bool FxEnabled()
	{
		return fx == 0;
	}
}
