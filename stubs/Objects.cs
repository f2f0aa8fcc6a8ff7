// Stand-in for the Unity engine's objects and components: Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour, and the built-in components and assets that the game's
// scripts use. Plain: no renderer, no real sound; the frame loop and physics are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>False for null and for destroyed objects, as in Unity.</summary>
		public static implicit operator bool(Object o) => Alive(o);

		internal static bool Alive(Object o) => !(o is null) && !o.destroyed && !(o is Component c && c.gameObject is null);

		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other && this == other;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => $"{name} ({GetType().Name})";
		internal Object Copy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here; passing a component throws the null-object
			// ArgumentException, whereas Unity clones the component's GameObject and returns the
			// matching component.
			var go = original as GameObject ?? throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject clone = Engine.Clone(go);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Awaken();
			return clone;
		}

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, Time.time + t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

		public static Object FindObjectOfType(Type type) =>
			Engine.Components<Component>().FirstOrDefault(type.IsInstanceOfType);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept, prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Engine.Awaken();
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!Engine.building && !prefab) Engine.Awaken();
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public bool CompareTag(string t) => tag == t;
		public void SendMessage(string methodName) => Engine.Send(this, methodName, Engine.NoArgument);
		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value);
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		/// <summary>
		/// Only the getter is overridden, so setting a component's name writes the base field and
		/// leaves the GameObject's name unchanged; in Unity it renames the GameObject.
		/// </summary>
		public override string name => gameObject.name;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
	}

	/// <summary>A position and rotation, relative to the parent when the host gives one.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set { Vector3 p = position; Quaternion r = rotation; parentTransform = value; position = p; rotation = r; }
		}

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parent is null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		/// <summary>
		/// Read-only here; Unity's Transform.eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		/// <summary>
		/// No scale is modelled, so points map by position and rotation only; Unity's
		/// TransformPoint also applies the transform's scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
		public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

		public void Rotate(float x, float y, float z, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(x, y, z);
			rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
		}
	}

	public class Rigidbody : Component
	{
		internal Vector3 force;
		public Vector3 velocity, centerOfMass, inertiaTensor;
		public Quaternion inertiaTensorRotation;
		public float mass = 1, drag;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void AddRelativeForce(float x, float y, float z) => force += transform.rotation * new Vector3(x, y, z);
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;
	}

	/// <summary>A box around the transform's position; size is the host's value.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
	}

	/// <summary>The physics step works out rpm and the ground hit from the car's rigidbody.</summary>
	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque, steerAngle, rpm;
		public WheelHit groundHit;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = groundHit;
			return groundHit.collider;
		}
	}

	/// <summary>Its velocity is how far the host moved it in the last physics step.</summary>
	public class CharacterController : Collider
	{
		internal Vector3 lastPosition;
		public Vector3 velocity { get; internal set; }
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class Renderer : Component
	{
		Material shared;
		/// <summary>
		/// Returns the assigned instance with no copy, so renderers given the same Material share
		/// its changes; Unity's material getter gives each renderer its own instance.
		/// </summary>
		public Material material { get => shared ??= new Material(); set => shared = value; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
		public void SetTextureScale(string name, Vector2 scale) => scales[name] = scale;
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
		public Vector2 GetTextureScale(string name) => scales.TryGetValue(name, out var v) ? v : new Vector2(1, 1);
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		/// <summary>
		/// A plain array field, so edits to it take effect at once; Unity's triangles getter
		/// returns a copy that must be assigned back.
		/// </summary>
		public int[] triangles = new int[0];
		public Vector2[] uv, uv2;

		/// <summary>A copy, as in Unity: changes show only once assigned back.</summary>
		public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }

		/// <summary>No renderer, so no normals to light.</summary>
		public void RecalculateNormals() { }
	}

	/// <summary>No sound: playing prints an audio line.</summary>
	public class AudioSource : Behaviour
	{
		float vol = 1;
		public AudioClip clip;
		/// <summary>
		/// isPlaying is a writable field that stays true after Play until Stop is called, since no
		/// clip plays out; in Unity it is read-only and turns false when a non-looping clip ends.
		/// </summary>
		public bool loop, isPlaying;
		public float volume { get => vol; set => vol = Mathf.Clamp(value, 0, 1); }

		public void Play() { isPlaying = true; Engine.Print($"audio: play {clip?.name} volume {volume:0.###}"); }
		public void Stop() { isPlaying = false; Engine.Print($"audio: stop {clip?.name} volume {volume:0.###}"); }
		public void PlayOneShot(AudioClip oneShot) => Engine.Print($"audio: one-shot {oneShot?.name} volume {volume:0.###}");
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public Font font;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" },
			button = new GUIStyle { name = "button" }, window = new GUIStyle { name = "window" };
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public enum HideFlags { DontSave = 52 }
	public enum Space { Self = 1 }
	public enum ScaleMode { ScaleToFit = 2 }
	public enum RuntimePlatform { Android = 11 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public sealed class HideInInspector : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
