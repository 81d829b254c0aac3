// Stand-in for the Unity engine (UnityEngine), which can't be had here: objects, components,
// behaviours and transforms, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal virtual bool destroyed { get { return false; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>Copies a GameObject or a component's GameObject with its children, and returns the copy of what was passed.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component component = original as Component;
			GameObject source = component ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(null, map);
			foreach (Component c in map.Values.OfType<Component>())
				c.RemapAfterCopy(map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (!Engine.building)
				copy.AwakeTree();
			return map[original];
		}

		public static void Destroy(Object o, float delay = 0)
		{
			// Only a GameObject can be destroyed here: a component throws at the cast, while Unity
			// removes just that component.
			Engine.destroys.Add(new KeyValuePair<float, GameObject>(Time.time + delay, (GameObject)o));
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		/// <summary>Only objects that are active in the hierarchy are found, as in Unity.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.Active().Where(type.IsInstanceOfType).ToArray();
		}

		/// <summary>
		/// A component throws at the cast here, while Unity keeps that component's GameObject
		/// across loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			((GameObject)o).persistent = true;
		}

		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		public string name;
		public int layer;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent, isDestroyed;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		internal override bool destroyed { get { return isDestroyed; } }
		public bool activeSelf { get; private set; }
		internal bool activeInHierarchy
		{
			get { return activeSelf && !isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Deactivating stops the coroutines beneath; activating wakes what had not been awoken.</summary>
		public void SetActive(bool value)
		{
			// No OnDisable or OnEnable is sent, unlike Unity, which sends them when an object's
			// active state changes.
			activeSelf = value;
			if (!value)
				foreach (MonoBehaviour b in Tree().SelectMany(g => g.components).OfType<MonoBehaviour>())
					b.routines.Clear();
			else if (activeInHierarchy && !Engine.building)
				AwakeTree();
		}

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
		}

		internal void AwakeTree()
		{
			foreach (MonoBehaviour b in Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				b.Wake();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds what [RequireComponent] names first, and gives null public arrays an empty one, as Unity's serializer does.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null)
					AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			foreach (FieldInfo f in type.GetFields().Where(f => f.FieldType.IsArray && f.GetValue(c) == null))
				f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			components.Add(c);
			if (!Engine.building && activeInHierarchy && c is MonoBehaviour)
				((MonoBehaviour)c).Wake();
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component
		{
			// Inactive children are searched too, unlike Unity, which by default skips components
			// on inactive objects.
			return Tree().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}

		/// <summary>Calls the named method on every behaviour of an active object; a receiver is not required.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy)
				return;
			// Nothing is reported when no behaviour has the method, unlike Unity, whose default
			// RequireReceiver option logs an error.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Message(methodName, value == null ? new object[0] : new[] { value });
		}

		/// <summary>The active object of that name.</summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(parent == null ? name + "(Clone)" : name) { layer = layer, activeSelf = activeSelf };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform, map);
			return copy;
		}

		internal void Destroy()
		{
			foreach (GameObject g in Tree().ToList())
			{
				g.isDestroyed = true;
				Engine.objects.Remove(g);
			}
			transform.parent = null;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool destroyed { get { return ReferenceEquals(gameObject, null) || gameObject.isDestroyed; } }

		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }

		/// <summary>Points references that lead inside the copied hierarchy at the copies.</summary>
		internal void RemapAfterCopy(Dictionary<Object, Object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					Object mapped;
					if (v is Object && map.TryGetValue((Object)v, out mapped))
						f.SetValue(this, mapped);
					else if (v is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var array = (Array)((Array)v).Clone();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) is Object && map.TryGetValue((Object)array.GetValue(i), out mapped))
								array.SetValue(mapped, i);
						f.SetValue(this, array);
					}
				}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float wakeTime;
		internal int frame;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		internal List<Coroutine> routines = new List<Coroutine>();

		internal override Component Clone()
		{
			var c = (MonoBehaviour)base.Clone();
			c.awoken = c.started = false;
			c.routines = new List<Coroutine>();
			return c;
		}

		internal void Wake()
		{
			if (awoken)
				return;
			awoken = true;
			Message("Awake");
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>Finds the message on the class or its bases, public or not; an exception is printed and the frame goes on.</summary>
		internal void Message(string name, params object[] args)
		{
			var key = new KeyValuePair<Type, string>(GetType(), name + args.Length);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m != null)
				Engine.Guard(() => m.Invoke(this, args));
		}

		/// <summary>Runs the routine to its first yield at once, as Unity does.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal void Step(Coroutine c)
		{
			bool more = false;
			Engine.Guard(() => more = c.routine.MoveNext());
			if (!more)
				routines.Remove(c);
			else
			{
				// yield null waits for the next frame; WaitForSeconds waits scaled time as well.
				c.frame = Engine.frameCount;
				c.wakeTime = Time.time + (c.routine.Current is WaitForSeconds ? ((WaitForSeconds)c.routine.Current).seconds : 0);
			}
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => { if (this) Message(methodName); }));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Keeps the local pose; children move with their parent.</summary>
	public sealed class Transform : Component
	{
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// The parent's scale is left out here, unlike Unity, which scales localPosition by it.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
	}
}
