// Stand-in for the Unity engine's built-in components (namespace UnityEngine): plain holders of their
// values, with a simple rigid body step and no collision solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1, drag, angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
		Vector3 force;

		public void AddForce (Vector3 f) { force += f; }

		// Pushes away from the position, weaker with distance, and not at all beyond the radius.
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude <= explosionRadius)
				force += away.normalized * explosionForce * (1 - away.magnitude / explosionRadius);
		}

		/// <summary>
		/// Only the position constraints are applied and the body never turns, so the
		/// FreezeRotation flags and angularDrag have no effect here, unlike in Unity; there is also
		/// no collision response.
		/// </summary>
		internal void Step (float dt)
		{
			Vector3 f = force;
			force = Vector3.zero;
			if (isKinematic)
				return;
			if (useGravity)
				velocity += new Vector3 (0, -9.81f, 0) * dt;
			velocity = (velocity + f / mass * dt) * Math.Max (0, 1 - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool isVisible { get; internal set; }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	// The host gives an Animation its clips with AddClip; a clip plays until it is stopped.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip> ();
		string playing;

		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying (string name) { return playing == name; }
		public void AddClip (AnimationClip clip, string newName) { clips[newName] = clip; }
		public AnimationClip GetClip (string name) { return clips.TryGetValue (name, out AnimationClip clip) ? clip : null; }
		public void Play () { playing = clips.Keys.FirstOrDefault () ?? ""; }
		public void Play (string animation) { playing = animation; }
		public void CrossFade (string animation) { playing = animation; }
		public void Stop () { playing = null; }
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play sets isPlaying even with no clip, and it stays set until Stop; in Unity a source
		/// without a clip plays nothing, and isPlaying ends when a non-looping clip finishes.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class HideInInspector : Attribute
	{
	}

	public class AndroidJavaObject
	{
	}

	public class Coroutine
	{
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
