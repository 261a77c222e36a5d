// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, renderers, colliders, the camera and rays.
// Nothing is rendered; an object destroyed reads as null, as in Unity, but its members still answer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// A live copy of a GameObject's hierarchy, its references inside it pointed at the copies.
		public static Object Instantiate(Object original) {
			// Only a GameObject can be copied here, as the cast shows; Unity also takes a
			// component, copying its object and returning the copied component.
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = clone(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) {
					copyFields(pair.Key, pair.Value, map);
				}
			}
			// No Awake is called here; Unity calls Awake on each active behaviour of the copy
			// before OnEnable.
			foreach (MonoBehaviour b in copy.behaviours()) {
				if (b.running) {
					b.call("OnEnable");
				}
			}
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) {
			if (obj) {
				Engine.doomed.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			// Any object is marked here, even a child; Unity keeps only root objects across loads
			// and warns on a child.
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.persistent = true;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.objects) {
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c) && go.activeInHierarchy) {
						return c;
					}
				}
			}
			return null;
		}

		internal virtual void destroyNow() {
			destroyed = true;
		}

		static GameObject clone(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.attach(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = copy;
					copy.components.Add(n);
					map[c] = n;
				}
			}
			foreach (Transform child in source.transform.children) {
				clone(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// Unity copies the serialized fields: public or [SerializeField], of types it can serialize.
		static void copyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && serializable(f.FieldType)) {
						f.SetValue(to, remap(f.GetValue(from), map));
					}
				}
			}
		}

		static bool serializable(Type t) {
			if (t.IsArray) {
				return serializable(t.GetElementType());
			}
			if (t.IsGenericType) {
				return t.GetGenericTypeDefinition() == typeof(List<>) && serializable(t.GetGenericArguments()[0]);
			}
			// Fields of plain [Serializable] classes and structs are not copied here, though Unity
			// copies them; on a copy they keep their initial values.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static object remap(object value, Dictionary<Object, Object> map) {
			Object copy;
			if (value is Object o && map.TryGetValue(o, out copy)) {
				return copy;
			}
			if (value is Array array) {
				Array n = (Array)array.Clone();
				for (int i = 0; i < n.Length; i++) {
					n.SetValue(remap(array.GetValue(i), map), i);
				}
				return n;
			}
			if (value is IList list) {
				IList n = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in list) {
					n.Add(remap(e, map));
				}
				return n;
			}
			return value;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true, persistent, prefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !prefab); }
		}

		public void SetActive(bool value) {
			List<MonoBehaviour> all = behaviours();
			List<bool> was = all.ConvertAll(b => b.running);
			active = value;
			for (int i = 0; i < all.Count; i++) {
				if (was[i] != all[i].running) {
					all[i].call(was[i] ? "OnDisable" : "OnEnable");
				}
			}
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T t) {
					return t;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour b && b.running) {
				b.call("OnEnable");
			}
			return c;
		}

		// Calls the method of that name, private or not, on every MonoBehaviour of an active object.
		public void SendMessage(string methodName, object value = null) {
			// A message that no behaviour takes is dropped silently here; Unity's default
			// RequireReceiver option logs an error.
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour b) {
						b.call(methodName, value);
					}
				}
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that is not defined finds nothing here, unlike Unity, which throws.
			return Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);
		}

		internal List<MonoBehaviour> behaviours() {
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (Component c in components) {
				if (c is MonoBehaviour b) {
					all.Add(b);
				}
			}
			foreach (Transform child in transform.children) {
				all.AddRange(child.gameObject.behaviours());
			}
			return all;
		}

		internal override void destroyNow() {
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.destroyNow();
			}
			foreach (Component c in components.ToArray()) {
				c.destroyNow();
			}
			transform.attach(null);
			destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }

		/// <summary>
		/// Unity also calls OnDestroy on a behaviour that had been active; this stub never does.
		/// </summary>
		internal override void destroyNow() {
			if (this is MonoBehaviour b && b.running) {
				b.call("OnDisable");
			}
			destroyed = true;
		}
	}

	public class Behaviour : Component {
		[SerializeField] bool isEnabled = true;
		internal bool running { get { return isEnabled && !destroyed && go.activeInHierarchy; } }

		public bool enabled {
			get { return isEnabled; }
			set {
				bool was = running;
				isEnabled = value;
				if (was != running) {
					call(was ? "OnDisable" : "OnEnable");
				}
			}
		}

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal void call(string methodName, object value = null) {
			MethodInfo m;
			if (!methods.TryGetValue((GetType(), methodName), out m)) {
				for (Type t = GetType(); m == null && t != typeof(Behaviour); t = t.BaseType) {
					m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						x => x.Name == methodName && x.GetParameters().Length <= 1);
				}
				methods[(GetType(), methodName)] = m;
			}
			if (m != null && this is MonoBehaviour) {
				try {
					m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			c.step();
			return c;
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool atEndOfFrame;

		internal void step() {
			Engine.routines.Remove(this);
			// Disabling only the behaviour ends its coroutines here; Unity stops them on
			// deactivation or destruction, not when the component alone is disabled.
			if (owner.running && routine.MoveNext()) {
				// A yielded Coroutine resumes its caller the next frame here, unlike Unity, which
				// waits for that coroutine to finish.
				atEndOfFrame = routine.Current is WaitForEndOfFrame;
				Engine.routines.Add(this);
			}
		}
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		[field: SerializeField] public Vector3 localPosition { get; set; }
		[field: SerializeField] public Vector3 localScale { get; set; } = Vector3.one;
		/// <summary>
		/// localEulerAngles and localRotation are kept apart here; in Unity, setting one changes
		/// the other.
		/// </summary>
		[field: SerializeField] public Vector3 localEulerAngles { get; set; }
		[field: SerializeField] public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		// Position from the parent's position and scale; rotation is not modelled.
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : divide(value - parentTransform.position, parentTransform.lossyScale); }
		}

		// As in Unity, a new parent keeps the world position and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				attach(value);
				position = p;
				localScale = value == null ? s : divide(s, value.lossyScale);
			}
		}

		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string name) { return children.Find(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }

		internal void attach(Transform p) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (p != null) {
				p.children.Add(this);
			}
		}

		static Vector3 divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		Material instance;
		// Each renderer has its own material, as Renderer.material gives in Unity.
		public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }
	}

	public class MeshRenderer : Renderer {
	}

	public class ParticleRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	// One orthographic camera at (0, 0, -10), its view 9.6 units high: the 640x960 design at 100 pixels a unit.
	public class Camera : Behaviour {
		public float orthographicSize = 4.8f;
		static Camera current;

		public static Camera main {
			get {
				// With no camera, one is created here; Unity's Camera.main gives null when no
				// enabled camera carries the MainCamera tag.
				if (!current) {
					GameObject go = new GameObject("Main Camera");
					go.tag = "MainCamera";
					go.persistent = true;
					go.transform.position = new Vector3(0, 0, -10);
					current = go.AddComponent<Camera>();
				}
				return current;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / w + 0.5f) * Screen.width, ((p.y - c.y) / h + 0.5f) * Screen.height, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
		}
	}

	public static class Physics {
		// The nearest enabled BoxCollider under a ray that runs along the camera's view.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (GameObject go in Engine.objects) {
				BoxCollider b = go.GetComponent<BoxCollider>();
				if (b == null || !b.enabled || !go.activeInHierarchy) {
					continue;
				}
				Vector3 s = go.transform.lossyScale, c = go.transform.position + Vector3.Scale(b.center, s), e = Vector3.Scale(b.size, s) * 0.5f;
				float d = c.z - Mathf.Abs(e.z) - ray.origin.z;
				if (Mathf.Abs(ray.origin.x - c.x) <= Mathf.Abs(e.x) && Mathf.Abs(ray.origin.y - c.y) <= Mathf.Abs(e.y) && d >= 0 && d < hitInfo.distance) {
					hitInfo = new RaycastHit { collider = b, distance = d };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
