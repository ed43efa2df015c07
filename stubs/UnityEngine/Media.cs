// Stand-in for the Unity engine (not Unity's code): animation and sound timed by their clips'
// lengths (nothing moves on a screen, no sound comes out); physics values with no simulation
// (the host reports collisions); cameras, particles and Resources.Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Clips and sounds only count time against their lengths, and physics, camera, particle and
	/// resource calls return simple values from transforms or files rather than Unity's simulated
	/// results.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		internal AnimationClip mClip;
		internal bool mEnabled;
		public string name { get; set; }
		public float speed { get; set; } = 1.0f;
		public float time { get; set; }
		public float length { get { return mClip.length; } }
		public WrapMode wrapMode { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] mClips = new AnimationClip[0];
		public WrapMode wrapMode;
		[NonSerialized] List<AnimationState> mStates;

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationClip[] list = new AnimationClip[mClips.Length + 1];
			mClips.CopyTo(list, 0);
			list[mClips.Length] = clip;
			mClips = list;
			if (this.clip == null) this.clip = clip;
			mStates = null;
		}

		List<AnimationState> States()
		{
			if (mStates != null) return mStates;
			mStates = new List<AnimationState>();
			foreach (AnimationClip c in mClips) mStates.Add(new AnimationState { mClip = c, name = c.name, wrapMode = c.wrapMode });
			return mStates;
		}

		public IEnumerator GetEnumerator() { return States().GetEnumerator(); }

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState state = States().Find(s => s.name == animation);
			if (state == null) return false;
			foreach (AnimationState s in States()) if (s != state) { s.mEnabled = false; s.time = 0; }
			state.mEnabled = true;
			return true;
		}

		public bool isPlaying { get { return States().Exists(s => s.mEnabled); } }

		public bool IsPlaying(string name) { return States().Exists(s => s.mEnabled && s.name == name); }

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in States())
			{
				if (!s.mEnabled) continue;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				s.time += deltaTime * s.speed;
				bool past = s.speed > 0 ? s.time >= s.length : s.speed < 0 && s.time <= 0;
				if (!past) continue;
				if (mode == WrapMode.Loop && s.length > 0)
				{
					s.time = s.speed > 0 ? s.time - s.length : s.time + s.length;
				}
				else
				{
					s.mEnabled = false;
					s.time = 0;
				}
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public float pitch = 1.0f;
		public bool loop;
		public bool playOnAwake;
		[NonSerialized] float mRemaining;
		[NonSerialized] float mOneShotRemaining;
		[NonSerialized] bool mPlaying;

		internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }

		public bool isPlaying { get { return mPlaying || mOneShotRemaining > 0; } }

		/// <summary>
		/// Playback time here is the clip length whatever pitch is set to, unlike Unity, where
		/// pitch changes playback speed.
		/// </summary>
		public void Play() { mPlaying = clip != null; mRemaining = clip == null ? 0 : clip.length; }
		public void PlayOneShot(AudioClip clip) { if (clip != null) mOneShotRemaining = Math.Max(mOneShotRemaining, clip.length); }
		public void Stop() { mPlaying = false; mOneShotRemaining = 0; }
		public void Pause() { mPlaying = false; }

		internal void Advance(float seconds)
		{
			mOneShotRemaining -= seconds;
			if (!mPlaying || loop) return;
			mRemaining -= seconds;
			if (mRemaining <= 0) mPlaying = false;
		}
	}

	public class PhysicMaterial : Object { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1.0f;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// Gives the transform position, unlike Unity, which adds the body's centre-of-mass offset.
		/// </summary>
		public Vector3 worldCenterOfMass { get { return transform.position; } }
		public void MovePosition(Vector3 position) { transform.position = position; }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude > explosionRadius) return;
			// The full explosionForce / mass is added at any distance within the radius, unlike
			// Unity, where the force falls off toward explosionRadius.
			velocity = velocity + away.normalized * (explosionForce / mass);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
	}

	public class BoxCollider : Collider { public Vector3 size = Vector3.one; }

	public class MeshCollider : Collider { public bool convex; }

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
	}

	// what the host reports as a physics engine would
	public class Collision
	{
		public GameObject gameObject { get; set; }
		public Rigidbody rigidbody { get; set; }
		public ContactPoint[] contacts { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;
		public RenderTexture targetTexture;

		// plain: one world unit a tenth of the view, the camera's position at the centre
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			// Rotation and fieldOfView are ignored, unlike Unity's perspective projection.
			Vector3 d = position - transform.position;
			return new Vector3(0.5f + d.x / 10.0f, 0.5f + d.y / 10.0f, d.z);
		}
	}

	public struct Particle
	{
		public Vector3 position { get; set; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		/// <summary>
		/// Gives one default particle while emit is set and drops any assignment, unlike Unity.
		/// </summary>
		public Particle[] particles { get { return emit ? new Particle[1] : new Particle[0]; } set { } }
	}

	public static class Resources
	{
		static Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();
		static string sRoot;

		// src/Assets/Resources of this checkout, found upwards from the program
		static string Root()
		{
			if (sRoot != null) return sRoot;
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "src", "Assets", "Resources");
				if (Directory.Exists(p)) return sRoot = p;
			}
			return sRoot = "";
		}

		public static Object Load(string path)
		{
			if (sLoaded.TryGetValue(path, out Object o)) return o;
			string file = Path.Combine(Root(), path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".png"))
			{
				byte[] head = new byte[24];
				using (FileStream f = File.OpenRead(file + ".png")) f.Read(head, 0, 24);
				o = new Texture2D(BigEndian(head, 16), BigEndian(head, 20)) { name = name };
			}
			else if (File.Exists(file + ".prefab"))
			{
				bool making = Engine.MakingPrefabs;
				Engine.MakingPrefabs = true;
				// A prefab loads as an empty GameObject with only its name, unlike Unity, which
				// restores the prefab's components and children.
				o = new GameObject(name);
				Engine.MakingPrefabs = making;
			}
			sLoaded[path] = o;
			return o;
		}

		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
	}
}
