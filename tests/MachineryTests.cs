/*
 * Builds small setups of colliders and components inside a started level, then checks enemies,
 * switches, area visibility and visibility stubs. Box makes a named object with a sized box
 * collider on a layer. PlayWith adds extra objects in the same start as the level, presses Space
 * to skip the flyby and steps until play starts, so each test begins with the ball live. The
 * Active extension maps activeSelf() to activeInHierarchy for these checks.
 */
using System;
using UnityEngine;
using Xunit;

public class MachineryTests
{
	static GameObject Box(string name, Vector3 position, Vector3 size, int layer = 0)
	{
		var go = new GameObject(name);
		go.layer = layer;
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	static void PlayWith(Action extra)
	{
		// extra runs right after Scenes.Level inside the same start, so its objects exist from the
		// first step.
		World.Start("Nivel2", () => { Scenes.Level(); extra(); });
		Host.Key(KeyCode.Space);
		Host.Frame();
		Host.FrameUntil(() => Game.instance.started, 600);
	}

	[Fact]
	public void An_enemy_near_the_ball_charges_it_stops_airborne_and_sounds_by_what_it_hits()
	{
		EvilBallController enemy = null;
		GameObject floor = null;
		PlayWith(() =>
		{
			// The floor is on layer 8, 100 by 100, with its top at y 0 (-0.5 plus half of 1).
			floor = Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), 8);
			var go = Box("Enemy", new Vector3(2, 0, 0), new Vector3(0.5f, 0.5f, 0.5f));
			go.AddComponent<Rigidbody>();
			enemy = go.AddComponent<EvilBallController>();
			enemy.hitClip = new AudioClip { name = "hit" };
			enemy.metalClip = new AudioClip { name = "metal" };
		});
		// The enemy, built 2 units to the right, must reach an x velocity below -5 within 300
		// steps.
		Assert.True(Host.FrameUntil(() => enemy.rigidbody.velocity.x < -5, 300));
		var hit = enemy.GetComponent<AudioSource>();
		// The clip follows the name of the hit object: Caja plays hitClip, and Tuerca plays
		// metalClip.
		enemy.SendMessage("OnCollisionEnter", new Collision(Box("Caja", Vector3.zero, Vector3.one), new Vector3(3, 0, 0)));
		Assert.Equal("hit", hit.clip.name);
		Assert.True(hit.isPlaying);
		enemy.SendMessage("OnCollisionEnter", new Collision(Box("Tuerca", Vector3.zero, Vector3.one), new Vector3(3, 0, 0)));
		Assert.Equal("metal", hit.clip.name);

