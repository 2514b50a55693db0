// Stand-in for the Unity engine's player loop (namespace UnityEngine): the calls with which the host,
// the example or a test, plays the engine's part: frames, contacts, visibility, input, GUI clicks,
// the platform, resources and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		const double Eps = 1e-4;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public string name;
			public double at;
			public int frame;
		}

		class Repeat
		{
			public MonoBehaviour owner;
			public string name;
			public double at;
			public float rate;
		}

		internal static readonly List<GameObject> world = new List<GameObject> ();
		internal static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject> ();
		static readonly List<(int index, string name, Action build)> scenes = new List<(int, string, Action)> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<Repeat> repeats = new List<Repeat> ();
		static readonly List<(Object target, double at)> destroys = new List<(Object, double)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static double now;
		static int frame;
		internal static string clickedButton;

		/// <summary>The last address Application.OpenURL opened.</summary>
		public static string OpenedUrl;
		/// <summary>How often Resources.UnloadUnusedAssets ran.</summary>
		public static int UnloadedAssets;
		/// <summary>The texts of the GUI boxes drawn in the last frame.</summary>
		public static readonly List<string> GuiBoxes = new List<string> ();

		/// <summary>Empties the world and every engine and SDK state.</summary>
		public static void Reset ()
		{
			foreach (GameObject g in world.ToArray ())
				Kill (g);
			resources.Clear ();
			scenes.Clear ();
			routines.Clear ();
			repeats.Clear ();
			destroys.Clear ();
			PlayerPrefs.DeleteAll ();
			Input.Clear ();
			GuiBoxes.Clear ();
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			OpenedUrl = clickedButton = null;
			UnloadedAssets = 0;
			now = 0;
			Heyzap.HeyzapAds.Reset ();
		}

		/// <summary>One frame of dt seconds, in Unity's order.</summary>
		public static void Frame (float dt = 0.02f)
		{
			// FixedUpdate and the rigid body step run exactly once per frame with this frame's dt,
			// whereas Unity runs them on a fixed timestep, zero or more times a frame.
			frame++;
			now += dt;
			Time.deltaTime = dt;
			DestroyDue ();
			foreach (MonoBehaviour script in Live<MonoBehaviour> ())
				if (!script.started && Runs (script)) {
					script.started = true;
					Call (script, "Start");
				}
			Each ("FixedUpdate");
			foreach (Rigidbody body in Live<Rigidbody> ())
				if (!body.destroyed)
					body.Step (dt);
			Each ("Update");
			RunRoutines ();
			GuiBoxes.Clear ();
			Each ("OnGUI");
			DestroyDue ();
			Input.Clear ();
			clickedButton = null;
		}

		public static void Run (float seconds, float dt = 0.02f)
		{
			double end = now + seconds - Eps;
			while (now < end)
				Frame (dt);
		}

		/// <summary>
		/// Brings two objects into contact, as their enabled colliders meet: collision messages where both
		/// have a solid collider, trigger messages where either has a trigger.
		/// </summary>
		public static void Contact (GameObject a, GameObject b) { Touching (a, b, "Enter"); }
		public static void Separate (GameObject a, GameObject b) { Touching (a, b, "Exit"); }

		/// <summary>
		/// Unlike Unity, neither object needs a Rigidbody for these messages, and contacts come
		/// only from these calls, never from the objects' positions.
		/// </summary>
		static void Touching (GameObject a, GameObject b, string phase)
		{
			Collider[] ca = a.GetComponents<Collider> ().Where (c => c.enabled).ToArray ();
			Collider[] cb = b.GetComponents<Collider> ().Where (c => c.enabled).ToArray ();
			if (ca.Any (c => !c.isTrigger) && cb.Any (c => !c.isTrigger)) {
				Deliver (a, "OnCollision" + phase, new Collision { gameObject = b });
				Deliver (b, "OnCollision" + phase, new Collision { gameObject = a });
			}
			if (ca.Concat (cb).Any (c => c.isTrigger)) {
				Deliver (a, "OnTrigger" + phase, cb.FirstOrDefault ());
				Deliver (b, "OnTrigger" + phase, ca.FirstOrDefault ());
			}
		}

		public static void SetVisible (Renderer renderer, bool visible)
		{
			renderer.isVisible = visible;
			Deliver (renderer.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
		}

		static void Deliver (GameObject g, string message, object argument)
		{
			foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour> ())
				Call (script, message, argument);
		}

		public static void PressKey (KeyCode key) { Input.keys.Add (key); }
		public static void HoldMouseButton (int button) { Input.mouseButtons.Add (button); }
		public static void SetAxis (string axisName, float value) { Input.axes[axisName] = value; }
		public static void SetTouches (params Touch[] touches) { Input.touches = touches; }
		public static void Click (string buttonText) { clickedButton = buttonText; }
		public static void SetPlatform (RuntimePlatform platform) { Application.platform = platform; }

		/// <summary>Makes the object an asset that Resources.Load finds under the path, outside the running scene.</summary>
		public static void RegisterResource (string path, GameObject asset)
		{
			foreach (GameObject g in asset.Tree ())
				world.Remove (g);
			resources[path] = asset;
		}

		public static void RegisterScene (int index, string name, Action build) { scenes.Add ((index, name, build)); }

		/// <summary>
		/// The scene is built within this call, whereas Unity loads it on the next frame. An index
		/// or name with no registered scene still clears the world here, whereas Unity refuses to
		/// load it.
		/// </summary>
		internal static void LoadScene (int index, string name)
		{
			var scene = scenes.FirstOrDefault (s => s.index == index || s.name == name);
			foreach (GameObject g in world.ToArray ())
				if (!g.transform.root.gameObject.keep)
					Kill (g);
			Application.loadedLevel = scene.build == null ? index : scene.index;
			Application.loadedLevelName = scene.build == null ? name ?? "" : scene.name;
			if (scene.build != null)
				scene.build ();
		}

		internal static IEnumerable<T> Live<T> () where T : class
		{
			return world.ToArray ().Where (g => !g.destroyed && g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ());
		}

		static bool Runs (MonoBehaviour script) { return !script.destroyed && script.enabled && script.gameObject.activeInHierarchy; }

		static void Each (string message)
		{
			foreach (MonoBehaviour script in Live<MonoBehaviour> ())
				if (script.started && Runs (script))
					Call (script, message);
		}

		/// <summary>Calls the script's method of that name, public or private, as Unity's messages do, and returns its result.</summary>
		internal static object Call (MonoBehaviour script, string name, params object[] args)
		{
			if (!methods.TryGetValue ((script.GetType (), name), out MethodInfo method)) {
				for (Type t = script.GetType (); method == null && t != typeof (MonoBehaviour); t = t.BaseType)
					method = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (m => m.Name == name);
				methods[(script.GetType (), name)] = method;
			}
			// An exception thrown by a script leaves the whole frame at once, whereas Unity logs
			// it and goes on with the other scripts.
			return method == null ? null : method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : args, null);
		}

		internal static void Attach (GameObject g, Component component)
		{
			component.go = g;
			// Unity's serializer leaves a script's public strings empty and its public arrays with no elements.
			foreach (FieldInfo f in component.GetType ().GetFields ())
				if (f.GetValue (component) == null && (f.FieldType == typeof (string) || f.FieldType.IsArray))
					f.SetValue (component, f.FieldType == typeof (string) ? "" : Array.CreateInstance (f.FieldType.GetElementType (), 0));
			g.components.Add (component);
			Awaken (g);
		}

		/// <summary>Runs Awake once on each script of an active object and its active children.</summary>
		internal static void Awaken (GameObject g)
		{
			if (!g.activeInHierarchy || !world.Contains (g))
				return;
			foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour> ())
				if (!script.awoken) {
					script.awoken = true;
					Call (script, "Awake");
				}
			foreach (Transform child in g.transform.children.ToArray ())
				Awaken (child.gameObject);
		}

		/// <summary>As in Unity, only a routine started by name (name not null) can be stopped by name.</summary>
		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator steps, string name)
		{
			Routine routine = new Routine { owner = owner, steps = steps, name = name };
			routines.Add (routine);
			Advance (routine);
			return new Coroutine ();
		}

		internal static void StopCoroutine (MonoBehaviour owner, string name)
		{
			routines.RemoveAll (r => r.owner == owner && r.name == name);
		}

		static void Advance (Routine routine)
		{
			if (!routine.steps.MoveNext ()) {
				routines.Remove (routine);
				return;
			}
			routine.frame = frame + 1;
			routine.at = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		internal static void InvokeRepeating (MonoBehaviour owner, string name, float time, float rate)
		{
			repeats.Add (new Repeat { owner = owner, name = name, at = now + time, rate = rate });
		}

		internal static void CancelInvoke (MonoBehaviour owner, string name)
		{
			repeats.RemoveAll (r => r.owner == owner && r.name == name);
		}

		static void RunRoutines ()
		{
			routines.RemoveAll (r => !r.owner || !r.owner.gameObject.activeInHierarchy);
			foreach (Routine routine in routines.ToArray ())
				if (routines.Contains (routine) && frame >= routine.frame && now >= routine.at - Eps)
					Advance (routine);
			repeats.RemoveAll (r => !r.owner);
			foreach (Repeat repeat in repeats.ToArray ())
				if (repeats.Contains (repeat) && repeat.owner && now >= repeat.at - Eps) {
					repeat.at += repeat.rate;
					Call (repeat.owner, repeat.name);
				}
		}

		internal static void ScheduleDestroy (Object target, float delay) { destroys.Add ((target, now + delay)); }

		static void DestroyDue ()
		{
			foreach (var d in destroys.ToArray ())
				if (d.at <= now + Eps) {
					destroys.Remove (d);
					if (d.target is GameObject g) {
						g.transform.Reparent (null);
						Kill (g);
					} else if (d.target is Component c) {
						c.destroyed = true;
						c.gameObject.components.Remove (c);
					}
				}
		}

		/// <summary>
		/// The removed scripts get no OnDisable or OnDestroy, unlike in Unity.
		/// </summary>
		static void Kill (GameObject g)
		{
			foreach (GameObject o in g.Tree ()) {
				o.destroyed = true;
				o.components.ForEach (c => c.destroyed = true);
				world.Remove (o);
			}
		}

		/// <summary>
		/// Copies the object's whole hierarchy with every component's fields; a field that points into the
		/// copied hierarchy points at the copy.
		/// </summary>
		internal static Object Instantiate (Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (source, null, copies);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (Component c in copies.Values.OfType<Component> ())
				foreach (FieldInfo f in Fields (c.GetType ())) {
					object value = f.GetValue (c);
					if (value is Object o && copies.TryGetValue (o, out Object mapped))
						f.SetValue (c, mapped);
					else if (value is Object[] array) {
						Array mappedArray = (Array)array.Clone ();
						for (int i = 0; i < array.Length; i++)
							if (array[i] is Object element && copies.TryGetValue (element, out mapped))
								mappedArray.SetValue (mapped, i);
						f.SetValue (c, mappedArray);
					}
				}
			Awaken (copy);
			return copies[original];
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject g = new GameObject (source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			g.transform.Reparent (parent);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			copies[source] = g;
			copies[source.transform] = g.transform;
			foreach (Component c in source.components.Skip (1)) {
				Component n = (Component)RuntimeHelpers.GetUninitializedObject (c.GetType ());
				foreach (FieldInfo f in Fields (c.GetType ()))
					f.SetValue (n, f.GetValue (c));
				n.go = g;
				g.components.Add (n);
				copies[c] = n;
			}
			foreach (Transform child in source.transform.children)
				CopyTree (child.gameObject, g.transform, copies);
			return g;
		}

		static IEnumerable<FieldInfo> Fields (Type type)
		{
			// The engine's own bookkeeping on Component and MonoBehaviour is not copied.
			for (Type t = type; t != typeof (Component); t = t.BaseType)
				if (t != typeof (MonoBehaviour))
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						yield return f;
		}
	}
}
