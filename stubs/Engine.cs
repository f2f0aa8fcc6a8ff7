// Stand-in for the Unity engine's runtime: the frame loop, messages, coroutines, a plain physics
// step, raycasts, and the static services (Time, Input, Screen, Application, PlayerPrefs, Debug,
// Gizmos, Physics). Engine is the host API that the example and the tests drive; the rest keeps
// Unity's names and signatures. Plain: no renderer, no real physics, no real sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public static class Engine
	{
		class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float until; public Coroutine handle; }
		class Contact { public Collider a, b, part; }

		internal static readonly object NoArgument = new object();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly List<Contact> contacts = new List<Contact>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static AsyncOperation loading;
		internal static string pendingLevel;
		internal static bool building;

		/// <summary>Builds the named scene's objects; the example sets it.</summary>
		public static Action<string> SceneBuilder;
		public static TextWriter Output = Console.Out;
		/// <summary>Every line printed since the last Reset.</summary>
		public static readonly List<string> Lines = new List<string>();
		/// <summary>What the last frame's OnGUI calls drew: Kind name "text" x,y wxh.</summary>
		public static readonly List<string> Gui = new List<string>();
		public static bool Quit;

		public static void Print(string line)
		{
			Lines.Add(line);
			Output?.WriteLine(line);
		}

		/// <summary>Forgets every object, preference, input and time: a fresh start of the program.</summary>
		public static void Reset()
		{
			objects.Clear(); routines.Clear(); destroys.Clear(); contacts.Clear(); Lines.Clear(); Gui.Clear();
			PlayerPrefs.values.Clear();
			Time.time = 0; Time.timeScale = 1;
			Input.Clear(); Input.axes.Clear();
			Screen.SetResolution(1024, 768, true);
			UnityEngine.Random.source = new System.Random(1);
			pendingLevel = null; loading = null; Quit = false;
		}

		/// <summary>Every object of the scene with that name, active or not.</summary>
		public static IEnumerable<GameObject> Named(string name) => objects.Where(g => g.name == name).ToArray();

		internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(g => g.activeInHierarchy);

		internal static IEnumerable<T> Components<T>() => Live().SelectMany(g => g.components.ToArray()).OfType<T>();

		static IEnumerable<MonoBehaviour> Behaviours() =>
			Components<MonoBehaviour>().Where(b => b.enabled && b.gameObject && b.gameObject.activeInHierarchy);

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls the named method if the component has one; an exception is printed and the frame goes on.</summary>
		static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 || arg == NoArgument ? null : new[] { arg });
				if (result is IEnumerator e && c is MonoBehaviour b) StartCoroutine(b, e);
			}
			catch (TargetInvocationException e)
			{
				Print($"exception: {e.InnerException.GetType().Name}: {e.InnerException.Message} in {c.GetType().Name}.{name}");
			}
			return true;
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, name, NoArgument);
		}

		/// <summary>Calls the named method on every component of the object; true if one had it.</summary>
		static bool Deliver(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray()) received |= Call(c, name, arg);
			return received;
		}

		internal static void Send(GameObject go, string name, object arg)
		{
			if (go.destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (!Deliver(go, name, arg)) Print($"SendMessage {name} has no receiver!");
		}

		/// <summary>Awake for every behaviour of an active object that has not had it.</summary>
		public static void Awaken()
		{
			foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => !b.awoken))
			{
				b.awoken = true;
				Call(b, "Awake", NoArgument);
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && !b.started))
			{
				b.started = true;
				Call(b, "Start", NoArgument);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body, handle = new Coroutine() };
			Step(r);
			return r.handle;
		}

		static void Step(Routine r)
		{
			routines.Remove(r);
			try
			{
				if (!r.body.MoveNext()) { r.handle.done = true; return; }
			}
			catch (Exception e)
			{
				Print($"exception: {e.GetType().Name}: {e.Message} in {r.owner.GetType().Name} coroutine");
				return;
			}
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
			routines.Add(r);
		}

		static void Resume(bool fixedStep)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner.gameObject || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				bool due = r.wait is WaitForFixedUpdate ? fixedStep
					: !fixedStep && (r.wait is WaitForSeconds ? Time.time >= r.until
						: r.wait is AsyncOperation op ? op.isDone
						: r.wait is Coroutine c ? c.done : true);
				if (due) Step(r);
			}
		}

		/// <summary>One frame: a fixed step, Start/Update, coroutines, LateUpdate, OnGUI, due destroys, a level load.</summary>
		public static void Frame()
		{
			// Each frame lasts exactly fixedDeltaTime × timeScale and has at most one fixed step.
			// In Unity, frame time is measured, and FixedUpdate runs as many times as the elapsed
			// time needs.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			if (Time.timeScale > 0) FixedStep();
			RunStarts();
			CallAll("Update");
			Resume(false);
			CallAll("LateUpdate");
			Gui.Clear();
			foreach (MonoBehaviour b in Behaviours())
			{
				GUI.Begin();
				Call(b, "OnGUI", NoArgument);
			}
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
			Input.Clear();
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		static void FixedStep()
		{
			float dt = Time.fixedDeltaTime;
			foreach (CharacterController cc in Components<CharacterController>())
			{
				cc.velocity = (cc.transform.position - cc.lastPosition) / dt;
				cc.lastPosition = cc.transform.position;
			}
			CallAll("FixedUpdate");
			ILookup<Rigidbody, WheelCollider> wheels = Components<WheelCollider>().ToLookup(w => w.attachedRigidbody);
			foreach (Rigidbody rb in Components<Rigidbody>())
			{
				WheelCollider[] own = wheels[rb].ToArray();
				foreach (WheelCollider w in own) rb.force += w.transform.forward * (w.motorTorque / w.radius);
				if (own.Length > 0)
				{
					// Steered wheels that grip turn the car and its velocity, as on a 2.5 m wheelbase.
					float steer = own.Average(w => w.steerAngle) * Mathf.Deg2Rad;
					Quaternion turn = Quaternion.Euler(0, Vector3.Dot(rb.velocity, rb.transform.forward) * (float)Math.Tan(steer) / 2.5f * dt * Mathf.Rad2Deg, 0);
					rb.transform.rotation = turn * rb.transform.rotation;
					rb.velocity = turn * rb.velocity;
				}
				// Bodies are never pushed apart here, unlike Unity's solver; contacts arise only
				// from Engine.Collide.
				rb.velocity = (rb.velocity + rb.force * (dt / rb.mass)) * Mathf.Clamp(1 - rb.drag * dt, 0, 1);
				rb.force = Vector3.zero;
				RigidbodyConstraints c = rb.constraints;
				if ((c & RigidbodyConstraints.FreezePositionX) != 0) rb.velocity.x = 0;
				if ((c & RigidbodyConstraints.FreezePositionY) != 0) rb.velocity.y = 0;
				if ((c & RigidbodyConstraints.FreezePositionZ) != 0) rb.velocity.z = 0;
				rb.position += rb.velocity * dt;
				foreach (WheelCollider w in own)
				{
					w.rpm = Vector3.Dot(rb.velocity, w.transform.forward) / (2 * Mathf.PI * w.radius) * 60;
					w.groundHit.sidewaysSlip = Vector3.Dot(rb.velocity, w.transform.rotation * Quaternion.Euler(0, w.steerAngle, 0) * Vector3.right);
					w.groundHit.point = w.transform.position - w.transform.up * w.radius;
				}
			}
			foreach (Contact c in contacts.ToArray()) Touch(c, "OnCollisionStay");
			Resume(true);
		}

		internal static void Destroy(Object obj, float at)
		{
			if (!(obj is null)) destroys.Add((obj, at));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray()) Call(b, "OnDestroy", NoArgument);
				objects.Remove(go);
				contacts.RemoveAll(c => c.a.gameObject == go || c.b.gameObject == go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", NoArgument);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		internal static GameObject Clone(GameObject original)
		{
			var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				var copy = (Component)c.Copy();
				copy.gameObject = clone;
				if (copy is MonoBehaviour b) b.awoken = b.started = false;
				clone.components.Add(copy);
			}
			return clone;
		}

		/// <summary>Keeps the object out of the scene, to be cloned by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			objects.Remove(go);
			go.prefab = true;
			return go;
		}

		/// <summary>Destroys all but the kept objects, builds the scene, and wakes it.</summary>
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.Where(g => !g.kept).ToArray()) DestroyNow(go);
			building = true;
			try { SceneBuilder?.Invoke(name); }
			finally { building = false; }
			Application.loadedLevelName = name;
			if (loading != null) loading.isDone = true;
			loading = null;
			Print("scene: " + name);
			Awaken();
		}

		internal static AsyncOperation RequestLoad(string name)
		{
			pendingLevel = name;
			return loading = new AsyncOperation();
		}

		public static void Click(float x, float y) => Input.click = new Vector2(x, y);
		public static void Key(KeyCode key) => Input.key = key;
		public static void Touch(UnityEngine.Touch touch) => Input.touchList = new[] { touch };
		public static void SetAxis(string name, float value) => Input.axes[name] = value;

		/// <summary>B enters (or leaves) A's trigger: both objects hear of it.</summary>
		public static void Trigger(GameObject a, GameObject b, bool enter)
		{
			string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
			Deliver(a, message, b.collider);
			Deliver(b, message, a.collider);
		}

		/// <summary>A collides with B, the contact on A's part: enter now, and stay on every physics step until Separate.</summary>
		public static void Collide(GameObject a, GameObject b, GameObject part)
		{
			var contact = new Contact { a = a.collider, b = b.collider, part = (part ?? a).collider };
			Touch(contact, "OnCollisionEnter");
			Touch(contact, "OnCollisionStay");
			contacts.Add(contact);
		}

		public static void Separate(GameObject a, GameObject b) => contacts.RemoveAll(c => c.a.gameObject == a && c.b.gameObject == b);

		static void Touch(Contact c, string message)
		{
			var toA = new Collision { collider = c.b, contacts = new[] { new ContactPoint { thisCollider = c.part } } };
			var toB = new Collision { collider = c.part, contacts = new[] { new ContactPoint { thisCollider = c.b } } };
			Deliver(c.a.gameObject, message, toA);
			Deliver(c.b.gameObject, message, toB);
		}

		public static void DrawGizmos()
		{
			CallAll("OnDrawGizmos");
			CallAll("OnDrawGizmosSelected");
		}

		public static string Prefs() => string.Join("\n", PlayerPrefs.values.Select(p => $"{p.Key} = {p.Value}"));
	}
}

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This is fixed at 0.02 and read-only. Unity's default is also 0.02, but there it can be
		/// set.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float timeScale = 1;
	}

	/// <summary>
	/// Only None and Escape exist, unlike Unity's full key list. Parsing any other key name fails.
	/// </summary>
	public enum KeyCode { None, Escape = 27 }
	/// <summary>
	/// Unity's Stationary = 2 is absent, so this stub never reports a touch as stationary.
	/// </summary>
	public enum TouchPhase { Began, Moved, Ended = 3, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	/// <summary>Input for the next frame only, but for the axes, which stay as last set.</summary>
	public static class Input
	{
		internal static KeyCode key;
		internal static Vector2? click;
		internal static Touch[] touchList = new Touch[0];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Clear() { key = KeyCode.None; click = null; touchList = new Touch[0]; }
		public static bool GetKeyDown(KeyCode k) => k != KeyCode.None && key == k;
		/// <summary>
		/// This returns true in the same frame as the key press. Unity reports a key release only
		/// in the frame the key goes up.
		/// </summary>
		public static bool GetKeyUp(KeyCode k) => GetKeyDown(k);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static int touchCount => touchList.Length;
		public static Touch[] touches => touchList;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		/// <summary>
		/// The fullscreen argument is ignored.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Application
	{
		/// <summary>
		/// This always reports Android, whatever machine it runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) => UnityStandIn.Engine.RequestLoad(name);
		public static AsyncOperation LoadLevelAsync(string name) => UnityStandIn.Engine.RequestLoad(name);
		public static void OpenURL(string url) => UnityStandIn.Engine.Print("url: " + url);

		public static void Quit()
		{
			UnityStandIn.Engine.Quit = true;
			UnityStandIn.Engine.Print("quit");
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => UnityStandIn.Engine.Print("log: " + message);
		/// <summary>
		/// The body is empty; Unity would draw the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	/// <summary>Prints what is drawn, when the host asks for gizmos.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawIcon(Vector3 center, string name) => UnityStandIn.Engine.Print($"gizmo: icon {name} at {center}");
		public static void DrawLine(Vector3 from, Vector3 to) => UnityStandIn.Engine.Print($"gizmo: line {from} to {to} {color}");
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
			Raycast(origin, direction, out _, maxDistance, layerMask);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
			Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

		/// <summary>The nearest collider box that the ray enters within the distance; a ray starting inside a box misses it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in UnityStandIn.Engine.Live().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider>())
			{
				// Each collider is treated as an axis-aligned box around its object's position,
				// ignoring rotation. Unity uses the collider's real shape and orientation.
				Vector3 min = c.transform.position - c.size / 2, max = c.transform.position + c.size / 2;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
					if (Math.Abs(v) < 1e-6f) { if (o < lo || o > hi) exit = -1; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); axis = i; }
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (axis < 0 || enter > exit || enter < 0 || enter > best) continue;
				best = enter;
				found = true;
				float s = -Math.Sign(axis == 0 ? d.x : axis == 1 ? d.y : d.z);
				hitInfo = new RaycastHit { collider = c, point = origin + d * enter,
					normal = axis == 0 ? new Vector3(s, 0, 0) : axis == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s) };
			}
			return found;
		}
	}
}
