/*
 * Frame-rate overlay. Update counts frames and, every updateInterval real seconds, turns the count
 * into a rate. That rate feeds the current, best, average and lag figures, which OnGUI draws in a
 * row along the bottom in unscaled pixels.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Stats : MonoBehaviour
{
	public float updateInterval;
	public float dangerfps;

	private double lastInterval;
	private int frames;
	private float fps;
	private Rect rect;
	private Rect avgrect;
	private Rect maxrect;
	private Rect lagsrect;
	private Font font;
	private float maxfps;
	private float avgsum;
	private float avgfps;
	private int samples;
	private int lags;

	public Stats()
	{
		updateInterval = 0.5f;
		dangerfps = 50;
	}

	public virtual void Awake()
	{
		string fontName = "Fonts/Arial24";
		font = Resources.Load(fontName) as Font;
		if (!font) Debug.Log("Warning: " + fontName + " not found in Assets/Resources/");
	}

	public virtual void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		float h = VDisplay.height;
		var top = h - 35;
		rect = new Rect(10, top, 50, 35);
		avgrect = new Rect(70, top, rect.width, rect.height);
		maxrect = new Rect(130, top, rect.width, rect.height);
		lagsrect = new Rect(190, top, rect.width, rect.height);
	}

	public virtual void OnGUI()
	{
		GUI.skin.font = font;

		// show fps
		GUI.contentColor = fps > dangerfps ? Color.white : Color.red;
		GUI.Label(rect, fps.ToString("f2"));

		// show average fps
		GUI.contentColor = Color.yellow;
		GUI.Label(avgrect, avgfps.ToString("f2"));

		// show max fps
		GUI.contentColor = Color.green;
		GUI.Label(maxrect, maxfps.ToString("f2"));

		// show lags
		GUI.contentColor = Color.red;
		GUI.Label(lagsrect, "" + lags);
	}

	public virtual void Update()
	{
		frames++;
		float time = Time.realtimeSinceStartup;
		// Waits until more than updateInterval seconds have passed since the last sample.
		if (time <= lastInterval + updateInterval) return;
		// For example, 31 frames over 0.52 s gives about 59.6 fps.
		fps = (float) (frames / (time - lastInterval));
		frames = 0;
		lastInterval = time;

		// maximum fps
		if (fps > maxfps) maxfps = fps;

		// lags
		if (fps <= dangerfps) lags++;

		// average fps
		avgsum += fps;
		// Mean of all interval rates so far, not weighted by interval length.
		avgfps = avgsum / (samples += 1);
	}
}
