// Stand-in for the game engine (UnityEngine): physics, rendering, audio, animation and particle
// components. They keep state only; no physics runs, nothing is drawn and nothing is heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Engine components that keep state only: forces change velocity directly, line tests check
	/// colliders' box bounds, and drawing calls do nothing.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	/// <summary>Keeps the body's state; AddForce changes the velocity, force over mass per step.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Impulse divides by mass alone, and every other mode is treated as Force, which is
			// force over mass times the fixed step; Unity's Acceleration ignores mass and
			// VelocityChange ignores both mass and step.
			velocity = velocity + (mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime);
		}
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
	}

	/// <summary>A box of the given size about the object's position.</summary>
	public class Collider : Component
	{
		public Vector3 center, size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;
		public Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.localScale)); } }
	}
	public class BoxCollider : Collider {}
	public class SphereCollider : Collider {}

	public struct ContactPoint { public Vector3 point, normal; }

	/// <summary>What the host hands to OnCollisionEnter/Stay/Exit, as the physics engine would.</summary>
	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Collision(GameObject other, Vector3 relativeVelocity)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
			contacts = new[] { new ContactPoint { point = other.transform.position } };
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool Linecast(Vector3 start, Vector3 end) { return Linecast(start, end, DefaultRaycastLayers); }
		/// <summary>Tests the segment against the bounds of the active colliders on the mask's layers.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
				.Any(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.Segment(start, end));
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public bool isSupported { get { return SystemInfo.shadersSupported; } }
	}

	public enum RenderTextureFormat { ARGB32, Depth }
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	/// <summary>What the machine supports; the host sets it (all supported by default).</summary>
	public static class SystemInfo
	{
		public static bool shadersSupported = true, depthTextureSupported = true;
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
		{
			return format != RenderTextureFormat.Depth || depthTextureSupported;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}
	/// <summary>A blank placeholder of the given size: the art does not ship.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture {}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Shader shader;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; name = shader.name; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string property) { return colors.TryGetValue(property, out var c) ? c : Color.white; }
		public void SetColor(string property, Color c) { colors[property] = c; }
		public float GetFloat(string property) { return floats.TryGetValue(property, out var f) ? f : 0; }
		public void SetFloat(string property, float f) { floats[property] = f; }
	}

	/// <summary>Its materials are copied for this renderer on first use, named "... (Instance)".</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Vector3 size = Vector3.one;
		public Material[] sharedMaterials = new Material[0];
		bool instanced;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.localScale)); } }
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					sharedMaterials = sharedMaterials.Select(m => new Material(m) { name = m.name + " (Instance)" }).ToArray();
					instanced = true;
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; instanced = true; }
		}
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
	}
	public class MeshRenderer : Renderer {}

	public class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode;
		/// <summary>The first active, enabled camera.</summary>
		public static Camera main
		{
			// The tag is ignored here, while Unity's Camera.main takes only an enabled camera
			// tagged MainCamera.
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled); }
		}
	}
	public class Light : Behaviour {}

	public static class Graphics
	{
		/// <summary>
		/// Empty in this stub, while Unity's Blit copies source into destination through the
		/// material.
		/// </summary>
		public static void Blit(RenderTexture source, RenderTexture destination, Material material) {}
		public static void DrawTexture(Rect rect, Texture texture, Material material) {}
	}

	public class AudioClip : Object { public float length = 1; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, panLevel = 1, minDistance = 1;
		public bool mute, loop, ignoreListenerVolume;
		public bool isPlaying { get; private set; }
		/// <summary>A destroyed source throws, as the engine does.</summary>
		public void Play() { if (destroyed) throw new System.InvalidOperationException("The AudioSource has been destroyed but you are still trying to access it."); isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class AnimationClip : Object {}
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1, time;
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public bool isPlaying { get; private set; }
		public void AddClip(AnimationClip clip, string name) { states.Add(new AnimationState { name = name, clip = clip }); }
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
		public void Rewind() { foreach (var s in states) s.time = 0; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
	public class ParticleEmitter : Component { public bool emit = true; }
}
