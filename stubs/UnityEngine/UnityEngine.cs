// A plain stand-in for the Unity engine, which is not rebuilt: only the members the level's scripts
// call, plus what the host needs to set input, time and screen and to run frames. It renders
// nothing and simulates no physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>
		/// Any index other than 0 or 1 gives z here, whereas Unity's indexer throws for an index
		/// outside 0 to 2.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public struct Vector2 {
		public float x, y;
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit { public Collider collider; }
	public struct Touch { public Vector2 position; }
	public enum ForceMode { Impulse }
	public enum PlayMode { StopAll }
	public class Texture { }

	public class Shader {
		public string name;
		/// <summary>
		/// Any name yields a new shader carrying that name, whereas Unity returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material {
		public Shader shader;
		public Texture mainTexture;
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color color) { colors[name] = color; }
		public Color GetColor(string name) { Color color; colors.TryGetValue(name, out color); return color; }
	}

	public class Transform {
		public Vector3 position, localEulerAngles;
		public Transform parent;
	}

	public class GameObject {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name, tag = "Untagged";
		public int layer;
		public Transform transform = new Transform();
		public GameObject(string name) { this.name = name; all.Add(this); }
		public static GameObject Find(string name) { return all.Find(o => o.name == name); }
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.components.Add(component);
			return component;
		}
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }
		public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Renderer : Component { public Material material = new Material(); }
	public class ParticleEmitter : Component { public bool emit; }

	public class Animation : Component {
		public string clip;
		public void Play(string animation, PlayMode mode) { clip = animation; }
	}

	public class AudioSource : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	/// <summary>A box collider: centred on its transform's position.</summary>
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
		public float mass = 1;
		public Vector3 position { get { return transform.position; } }
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * (1 / mass); }
		/// <summary>
		/// The position is set at once here, whereas Unity applies MovePosition during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public class GUITexture : Component {
		public Color color;
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) {
			float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= x && screenPosition.x < x + pixelInset.width
				&& screenPosition.y >= y && screenPosition.y < y + pixelInset.height;
		}
	}

	public class Camera : Component {
		public static Camera main {
			get {
				GameObject o = GameObject.all.Find(g => g.tag == "MainCamera");
				return o == null ? null : o.GetComponent(typeof(Camera)) as Camera;
			}
		}
		public static Camera mainCamera { get { return main; } }
		/// <summary>Perspective with a 60° vertical field of view, looking along +z.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			float k = (float)Math.Tan(Math.PI / 6) / (Screen.height / 2f);
			Ray ray = new Ray { origin = transform.position };
			// The direction is left unnormalised with a z of 1, so Raycast distances count in
			// units of that z, whereas Unity's rays carry a unit-length direction.
			ray.direction = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, 1);
			return ray;
		}
	}

	public static class Physics {
		/// <summary>The nearest collider on a layer in layerMask; hit.collider is null when none is hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			foreach (Collider box in Engine.components.OfType<Collider>()) {
				if ((layerMask & 1 << box.gameObject.layer) == 0)
					continue;
				Vector3 o = ray.origin - box.transform.position;
				float near = 0, far = distance;
				for (int i = 0; i < 3 && near <= far; i++) {
					float d = ray.direction[i], h = box.size[i] / 2;
					if (d == 0) {
						if (Math.Abs(o[i]) > h) near = far + 1;
						continue;
					}
					float t1 = (-h - o[i]) / d, t2 = (h - o[i]) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far) {
					distance = near;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}

	public static class Input {
		public static Vector3 mousePosition;
		/// <summary>Set by the host: whether the left button is held this frame.</summary>
		public static bool mouseButton;
		static bool wasHeld, down;
		/// <summary>
		/// The button number is ignored, so every button reads as the one the host sets, whereas
		/// Unity tracks each button separately.
		/// </summary>
		public static bool GetMouseButton(int button) { return mouseButton; }
		public static bool GetMouseButtonDown(int button) { return down; }
		/// <summary>
		/// An empty touch is returned for any index, whereas Unity throws when the index is not
		/// below Input.touchCount.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch(); }
		internal static void Step() {
			down = mouseButton && !wasHeld;
			wasHeld = mouseButton;
		}
	}

	public static class Time { public static float deltaTime; }
	public static class Screen { public static int width, height; }

	public static class PlayerPrefs {
		static Dictionary<string, float> values = new Dictionary<string, float>();
		public static int GetInt(string key) { return (int)GetFloat(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key) { float value; values.TryGetValue(key, out value); return value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
	}

	public static class Application {
		public static int loadedLevel;
		/// <summary>The level LoadLevel asked for; the next scene is not part of this code.</summary>
		public static string levelAsked;
		public static void LoadLevel(int index) { levelAsked = index.ToString(); }
		public static void LoadLevel(string name) { levelAsked = name; }
	}

	/// <summary>The engine's own part: the scene's objects and the messages of each frame.</summary>
	public static class Engine {
		internal static List<Component> components = new List<Component>();

		/// <summary>Drops every object, as loading a new scene does.</summary>
		public static void Clear() {
			GameObject.all.Clear();
			components.Clear();
			Application.levelAsked = null;
			Input.mouseButton = false;
			Input.Step();
		}

		public static void Awake() {
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				Send(script, "Awake");
		}

		/// <summary>Start before an enabled script's first Update, Update to enabled scripts in
		/// creation order, then OnTriggerStay to the scripts of each trigger that overlaps a collider.</summary>
		public static void Frame() {
			Input.Step();
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) {
				if (!script.enabled)
					continue;
				if (!script.started) {
					script.started = true;
					Send(script, "Start");
				}
				Send(script, "Update");
			}
			List<Collider> colliders = components.OfType<Collider>().ToList();
			// Unity sends OnTriggerStay from its physics step, to the scripts of both colliders
			// and only when one of them has a Rigidbody; here it comes after all Updates, goes to
			// the trigger's scripts only and needs no Rigidbody.
			foreach (Collider trigger in colliders.Where(c => c.isTrigger).ToList())
				foreach (Collider other in colliders)
					if (other != trigger && Overlap(trigger, other))
						foreach (MonoBehaviour script in trigger.gameObject.components.OfType<MonoBehaviour>())
							Send(script, "OnTriggerStay", other);
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 d = a.transform.position - b.transform.position;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(d[i]) >= (a.size[i] + b.size[i]) / 2)
					return false;
			return true;
		}

		static void Send(MonoBehaviour script, string message, params object[] args) {
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(script, args);
		}
	}
}
