/*
 * Runs the console, frame-rate and message/screenshot overlays in a fresh game and checks them
 * through the strings GUI records as drawn, simulated clicks and keys, and private fields read by
 * reflection. Each test begins with World.Start, which resets whatever an earlier test left
 * behind.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OverlayTests
{
	static UnityScript.Lang.Array Field(string name)
	{
		// Reads a private instance field of the live Console by name and casts it to a UnityScript
		// Array; if no field has that name, GetField returns null and this line throws.
		return (UnityScript.Lang.Array)typeof(global::Console).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(global::Console.instance);
	}

	[Fact]
	public void Console_lists_log_lines_by_kind_and_its_button_toggles_it()
	{
		World.Start();
		Debug.LogError("broken");
		Debug.LogWarning("careful");
		Host.Frame();
		// The console starts hidden, so a logged error is not drawn yet.
		Assert.DoesNotContain("broken", GUI.drawn);
		// World.Start sets a 1280×800 screen, so this clicks 25 pixels in from the bottom-right
		// corner, where the console button is expected.
		Host.Click(1280 - 25, 800 - 25);
		GUI.drawn.Clear();
		Host.Frame();
		Assert.Contains("broken", GUI.drawn);
		Assert.Contains("careful", GUI.drawn);
		var lines = Field("lines");
		var colors = Field("colors");
		// lines and colors run in parallel: the kind of each entry sits at the same index as its
		// text.
		Assert.Equal("error", colors[lines.IndexOf("broken")]);
		Assert.Equal("warning", colors[lines.IndexOf("careful")]);
		Assert.Equal("log", colors[lines.IndexOf("Base ready.")]);
		for (int i = 0; i < 25; i++) Debug.Log("line " + i);
		// After 25 more entries only 20 kinds remain, so the console is expected to keep at most
		// 20 entries.
		Assert.Equal(20, colors.length);
		// A second click on the same spot hides the console again.
		Host.Click(1280 - 25, 800 - 25);
		GUI.drawn.Clear();
		Host.Frame();
		Assert.DoesNotContain("line 24", GUI.drawn);
	}

	[Fact]
	public void Stats_count_frames_per_second()
	{
		World.Start();
		Stats stats = null;
		Host.Build(() => stats = new GameObject("Stats").AddComponent<Stats>());
		Host.Frame(100);
		GUI.drawn.Clear();
		Host.Frame();
		Assert.Contains("60.00", GUI.drawn);
		Assert.Contains("0", GUI.drawn);
	}

	[Fact]
	public void BetaKit_keys_type_a_message_that_stops_time_and_save_a_screenshot()
	{
		World.Start();
		var folder = Path.Combine(Path.GetTempPath(), "betakit", "a", "b");
		Directory.CreateDirectory(folder);
		string back = Directory.GetCurrentDirectory();
		// The working directory is moved two levels down so the test can check where the
		// screenshot lands relative to it.
		Directory.SetCurrentDirectory(folder);
		try
		{
			Host.Build(() => new GameObject("BetaKit").AddComponent<BetaKit>());
			Host.Frame();
			Host.Key(KeyCode.M, control: true);
			Assert.Equal(0, Time.timeScale);
			Host.KeyDown(KeyCode.H, character: 'h');
			Host.KeyDown(KeyCode.I, character: 'i');
			Host.Frame();
			Assert.Equal("hi", typeof(BetaKit).GetField("message", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Object.FindObjectsOfType(typeof(BetaKit))[0]));
			Host.Key(KeyCode.Backspace, control: true);
			Assert.Equal("", typeof(BetaKit).GetField("message", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Object.FindObjectsOfType(typeof(BetaKit))[0]));
			Host.Key(KeyCode.M, control: true);
			Assert.Equal(1, Time.timeScale);
			Host.Key(KeyCode.S, control: true);
			// No frame runs between Ctrl+S and this line, so the time read here is expected to
			// match the one in the file's name.
			string name = Time.realtimeSinceStartup.ToString("f2") + ".png";
			// The screenshot is expected two directories above the working directory.
			Assert.True(File.Exists(Path.Combine(folder, "..", "..", name)));
			Host.Frame(60);
			Assert.Contains("SCREENSHOT SAVED", GUI.drawn);
		}
		finally { Directory.SetCurrentDirectory(back); }
	}
}
