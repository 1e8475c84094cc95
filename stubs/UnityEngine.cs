// Stand-in for the Unity engine, not Unity itself: only the members that the game's scripts and its
// start (example/) call, with a plain frame loop (Engine) that the start runs one frame at a time.
// What a player would see or hear is printed, a line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The loaded scene's objects and coroutines, and the frame loop, 60 frames to the second. Scenes
	/// have no files: the start registers a builder for each scene name.
	/// </summary>
	public static class Engine {

		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static string nextScene;
		static bool building;
		static List<Routine> routines = new List<Routine>();
		static int frameCount;

		class Routine {
			public IEnumerator routine;
			public float time;
			public int frame;
		}

		public static void Load(string name){
			objects = new List<GameObject>();
			routines.Clear();
			nextScene = null;
			Console.WriteLine("scene " + name);
			building = true;
			scenes[name]();
			building = false;
		}

		public static void Frame(){
			frameCount++;
			Time.deltaTime = 1f / 60;
			Time.time += Time.deltaTime;
			var behaviours = Active<MonoBehaviour>().ToList();
			foreach (var b in behaviours) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call(b, "Start");
				}
			}
			// Triggers: circles in x and y; radius 0 touches nothing.
			var colliders = Active<CapsuleCollider>().ToList();
			foreach (var a in colliders) {
				foreach (var b in colliders) {
					if (a != b && a.radius > 0 && b.radius > 0 && Touches(a, a.radius + b.radius, b.transform.position)) {
						foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) {
							Call(m, "OnTriggerStay", b);
						}
					}
				}
			}
			foreach (var b in behaviours) {
				if (b.gameObject.activeInHierarchy) {
					Call(b, "Update");
				}
			}
			foreach (var r in routines.ToList()) {
				if (r.frame < frameCount && Time.time + 0.001f >= r.time) {
					routines.Remove(r);
					Step(r.routine);
				}
			}
			Input.wasHeld = Input.button;
			if (nextScene != null) {
				Load(nextScene);
			}
		}

		internal static void Step(IEnumerator routine){
			if (routine.MoveNext()) {
				var wait = routine.Current as WaitForSeconds;
				routines.Add(new Routine { routine = routine, time = Time.time + (wait == null ? 0 : wait.seconds), frame = frameCount });
			}
		}

		internal static IEnumerable<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();

		internal static bool Touches(Component c, float radius, Vector2 point){
			float x = c.transform.position.x - point.x, y = c.transform.position.y - point.y;
			return radius > 0 && x * x + y * y < radius * radius;
		}

		internal static void Print(string line){
			if (!building) {
				Console.WriteLine(line);
			}
		}

		// Start, Update and OnTriggerStay are private in the scripts, so they are found by name.
		static void Call(object target, string method, params object[] args) =>
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
	}

	public class GameObject {

		public string name, tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value){
			if (value != activeSelf) {
				activeSelf = value;
				Engine.Print((value ? "show " : "hide ") + (transform.parent == null ? "" : transform.parent.name + "/") + name);
			}
		}

		public T AddComponent<T>() where T : Component, new(){
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component {

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public string name {
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {

		internal bool started;

		/// <summary>
		/// Runs to the first yield now; WaitForSeconds goes on once that much game time has passed,
		/// null on the next frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
	}

	/// <summary>
	/// Position only: nothing rotates or scales, so directions pass unchanged.
	/// </summary>
	public class Transform : Component {

		public Transform parent;
		public Vector3 localPosition;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform FindChild(string name) => Engine.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform;

		public Vector3 TransformDirection(Vector3 direction) => direction;

		public Vector3 InverseTransformDirection(Vector3 direction) => direction;
	}

	public struct Vector2 {

		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		// Equal once the gap is negligibly small, so an eased move comes to rest.
		public static bool operator ==(Vector3 a, Vector3 b){
			var d = a - b;
			return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		public override bool Equals(object other) => other is Vector3 v && this == v;

		public override int GetHashCode() => 0;
	}

	public static class Time {
		public static float deltaTime, time;
	}

	/// <summary>
	/// One mouse button, "Fire1"; the start sets the pointer and the button.
	/// </summary>
	public static class Input {

		public static Vector3 mousePosition;
		public static bool button;
		internal static bool wasHeld;

		public static bool GetButtonDown(string buttonName) => button && !wasHeld;

		public static bool GetButton(string buttonName) => button;
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	/// <summary>
	/// Orthographic, looking along z.
	/// </summary>
	public class Camera : Component {

		public float orthographicSize = 5;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();

		float unitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 point) =>
			transform.position + new Vector3((point.x - Screen.width / 2f) * unitsPerPixel, (point.y - Screen.height / 2f) * unitsPerPixel, point.z);

		public Vector3 WorldToScreenPoint(Vector3 point){
			var d = point - transform.position;
			return new Vector3(d.x / unitsPerPixel + Screen.width / 2f, d.y / unitsPerPixel + Screen.height / 2f, d.z);
		}

		public Ray ScreenPointToRay(Vector3 point) => new Ray { origin = ScreenToWorldPoint(point) };
	}

	public struct Ray {
		public Vector3 origin;
	}

	public class Collider : Component {
	}

	public class CapsuleCollider : Collider {
		public float radius;
	}

	/// <summary>
	/// The 2D collider of the buttons.
	/// </summary>
	public class CircleCollider2D : Component {
		public float radius;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public struct RaycastHit2D {
		public Transform transform;
	}

	public static class Physics {

		/// <summary>
		/// Along z from the ray's origin, against active capsule colliders, nearest first.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance){
			var hit = Engine.Active<CapsuleCollider>().Where(c => Engine.Touches(c, c.radius, ray.origin)).OrderBy(c => c.transform.position.z).FirstOrDefault();
			hitInfo = new RaycastHit { transform = hit?.transform };
			return hit != null;
		}
	}

	public static class Physics2D {

		/// <summary>
		/// A point test at origin against active 2D colliders on a layer in layerMask.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => new RaycastHit2D {
			transform = Engine.Active<CircleCollider2D>().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) == 1 && Engine.Touches(c, c.radius, origin))?.transform
		};
	}

	public static class LayerMask {

		// The project's one named layer.
		public static int NameToLayer(string layerName) => layerName == "Buttons" ? 8 : -1;
	}

	public class Renderer : Component {
		public string sortingLayerName;
		public int sortingOrder;
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
	}

	public class TextMesh : Component {

		string value;

		public string text {
			get => value;
			set {
				this.value = value;
				Engine.Print("text " + name + ": " + value);
			}
		}
	}

	/// <summary>
	/// A named placeholder: there is no sound data.
	/// </summary>
	public class AudioClip {

		public readonly string name;

		public AudioClip(string name){
			this.name = name;
		}
	}

	public class AudioSource : Component {

		public void PlayOneShot(AudioClip clip) => Engine.Print("sound " + clip.name);

		public void Stop(){
		}
	}

	public class WaitForSeconds {

		public readonly float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random {

		static readonly System.Random random = new System.Random();

		// The maximum is left out.
		public static int Range(int min, int max) => random.Next(min, max);
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		/// <summary>
		/// The scene is built at the end of the frame.
		/// </summary>
		public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
	}
}
