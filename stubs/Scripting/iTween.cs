// Stand-in for the tween library (iTween): a small working replacement written from the game's
// calls. Each tween runs on the frame loop over its time (on real time with "ignoretimescale"),
// as a component on the object it moves; a new tween of the same kind replaces the old one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static GameObject cameraFade;
	static float fadeAmount;

	/// <summary>The camera fade's current amount, 0 clear to 1 black (host side).</summary>
	public static float cameraFadeAmount { get { return cameraFade ? fadeAmount : 0; } }

	string kind;
	Action<float> apply;
	float start, duration;
	bool realTime;

	public static GameObject CameraFadeAdd()
	{
		if (!cameraFade)
		{
			cameraFade = new GameObject("iTween Camera Fade");
			fadeAmount = 0;
		}
		return cameraFade;
	}

	public static void CameraFadeTo(Hashtable args)
	{
		if (!cameraFade) return;
		float from = fadeAmount, to = Get(args, "amount", 0f);
		Run(cameraFade, "fade", Get(args, "time", 1f), Get(args, "ignoretimescale", false), t => fadeAmount = Mathf.Lerp(from, to, t));
	}

	public static void CameraFadeTo(float amount, float time)
	{
		var args = new Hashtable();
		args.Add("amount", amount);
		args.Add("time", time);
		CameraFadeTo(args);
	}

	public static void CameraFadeFrom(Hashtable args)
	{
		if (!cameraFade) return;
		float from = Get(args, "amount", 0f);
		fadeAmount = from;
		Run(cameraFade, "fade", Get(args, "time", 1f), Get(args, "ignoretimescale", false), t => fadeAmount = Mathf.Lerp(from, 0, t));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		var from = target.transform.eulerAngles;
		var to = (Vector3)args["rotation"];
		Run(target, "rotate", Get(args, "time", 1f), Get(args, "ignoretimescale", false), t => target.transform.eulerAngles = Vector3.Lerp(from, to, t));
	}

	/// <summary>Fades the alpha of the object's and its children's materials.</summary>
	public static void FadeTo(GameObject target, float alpha, float time)
	{
		var renderers = new ArrayList();
		foreach (var r in target.GetComponentsInChildren<Renderer>()) renderers.Add(r);
		var from = new float[renderers.Count];
		for (int i = 0; i < from.Length; i++) from[i] = ((Renderer)renderers[i]).material.color.a;
		Run(target, "fade", time, false, t =>
		{
			for (int i = 0; i < from.Length; i++)
			{
				var m = ((Renderer)renderers[i]).material;
				var c = m.color;
				c.a = Mathf.Lerp(from[i], alpha, t);
				m.color = c;
			}
		});
	}

	static T Get<T>(Hashtable args, string key, T fallback)
	{
		return args.ContainsKey(key) ? (T)Convert.ChangeType(args[key], typeof(T)) : fallback;
	}

	static void Run(GameObject target, string kind, float time, bool realTime, Action<float> apply)
	{
		foreach (var old in target.GetComponents<iTween>()) if (old.kind == kind) Destroy(old);
		if (time <= 0) { apply(1); return; }
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.apply = apply;
		tween.duration = time;
		tween.realTime = realTime;
		tween.start = tween.Now();
	}

	float Now() { return realTime ? Time.realtimeSinceStartup : Time.time; }

	public void Update()
	{
		float t = Mathf.Clamp01((Now() - start) / duration);
		apply(t);
		if (t >= 1) Destroy(this);
	}
}