		// Without the floor, a zeroed enemy velocity stays zero for 300 steps.
		floor.SetActive(false);
		enemy.rigidbody.velocity = Vector3.zero;
		Host.Frame(300);
		Assert.Equal(Vector3.zero, enemy.rigidbody.velocity);
	}

	[Fact]
	public void A_switch_fades_one_object_out_and_another_in_once_and_a_reset_sets_them_back()
	{
		SwitchController sw = null;
		PlayWith(() =>
		{
			var go = Box("Switch", Vector3.zero, Vector3.one);
			go.AddComponent<AutoReset>();
			sw = go.AddComponent<SwitchController>();
			// With showTime 1, 30 steps give an alpha of 0.4 to 0.6, and 70 steps give full alpha.
			sw.showTime = 1;
			foreach (var name in new[] { "showObject", "hideObject" })
			{
				var part = new GameObject(name);
				part.AddComponent<MeshRenderer>().material = new Material(Shader.Find(name));
				// The field is set by reflection from the same string used as the object's name
				// and shader name.
				typeof(SwitchController).GetField(name).SetValue(sw, part);
			}
			sw.particles = new GameObject("Particles");
			sw.particles.AddComponent<Animation>();
		});
		// Before the trigger, the show object is transparent and the hide object opaque.
		Assert.Equal(0, sw.showObject.renderer.material.color.a);
		Assert.Equal(1, sw.hideObject.renderer.material.color.a);
		sw.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Host.Frame(30);
		Assert.InRange(sw.showObject.renderer.material.color.a, 0.4f, 0.6f);
		Host.Frame(40);
		Assert.Equal(1, sw.showObject.renderer.material.color.a);
		Assert.Equal(0, sw.hideObject.renderer.material.color.a);
		Assert.True(sw.particles.activeInHierarchy);
		// LevelReset sets the show alpha back to 0 and turns the particles off.
		LevelReset.instance.Reset();
		Assert.Equal(0, sw.showObject.renderer.material.color.a);
		Assert.False(sw.particles.activeInHierarchy);
	}

	[Fact]
	public void Only_the_objects_of_the_areas_the_ball_is_in_are_shown()
	{
		AreaController first = null, second = null;
		GameObject inFirst = null, inSecond = null, excluded = null;
		PlayWith(() =>
		{
			// Two 10-unit areas stand 20 apart on x, so they do not overlap; only the first is
			// visible at start.
			first = Box("Area1", new Vector3(0, 0, 0), new Vector3(10, 10, 10)).AddComponent<AreaController>();
			first.visibleAtStart = true;
			second = Box("Area2", new Vector3(20, 0, 0), new Vector3(10, 10, 10)).AddComponent<AreaController>();
			inFirst = new GameObject("Wall1");
			inFirst.AddComponent<MeshRenderer>();
			inSecond = new GameObject("Wall2");
			inSecond.transform.position = new Vector3(20, 0, 0);
			inSecond.AddComponent<MeshRenderer>();
			excluded = new GameObject("Sky");
			excluded.transform.position = new Vector3(20, 0, 0);
			excluded.AddComponent<MeshRenderer>();
			excluded.AddComponent<ExcludeFromAreas>();
		});
		// Sky sits inside the second area, but ExcludeFromAreas keeps it on.
		Assert.True(inFirst.activeSelf());
		Assert.False(inSecond.activeSelf());
		Assert.True(excluded.activeSelf());
		// Entering the second area shows its wall. Leaving the first hides its wall while the
		// second's stays on.
		second.SendMessage("OnTriggerEnter", Scenes.ball.collider);
		Assert.True(inSecond.activeSelf());
		first.SendMessage("OnTriggerExit", Scenes.ball.collider);
		Assert.False(inFirst.activeSelf());
		Assert.True(inSecond.activeSelf());
	}

	[Fact]
	public void Visibility_stubs_and_renderer_areas_hide_what_is_out_of_view()
	{
		GameObject wall = null, stub = null, far = null, near = null;
		RVisibleArea area = null;
		// Each half starts from Host.Reset and builds only its own objects.
		Host.Reset();
		Host.Build(() =>
		{
			wall = new GameObject("Wall");
			// The wall renderer's size becomes the stub clone's scale.
			wall.AddComponent<MeshRenderer>().size = new Vector3(2, 3, 4);
			stub = Host.Prefab("Stub", typeof(MeshRenderer), typeof(VisibilityController));
			var manager = new GameObject("Manager").AddComponent<VisibilityManager>();
			manager.stubPrefab = stub;
		});
		// The first VisibilityController found is the wall's clone. It is linked to the wall,
		// which starts off.
		var clone = (VisibilityController)UnityEngine.Object.FindObjectsOfType(typeof(VisibilityController))[0];
		Assert.Equal("Wall (Clone)", clone.name);
		Assert.Equal(wall, clone.linkedObject);
		Assert.False(wall.activeSelf());
		Assert.Equal(new Vector3(2, 3, 4), clone.transform.localScale);
		// Visibility messages on the clone switch the linked wall on and off.
		clone.SendMessage("OnBecameVisible");
		Assert.True(wall.activeSelf());
		clone.SendMessage("OnBecameInvisible");
		Assert.False(wall.activeSelf());

		Host.Reset();
		Host.Build(() =>
		{
			var reference = new GameObject("Ball");
			area = Box("View", Vector3.zero, new Vector3(10, 10, 10)).AddComponent<RVisibleArea>();
			area.reference = reference;
			far = new GameObject("Far");
			far.transform.position = new Vector3(50, 0, 0);
			far.AddComponent<MeshRenderer>();
			near = new GameObject("Near");
			near.AddComponent<MeshRenderer>();
			near.AddComponent<BoxCollider>();
			near.AddComponent<RVisibilityController>().area = area.gameObject;
		});
		// Init turns off Far at x 50, outside the 10-unit view box, and leaves Near at the origin
		// on.
		area.Init();
		Assert.False(far.renderer.enabled);
		Assert.True(near.renderer.enabled);
		// A collider entering the view turns its renderer back on, and Near leaving the area turns
		// its own off.
		area.SendMessage("OnTriggerEnter", far.AddComponent<BoxCollider>());
		Assert.True(far.renderer.enabled);
		near.SendMessage("OnTriggerExit", area.collider);
		Assert.False(near.renderer.enabled);
	}
}

static class Active
{
	/// <summary>
	/// Returns activeInHierarchy, so an object under an inactive parent counts as off.
	/// </summary>
	public static bool activeSelf(this GameObject go) { return go.activeInHierarchy; }
}
