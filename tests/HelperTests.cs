/*
 * Exercises small scene helpers: platform flags, HD material swaps, animation speed and rewind,
 * shadow and follower placement, level resets, an image effect without shader support, tiled
 * sprites and layout helpers. Each test builds its objects inside Host.Build and usually steps
 * Host before checking, so the components' start-up code has run. Painter exists only to call
 * Sprite.Draw from OnGUI for the sprite checks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void Platform_flags_turn_objects_and_trees_on_or_off()
	{
		World.Start();
		GameObject single = null, tree = null, child = null, hidden = null;
		Host.Build(() =>
		{
			single = new GameObject("Single");
			// World.Start logs "Platform initialized: Mac", so setting mac to false turns this
			// object off.
			single.AddComponent<ActiveOnTarget>().mac = false;
			tree = new GameObject("Tree");
			child = World.Child(tree, "Child");
			hidden = World.Child(tree, "Hidden");
			hidden.SetActive(false);
			// The recursive flag sits on the parent. Hidden is already off before it runs.
			var target = tree.AddComponent<ActiveRecursivelyOnTarget>();
			target.mac = false;
		});
		Assert.False(single.activeInHierarchy);
		Assert.False(tree.activeInHierarchy);
		// The parent goes off first, so its children keep their own state under it.
		tree.SetActive(true);
		Assert.True(child.activeInHierarchy);
		Assert.False(hidden.activeInHierarchy);
	}

	[Fact]
	public void HD_materials_replace_their_plain_twins()
	{
		World.Start();
		GameObject wall = null;
		Host.Build(() =>
		{
			// The HD shader name is the plain name plus "@HD". The library lookup below matches on
			// that form.
			var plain = new Material(Shader.Find("Wood"));
			var hd = new Material(Shader.Find("Wood@HD"));
			var switcher = new GameObject("Switcher").AddComponent<MaterialSwitcher>();
			switcher.material = plain;
			switcher.materialHD = hd;
			wall = new GameObject("Wall");
			wall.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Sand")), plain };
		});
		Host.Frame();
		// Only the material known to the switcher is replaced. Sand stays as its instance copy.
		Assert.Equal("Sand (Instance)", wall.renderer.sharedMaterials[0].name);
		Assert.Equal("Wood@HD", wall.renderer.sharedMaterials[1].name);
		MaterialLibrary.AddHDMaterial(new Material(Shader.Find("Stone@HD")));
		// Looking up "Stone (Instance)" finds "Stone@HD", so the instance suffix is dropped and
		// "@HD" added. Sand has no such twin and gives null.
		Assert.Equal("Stone@HD", MaterialLibrary.GetHDMaterial("Stone (Instance)").name);
		Assert.Null(MaterialLibrary.GetHDMaterial("Sand (Instance)"));
	}

	[Fact]
	public void Animations_followers_and_resets_do_what_their_comments_say()
	{
		Scenes.Play();
		GameObject wheel = null, shadow = null, flat = null, box = null, ball2 = null, restorer = null;
		Host.Build(() =>
		{
			wheel = new GameObject("Wheel");
			var anim = wheel.AddComponent<Animation>();
			anim.AddClip(new AnimationClip(), "spin");
			anim.AddClip(new AnimationClip(), "shake");
			wheel.AddComponent<RuedaConfig>();
			wheel.AddComponent<AnimLooper>();
			shadow = new GameObject("Shadow");
			shadow.AddComponent<ShadowController>().target = Scenes.ball;
			flat = new GameObject("Flat");
			flat.transform.position = new Vector3(0, 2, 0);
			flat.AddComponent<ShadowControllerCalnonix>();
			box = new GameObject("Box");
			box.AddComponent<Rigidbody>();
			box.AddComponent<AutoReset>();
			ball2 = new GameObject("Alnotix");
			ball2.transform.position = new Vector3(1, 1, 1);
			ball2.AddComponent<Seguiralnotix>();
			restorer = new GameObject("Restorer");
			restorer.AddComponent<Animation>();
			restorer.AddComponent<RestauraBola>().bola = ball2;
			restorer.SetActive(false);
		});
		// RuedaConfig has set every state's speed to 3 at build. AnimationSpeed, added afterwards,
		// brings them to 0.5 after one step.
		Assert.All(wheel.animation.Cast<AnimationState>(), s => Assert.Equal(3, s.speed));
		var speed = wheel.AddComponent<AnimationSpeed>();
		speed.speed = 0.5f;
		Host.Frame();
		Assert.All(wheel.animation.Cast<AnimationState>(), s => Assert.Equal(0.5f, s.speed));
		wheel.animation.Cast<AnimationState>().First().time = 2;
		// ResetAnimation rewinds the first state from time 2 to 0.
		wheel.GetComponent<AnimLooper>().ResetAnimation();
		Assert.Equal(0, wheel.animation.Cast<AnimationState>().First().time);

		Scenes.ball.transform.position = new Vector3(3, 1, 0);
		flat.transform.position = new Vector3(4, 9, 4);
		Host.Frame();
		// The shadow keeps the ball's x and z with y 0.75, while the ball is at y 1.
		Assert.Equal(new Vector3(3, 0.75f, 0), shadow.transform.position);
		// Flat, moved to y 9, is put back at y 1.45 at its own x and z.
		Assert.Equal(new Vector3(4, 1.45f, 4), flat.transform.position);
		// The player's target and the first projector both end at the ball's position raised by
		// 0.7.
		Assert.Equal(new Vector3(3, 1.7f, 0), PlayerController.instance.Target().transform.position + new Vector3(0, 0.7f, 0));
		Assert.Equal(new Vector3(3, 1.7f, 0), Object.FindObjectsOfType(typeof(ProjectorController)).Cast<ProjectorController>().First().transform.position);

		box.transform.position = new Vector3(5, 5, 5);
		box.rigidbody.velocity = Vector3.one;
		ball2.transform.position = Vector3.zero;
		// One Reset returns the box to the origin, where it was built, and zeroes its velocity.
		LevelReset.instance.Reset();
		Assert.Equal(Vector3.zero, box.transform.position);
		Assert.Equal(Vector3.zero, box.rigidbody.velocity);
		// Enabling the restorer plays its animation and puts ball2 back at (1,1,1), the position
		// it had when built.
		restorer.SetActive(true);
		Assert.True(restorer.animation.isPlaying);
		Assert.Equal(new Vector3(1, 1, 1), ball2.transform.position);
	}

	[Fact]
	public void Image_effect_sprites_and_layout_helpers()
	{
		World.Start();
		// With shaders unsupported, FXAA turns itself off after one step, but the camera still
		// gets DepthNormals.
		SystemInfo.shadersSupported = false;
		GameObject cam = null;
		// PP_FXAA is looked up by name in Game's assembly and added by Type.
		var fxaaType = typeof(Game).Assembly.GetType("PP_FXAA");
		Host.Build(() =>
		{
			cam = new GameObject("Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent(fxaaType);
		});
		Host.Frame();
		Assert.False(((Behaviour)cam.GetComponent(fxaaType)).enabled);
		Assert.Equal(DepthTextureMode.DepthNormals, cam.camera.depthTextureMode);
		SystemInfo.shadersSupported = true;
		var fxaa = (Behaviour)cam.AddComponent(fxaaType);
		Host.Frame();
		Assert.True(fxaa.enabled);

		// This is a 30 by 20 cut at (10,5) from a 100 by 50 blank texture, and width reports the
		// cut's 30.
		var sprite = Sprite.GetInstance(World.Blank(100, 50), new Rect(10, 5, 30, 20));
		Assert.Equal(30, sprite.width);
		GUI.drawn.Clear();
		Host.Build(() => new GameObject("Painter").AddComponent<Painter>().sprite = sprite);
		Host.Frame();
		// There are four draws: one plain, plus three tiles for width 75 over a 30-wide sprite
		// (30+30+15). Each rect offsets the full texture by the cut's -10,-5.
		Assert.Equal(4, GUI.drawn.Count);
		// Each tile shows the texture at its own size, clipped to the tile.
		Assert.All(GUI.drawn, d => Assert.Equal("[blank] " + new Rect(-10, -5, 100, 50), d));
		Assert.Equal(new Rect(10, 20, 30, 40), RGUI.NewRect(10, 20, 30, 40));
		Assert.Equal(new Vector2(4, 6), RGUI.NewPoint(4, 6));
		// GetName gives the last folder of the base directory.
		Assert.Equal(Path.GetFileName(System.AppContext.BaseDirectory.TrimEnd('/')), Project.GetName());
	}
}

/// <summary>Draws a sprite once and tiled over three widths, as the HUD art would.</summary>
public class Painter : MonoBehaviour
{
	public Sprite sprite;
	/// <summary>
	/// Draw(x, y) draws once; Draw(x, y, width) tiles over the given width.
	/// </summary>
	public void OnGUI() { sprite.Draw(0, 0); sprite.Draw(0, 40, 75); }
}
