/*
 * Drives the ball scene with fake sensor frames, trigger messages and Host steps, then checks the
 * ball's rigidbody, position and on-screen state. HandAt is the shared input path: it builds one
 * or more hands at a given x and z, feeds them to Device as one Frame, then steps Host once, so
 * each call is one input frame. Each test starts a scene first, with Scenes.Play or World.Start,
 * and sets Device.connected before feeding hands. The last block of the first test shows that with
 * Device.connected false, hands leave the ball alone.
 */
using Leap;
using UnityEngine;
using Xunit;

public class BallTests
{
	/// <summary>
	/// Reads through Scenes.ball on every access, so it follows whichever ball the current scene
	/// set up.
	/// </summary>
	static Rigidbody Body { get { return Scenes.ball.rigidbody; } }

	static void HandAt(float x, float z, int hands = 1)
	{
		var list = new Hand[hands];
		// Hands get ids from 1 up and sit 100 apart on x at height 200. With hands = 2 and x = 0
		// they are at x 0 and x 100.
		for (int i = 0; i < hands; i++) list[i] = new Hand(i + 1, new Vector(x + i * 100, 200, z));
		// Device gets the frame before Host.Frame runs, so the assertions after each call see the
		// result of that step.
		Device.Feed(new Frame(list));
		Host.Frame();
	}

	[Fact]
	public void One_hand_near_the_sensor_steers_the_ball_sideways_and_others_disengage()
	{
		Scenes.Play();
		Device.connected = true;
		// Two frames at z 24.9 with a tiny x offset. The second must show the steering outline and
		// push x velocity to between 0.3 and 0.5.
		HandAt(0, 24.9f);
		HandAt(0.1f, 24.9f);
		Assert.True(Scenes.steering.outline.activeInHierarchy);
		Assert.InRange(Body.velocity.x, 0.3f, 0.5f);
		Body.velocity = Vector3.zero;
		// With sensitivity 0, the same small offset gives about half the sideways speed: 0.15 to
		// 0.25 instead of 0.3 to 0.5.
		Preferences.instance.sensitivity = 0;
		HandAt(0.2f, 24.9f);
		Assert.InRange(Body.velocity.x, 0.15f, 0.25f);
		// Five frames at x 0, -20, -40, -60 and -80 with z 0 push the ball left. Its speed must
		// end between 4.9 and 5.01, so it stays near 5.
		for (int i = 0; i < 5; i++) HandAt(-20 * i, 0);
		Assert.True(Body.velocity.x < 0);
		Assert.InRange(Body.velocity.magnitude, 4.9f, 5.01f);

		// A second hand drops steering even at the z that engaged it before. One hand at z 40 does
		// the same.
		HandAt(0, 24.9f, hands: 2);
		Assert.False(Scenes.steering.outline.activeInHierarchy);
		Body.velocity = new Vector3(1, 0, 0);
		HandAt(0, 40);
		Assert.False(Scenes.steering.outline.activeInHierarchy);
		// With the hand at z 40, an x velocity of 1 reads 0.7 after one frame, to three decimals.
		Assert.Equal(0.7f, Body.velocity.x, 3);
		Body.velocity = Vector3.zero;
		// Two centred frames at z 0 must push the ball forward, to a z velocity above 1.
		HandAt(0, 0);
		HandAt(0, 0);
		Assert.True(Body.velocity.z > 1);
		HandAt(0, 0);
		// While paused, a hand frame must not show the outline. The second toggle unpauses for the
		// next block.
		Game.instance.TogglePause();
		HandAt(10, 0);
		Assert.False(Scenes.steering.outline.activeInHierarchy);
		Game.instance.TogglePause();

		Device.connected = false;
		Body.velocity = Vector3.zero;
		// With the sensor off, a hand at x 50 leaves a zero velocity untouched.
		HandAt(50, 0);
		Assert.Equal(Vector3.zero, Body.velocity);
	}

	[Fact]
	public void A_swipe_before_the_start_skips_the_flyby()
	{
		World.Start("Nivel2", Scenes.Level);
		Device.connected = true;
		// Two hand frames 30 apart on x during the level intro, then two more steps, must end the
		// flyby.
		HandAt(0, 0);
		HandAt(30, 0);
		Host.Frame(2);
		Assert.False(Game.instance.flyby);
	}

