/*
 * Checks sound behaviour in and out of a level: effect sources following the options, pause and
 * timeout, the ball's floor sound, a play queue and trigger-driven sources. Source adds an
 * AudioSource with a named clip to an object. The tests then drive components with SendMessage,
 * key presses and frames and read isPlaying, mute and volume.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
	static AudioSource Source(GameObject go, string clip)
	{
		// Each call adds another AudioSource, so an object passed twice would hold two.
		var source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = clip };
		return source;
	}

	[Fact]
	public void Sounds_obey_the_options_pause_with_the_game_and_mute_on_timeout()
	{
		FXController trigger = null;
		SyncSound sync = null;
		Preferences.instance.fx = 0;
		// The bell and gears are made inside the level's builder, so they exist in the loaded
		// level scene.
		World.Start("Nivel2", () =>
		{
			Scenes.Level();
			var go = new GameObject("Bell");
			Source(go, "bell");
			trigger = go.AddComponent<FXController>();
			trigger.playOnFirstTrigger = true;
			var gears = new GameObject("Gears");
			Source(gears, "gears");
			sync = gears.AddComponent<SyncSound>();
		});
		Host.Key(KeyCode.Space);
		Host.Frame();
		Host.FrameUntil(() => Game.instance.started, 600);
		var bell = trigger.audio;
		// With playOnFirstTrigger, the first entry plays the bell; after a manual Stop, a second
		// entry does not start it again.
		trigger.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Assert.True(bell.isPlaying);
		bell.Stop();
		trigger.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Assert.False(bell.isPlaying);
		bell.Play();
		// Pausing is expected to stop both the bell and the music, and unpausing to resume both.
		Game.instance.TogglePause();
		Assert.False(bell.isPlaying);
		Assert.False(Scenes.music.audio.isPlaying);
		Game.instance.TogglePause();
		Assert.True(bell.isPlaying);
		Assert.True(Scenes.music.audio.isPlaying);

		// After ConfigureAll, fx = 1 is expected to mute effect sources and fx = 0 to unmute them;
		// SyncSound's source is also muted when it plays with fx = 1.
		Preferences.instance.fx = 1;
		FXController.ConfigureAll();
		Assert.True(bell.mute);
		sync.sonidoPlay();
		Assert.True(sync.audio.mute);
		Preferences.instance.fx = 0;
		FXController.ConfigureAll();
		Assert.False(bell.mute);

		// A 0.05 timer makes the run time out within 30 frames; after that the bell stays muted
		// and SyncSound no longer starts playing.
		HUD.instance.timer.Reset(0.05f, 0);
		Host.FrameUntil(() => Game.instance.timedOut, 30);
		Assert.True(bell.mute);
		sync.audio.Stop();
		sync.sonidoPlay();
		Assert.False(sync.audio.isPlaying);
	}

	[Fact]
	public void Rolling_and_sliding_volume_follow_the_speed_by_floor_layer()
	{
		Scenes.Play();
		var ballFx = Scenes.ball.GetComponent<BallFXController>();
		ballFx.rollClip = new AudioClip { name = "roll" };
		ballFx.slideClip = new AudioClip { name = "slide" };
		// The first AudioSource on the ball is the one checked as the floor sound.
		var floor = Scenes.ball.GetComponents<AudioSource>()[0];
		var ground = new GameObject("Ground") { layer = 8 };
		var ice = new GameObject("Ice") { layer = 10 };
		// With the vector (5, 0, 0) against the layer-8 object, the roll clip is expected to loop
		// at volume 0.25; (40, 0, 0) gives 0.5.
		ballFx.SendMessage("OnCollisionStay", new Collision(ground, new Vector3(5, 0, 0)));
		Assert.Equal("roll", floor.clip.name);
		Assert.Equal(0.25f, floor.volume, 3);
		Assert.True(floor.isPlaying && floor.loop);
		ballFx.SendMessage("OnCollisionStay", new Collision(ground, new Vector3(40, 0, 0)));
		Assert.Equal(0.5f, floor.volume, 3);
		// Against the layer-10 object the slide clip plays and already reaches 0.5 at 2.5; at 0.1
		// the sound stops.
		ballFx.SendMessage("OnCollisionStay", new Collision(ice, new Vector3(2.5f, 0, 0)));
		Assert.Equal("slide", floor.clip.name);
		Assert.Equal(0.5f, floor.volume, 3);
		ballFx.SendMessage("OnCollisionStay", new Collision(ice, new Vector3(0.1f, 0, 0)));
		Assert.False(floor.isPlaying);
		ballFx.SendMessage("OnCollisionStay", new Collision(ice, new Vector3(3, 0, 0)));
		// Leaving contact stops the floor sound even right after a sliding collision.
		ballFx.SendMessage("OnCollisionExit", new Collision(ice, Vector3.zero));
		Assert.False(floor.isPlaying);
	}

	[Fact]
	public void Queued_and_triggered_sources_play_as_their_scene_says()
	{
		GameObject ball = null, bell = null, door = null, wheel = null;
		FXPlayQueue queue = null;
		Host.Reset();
		Host.Build(() =>
		{
			ball = new GameObject("Ball");
			ball.AddComponent<SphereCollider>();
			queue = new GameObject("Queue").AddComponent<FXPlayQueue>();
			bell = new GameObject("Bell");
			Source(bell, "bell");
			bell.AddComponent<SoundTrigger_Enter>().disparador = ball;
			door = new GameObject("Door");
			Source(door, "door");
			door.AddComponent<SoundTrigger_Exit>().disparador = ball;
			wheel = new GameObject("Wheel");
			wheel.AddComponent<Animation>();
			wheel.SetActive(false);
		});
		var first = Source(new GameObject("a"), "a");
		var second = Source(new GameObject("b"), "b");
		// The queue is expected to start one source per frame, in the order they were added.
		queue.AddAudioSource(first);
		queue.AddAudioSource(second);
		Host.Frame();
		Assert.True(first.isPlaying);
		Assert.False(second.isPlaying);
		Host.Frame();
		Assert.True(second.isPlaying);
		// A source destroyed while it waits is skipped and the queue goes on.
		queue.AddAudioSource(first);
		queue.AddAudioSource(second);
		UnityEngine.Object.Destroy(first.gameObject);
		// second is stopped so that its playing again after two frames shows the queue reached it.
		second.Stop();
		Host.Frame(2);
		Assert.True(second.isPlaying);

		// A collider from another object does not play the bell; only the ball set as disparador
		// does.
		bell.SendMessage("OnTriggerEnter", door.AddComponent<BoxCollider>());
		Assert.False(bell.audio.isPlaying);
		bell.SendMessage("OnTriggerEnter", ball.collider);
		Assert.True(bell.audio.isPlaying);
		door.SendMessage("OnTriggerExit", ball.collider);
		Assert.True(door.audio.isPlaying);

		// The component is added while the wheel is inactive, so nothing plays until
		// SetActive(true) enables it; then the door sound and the wheel animation are both
		// expected to start.
		wheel.AddComponent<RunSoundAndAnimation>().soundFX = door;
		door.audio.Stop();
		wheel.SetActive(true);
		Assert.True(door.audio.isPlaying && wheel.animation.isPlaying);
	}
}
