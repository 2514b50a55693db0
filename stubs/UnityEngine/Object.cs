// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: objects, components and the
// scripts' lifecycle as Unity gives them, driven frame by frame by the host through Host. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object compares equal to null and counts as false.
		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b) { return IsNull (a) || IsNull (b) ? IsNull (a) && IsNull (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return ReferenceEquals (this, other); }
		public override int GetHashCode () { return RuntimeHelpers.GetHashCode (this); }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { Host.ScheduleDestroy (obj, t); }
		public static Object Instantiate (Object original) { return Host.Instantiate (original); }
		/// <summary>
		/// Given a child, this stub marks that child's root to be kept, whereas Unity's
		/// DontDestroyOnLoad works only on root objects or their components.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) { (target as GameObject ?? ((Component)target).gameObject).transform.root.gameObject.keep = true; }
		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T> ().FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return Host.Live<T> ().ToArray (); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool keep;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name)
		{
			this.name = name;
			components.Add (new Transform { go = this });
			Host.world.Add (this);
		}

		public bool activeSelf { get; internal set; } = true;
		internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Transform transform { get { return (Transform)components[0]; } }

		public void SetActive (bool value)
		{
			activeSelf = value;
			Host.Awaken (this);
		}

		public bool CompareTag (string t) { return tag == t; }

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			Host.Attach (this, component);
			return component;
		}

		public T GetComponent<T> () where T : class { return GetComponents<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () where T : class { return components.Where (c => !c.destroyed).OfType<T> ().ToArray (); }
		public T GetComponentInChildren<T> () where T : class { return GetComponentsInChildren<T> ().FirstOrDefault (); }
		/// <summary>
		/// Tree() also walks inactive children, so this returns their components too, unlike Unity,
		/// whose GetComponentsInChildren without an argument leaves out inactive objects.
		/// </summary>
		public T[] GetComponentsInChildren<T> () where T : class { return Tree ().SelectMany (g => g.GetComponents<T> ()).ToArray (); }

		// This object first, then its children, depth first.
		internal IEnumerable<GameObject> Tree ()
		{
			return new[] { this }.Concat (transform.children.ToArray ().SelectMany (t => t.gameObject.Tree ()));
		}

		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour> ())
				Host.Call (script, methodName, value);
		}

		public static GameObject Find (string name)
		{
			return Host.world.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag (string t) { return go.CompareTag (t); }
		public T GetComponent<T> () where T : class { return go.GetComponent<T> (); }
		public T[] GetComponents<T> () where T : class { return go.GetComponents<T> (); }
		public T GetComponentInChildren<T> () where T : class { return go.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : class { return go.GetComponentsInChildren<T> (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value) { return Host.StartCoroutine (this, (IEnumerator)Host.Call (this, methodName, value), methodName); }
		public void StopCoroutine (string methodName) { Host.StopCoroutine (this, methodName); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Host.InvokeRepeating (this, methodName, time, repeatRate); }
		public void CancelInvoke (string methodName) { Host.CancelInvoke (this, methodName); }
		public static void print (object message) { Debug.Log (message); }
	}

	public enum Space { World, Self }

	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Reparent (value);
				position = p;
				rotation = r;
			}
		}

		internal void Reparent (Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
		}

		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		/// <summary>
		/// These transforms have no scale, unlike Unity, where a world position also applies each
		/// parent's scale.
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		/// <summary>
		/// Matches only a direct child's exact name, unlike Unity's Find and FindChild, which also
		/// take a slash-separated path.
		/// </summary>
		public Transform FindChild (string name) { return children.FirstOrDefault (c => c.name == name); }

		public void Translate (Vector3 translation) { Translate (translation, Space.Self); }
		public void Translate (Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : rotation * translation; }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis (angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt (Vector3 worldPosition)
		{
			if (worldPosition != position)
				rotation = Quaternion.LookRotation (worldPosition - position);
		}
	}
}