	/// <summary>
	/// The local is set only when the Host.Build callback runs, and it is returned after that, at
	/// the given z on the z axis.
	/// </summary>
	static CheckPointController Checkpoint(float z)
	{
		CheckPointController checkpoint = null;
		Host.Build(() =>
		{
			checkpoint = new GameObject("CheckPoint").AddComponent<CheckPointController>();
			checkpoint.transform.position = new Vector3(0, 0, z);
		});
		return checkpoint;
	}

	[Fact]
	public void Checkpoints_count_once_a_run_become_the_restart_point_and_a_shortcut_counts_its_own()
	{
		Scenes.Play(3);
		var first = Checkpoint(10);
		var second = Checkpoint(20);
		var third = Checkpoint(30);
		// Three checkpoints are built here. After one of them is reached, the HUD must show 1/3.
		Host.Frame();
		first.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		// The repeated trigger on the same checkpoint must not count twice, so the tally stays at
		// 1.
		first.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Assert.Equal(1, GameStatus.instance.currentStatus.checkpoints);
		// drawn is cleared so that only the GUI text of the next step is checked.
		GUI.drawn.Clear();
		Host.Frame();
		Assert.Contains("1/3", GUI.drawn);
		PlayerController.instance.DestroyPlayer();
		// After death and 70 steps, the ball is back at the reached checkpoint, z 10, not at the
		// origin.
		Host.Frame(70);
		Assert.Equal(new Vector3(0, 0, 10), Scenes.ball.transform.position);

		Shortcut shortcut = null;
		Host.Build(() => shortcut = new GameObject("Shortcut").AddComponent<Shortcut>());
		shortcut.checkpoint1 = first;
		shortcut.checkpoint2 = second;
		shortcut.checkpoint3 = third;
		// The shortcut raises the count from 1 to 3, matching the three checkpoints it is given.
		shortcut.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Assert.Equal(3, GameStatus.instance.currentStatus.checkpoints);

		Host.Frame(60);
		// Backspace restarts the run. Once starting, the count is 0 and the ball is at the origin.
		// The second checkpoint then counts as the first of the new run.
		Host.Key(KeyCode.Backspace);
		Assert.True(Host.FrameUntil(() => Game.instance.starting, 60));
		Assert.Equal(0, GameStatus.instance.currentStatus.checkpoints);
		Assert.Equal(Vector3.zero, Scenes.ball.transform.position);
		second.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Assert.Equal(1, GameStatus.instance.currentStatus.checkpoints);
	}

	[Fact]
	public void Death_hides_and_explodes_the_ball_which_comes_back_after_a_second_or_on_a_click()
	{
		Scenes.Play();
		// The third AudioSource on the ball is the one checked as playing after death.
		var explode = Scenes.ball.GetComponents<AudioSource>()[2];
		Scenes.ball.transform.position = new Vector3(5, 0, 5);
		// The pivot is turned to 90 degrees so that the later check can see it swing back to 0
		// within 250 steps.
		Scenes.pivot.transform.eulerAngles = new Vector3(0, 90, 0);
		PlayerController.instance.DestroyPlayer();
		Assert.False(Scenes.ball.renderer.enabled);
		Assert.True(Scenes.death.activeInHierarchy);
		Assert.Equal(new Vector3(5, 0, 5), Scenes.death.transform.position);
		Assert.True(Scenes.death.GetComponent<BolondroDeath>().explosion.particleEmitter.emit);
		Assert.True(explode.isPlaying);
		// The ball is still dying after 55 steps and back after 65, so its return falls between
		// them.
		Host.Frame(55);
		Assert.True(PlayerController.instance.Dying());
		Host.Frame(10);
		Assert.False(PlayerController.instance.Dying());
		Assert.True(Scenes.ball.renderer.enabled && Scenes.trail.activeInHierarchy);
		Assert.Equal(Vector3.zero, Scenes.ball.transform.position);
		Host.Frame(250);
		Assert.Equal(0, Scenes.pivot.transform.eulerAngles.y, 2);

		// A second death is cut short: a click after 31 steps brings the ball back on the next
		// step, well before 55.
		PlayerController.instance.DestroyPlayer();
		Host.Frame(31);
		Host.MouseButton(true);
		Host.Frame();
		Assert.False(PlayerController.instance.Dying());
	}
}
