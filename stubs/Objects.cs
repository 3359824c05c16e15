// Stand-in for the UnityEngine engine (not the engine itself): objects, components, the transform
// hierarchy and the host's frame loop, only as far as the scripts and the example call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool (Object obj) { return (object)obj != null && !obj.destroyed; }

		/// <summary>Destroys a component, or a GameObject with its components and children.</summary>
		public static void Destroy (Object obj) {
			// Destruction takes effect at once here, with no OnDisable or OnDestroy; Unity defers
			// it to the end of the current frame.
			if (obj is GameObject gameObj) {
				gameObj.transform.parent = null;
				gameObj.Kill();
			} else if (obj is Component component) {
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		bool activeSelf = true;

		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// This only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		/// <summary>
		/// No Awake or OnEnable is called here; Unity calls them at once when the object is active.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() { return (T)Attach(new T()); }

		/// <summary>Adds the script class of that name, as the engine finds it among the loaded assemblies.</summary>
		public Component AddComponent (string className) {
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
			return Attach((Component)Activator.CreateInstance(type));
		}

		Component Attach (Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		/// <summary>Calls the method of that name, private ones too, on each script of this object.</summary>
		public void SendMessage (string methodName, object value = null) {
			// A message that no script handles is ignored here; Unity by default logs an error
			// that it had no receiver.
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) {
				MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null) {
					Engine.Invoke(script, method, method.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			// A tag that was never defined gives an empty array here, unlike Unity, which throws.
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		internal void Kill () {
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Component component in components) component.destroyed = true;
			foreach (Transform child in transform) child.gameObject.Kill();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal bool running { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	/// <summary>Position, rotation and scale relative to the parent; the world values follow the hierarchy.</summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			// This keeps the local values, so the world position and rotation change with the new
			// parent; Unity's parent setter keeps the world pose and recomputes the local one.
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 TransformPoint (Vector3 point) {
			Vector3 p = localPosition + localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			return parent == null ? p : parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			Vector3 p = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }

		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
	}

	/// <summary>
	/// The host's side of the stand-in: the scene, the layer names and one frame of the loop.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<string> layers = new List<string> { "Default" };
		static GameObject mouseOver;

		public static void Reset () {
			objects.Clear();
			layers.RemoveRange(1, layers.Count - 1);
			mouseOver = null;
			Input.mousePosition = new Vector3();
			Input.mouseButtonDown = false;
			GUI.Release();
		}

		/// <summary>
		/// Start for each script not yet started; OnMouseEnter / OnMouseExit when the nearest collider
		/// under the mouse changes, before Update as in the engine; Update for each, then OnGUI.
		/// </summary>
		public static void RunFrame () {
			MonoBehaviour[] scripts = Scripts();
			foreach (MonoBehaviour script in scripts) {
				if (script.running && !script.started) {
					script.started = true;
					Call(script, "Start");
				}
			}
			GameObject underMouse = null;
			RaycastHit hit;
			if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, ~0)) {
				underMouse = hit.collider.gameObject;
			}
			if (underMouse != mouseOver) {
				if (mouseOver) mouseOver.SendMessage("OnMouseExit");
				mouseOver = underMouse;
				if (underMouse) underMouse.SendMessage("OnMouseEnter");
			}
			foreach (MonoBehaviour script in scripts) {
				if (script.running && script.started) Call(script, "Update");
			}
			GUI.BeginFrame();
			// OnGUI runs once a frame here; Unity may call it several times a frame, once per GUI
			// event.
			foreach (MonoBehaviour script in Scripts()) {
				if (script.running && script.started) {
					GUI.matrix = Matrix4x4.identity;
					Call(script, "OnGUI");
				}
			}
			GUI.EndFrame();
		}

		static MonoBehaviour[] Scripts () {
			return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void Call (MonoBehaviour script, string methodName) {
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null) Invoke(script, method, null);
		}

		/// <summary>As in the engine, an exception in a script is logged and the frame goes on.</summary>
		internal static void Invoke (MonoBehaviour script, MethodInfo method, object[] args) {
			try {
				method.Invoke(script, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}
}
