// Stand-in for the game engine (UnityEngine): objects, components, their life cycle and messages.
// A plain replacement written from the game's calls, not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideAndDontSave = 13 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}

	public class Object
	{
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return go.Clone(null, new Dictionary<object, object>(), true);
			if (original is Component c) return c.gameObject.Clone(null, new Dictionary<object, object>(), true).GetComponent(c.GetType());
			var copy = (Object)original.MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		public static void Destroy(Object o)
		{
			if (!o) return;
			if (o is GameObject go) go.DestroyTree();
			else if (o is Component c) c.DestroyComponent();
			else o.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			if (o is Component c) o = c.gameObject;
			if (o is GameObject go) go.kept = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in Engine.objects.ToArray())
			{
				if (!go || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				else found.AddRange(go.components.Where(c => c && type.IsInstanceOfType(c)));
			}
			var array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			return CreateInstance(Engine.FindType(className));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type);
			so.name = "";
			Engine.Call(so, "Awake");
			return so;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;
		internal bool asset;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {}
		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.makingAssets;
			AddComponent<Transform>();
			if (!asset) Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		internal Transform tr;
		public Transform transform { get { return tr; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			var before = Subtree().Where(g => g.activeInHierarchy).ToList();
			activeSelf = value;
			if (Engine.building) return;
			foreach (var g in Subtree().Reverse())
			{
				bool was = before.Contains(g), now = g.activeInHierarchy;
				if (now && !was) g.Wake();
				else if (was && !now) foreach (var b in g.components.OfType<Behaviour>().ToArray()) if (b.enabled && b.awoken) Engine.Call(b, "OnDisable");
			}
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (var g in child.gameObject.Subtree()) yield return g;
		}

		// Wakes this object's scripts: Awake once, then OnEnable for the enabled ones.
		internal void Wake()
		{
			foreach (var b in components.OfType<Behaviour>().ToArray()) Wake(b);
		}

		void Wake(Behaviour b)
		{
			if (!b || !activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Engine.Call(b, "Awake"); }
			if (b && b.enabled && activeInHierarchy) Engine.Call(b, "OnEnable");
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (c is Transform t) tr = t;
			if (c is Behaviour b && !Engine.building) Wake(b);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => c && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() where T : class { return Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (var c in components.OfType<MonoBehaviour>().ToArray())
				if (c) Engine.Call(c, methodName, value);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			bool active = activeInHierarchy;
			foreach (var c in components.ToArray()) c.DestroyComponent(active);
			if (transform.parent != null) transform.parent.children.Remove(transform);
			destroyed = true;
			Engine.objects.Remove(this);
		}

		// Copies the object tree and its components' fields, pointing references inside the tree at
		// the copies, then wakes the copy as the engine does for a new instance.
		internal GameObject Clone(Transform parent, Dictionary<object, object> map, bool wake)
		{
			bool making = Engine.makingAssets;
			Engine.makingAssets = false;
			var copy = new GameObject(name);
			Engine.makingAssets = making;
			copy.components.Clear();
			copy.activeSelf = activeSelf;
			copy.layer = layer;
			copy.tag = tag;
			map[this] = copy;
			foreach (var c in components)
			{
				var cc = c.CloneFor(copy);
				map[c] = cc;
				if (cc is Transform t) copy.tr = t;
				copy.components.Add(cc);
			}
			copy.transform.children.Clear();
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform, map, false);
			if (wake)
			{
				foreach (var g in copy.Subtree())
					foreach (var c in g.components)
						foreach (var f in Engine.Fields(c.GetType()))
						{
							var v = f.GetValue(c);
							if (v != null && map.TryGetValue(v, out var nv)) f.SetValue(c, nv);
						}
				if (!Engine.building) foreach (var g in copy.Subtree().Reverse().ToArray()) if (g.activeInHierarchy) g.Wake();
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
		public Camera camera { get { return go.camera; } }
		public Light light { get { return go.light; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }

		internal virtual Component CloneFor(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.go = owner;
			return c;
		}

		internal void DestroyComponent(bool active = true)
		{
			if (destroyed) return;
			if (this is Behaviour b && b.awoken)
			{
				if (b.enabled && active && go.activeInHierarchy) Engine.Call(b, "OnDisable");
				Engine.Call(b, "OnDestroy");
			}
			destroyed = true;
			go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && go.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		internal override Component CloneFor(GameObject owner)
		{
			var b = (Behaviour)base.CloneFor(owner);
			b.awoken = b.started = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour {}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Vector3 eulerAngles
		{
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		// Turns a direction by the Euler angles: about z, then x, then y, in degrees.
		public Vector3 TransformDirection(Vector3 d)
		{
			var e = eulerAngles * Mathf.Deg2Rad;
			float cz = Mathf.Cos(e.z), sz = Mathf.Sin(e.z), cx = Mathf.Cos(e.x), sx = Mathf.Sin(e.x), cy = Mathf.Cos(e.y), sy = Mathf.Sin(e.y);
			d = new Vector3(d.x * cz - d.y * sz, d.x * sz + d.y * cz, d.z);
			d = new Vector3(d.x, d.y * cx - d.z * sx, d.y * sx + d.z * cx);
			return new Vector3(d.x * cy + d.z * sy, d.y, -d.x * sy + d.z * cy);
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal override Component CloneFor(GameObject owner)
		{
			var t = new Transform { go = owner, localPosition = localPosition, localEulerAngles = localEulerAngles, localScale = localScale };
			return t;
		}
	}

	// The engine's loop state, shared by the stand-in's classes.
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool building, makingAssets;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			if (!types.TryGetValue(name, out var t))
			{
				t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
				types[name] = t ?? throw new ArgumentException("No class named " + name);
			}
			return t;
		}

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != null && type != typeof(Component); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static bool Has(object target, string method) { return Method(target.GetType(), method, 0) != null; }

		static MethodInfo Method(Type type, string name, int args)
		{
			if (!methods.TryGetValue((type, name + args), out var m))
			{
				for (var t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[(type, name + args)] = m;
			}
			return m;
		}

		internal static void Call(object target, string name, object arg = null)
		{
			var m = Method(target.GetType(), name, 1);
			if (m == null || arg == null) { m = Method(target.GetType(), name, 0) ?? m; }
			if (m == null) return;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
