// Stand-in for the Unity engine (not Unity's code): objects, components and the object tree,
// written from the calls that the game's scripts make.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int sNextID = 1;
		internal int mID = sNextID++;
		internal bool mDestroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		public int GetInstanceID() { return mID; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = x is null || x.mDestroyed;
			bool yNull = y is null || y.mDestroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !(exists is null) && !exists.mDestroyed; }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && this == null); }
		public override int GetHashCode() { return mID; }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original is GameObject g ? g : ((Component)original).gameObject;
			return Engine.Instantiate(original, go.transform.position, go.transform.rotation);
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is GameObject g ? g : ((Component)target).gameObject;
			// The whole root tree is kept across loads here, even when called on a child, unlike
			// Unity, which applies DontDestroyOnLoad only to root GameObjects and warns otherwise.
			go.transform.root.gameObject.mDontDestroy = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActive = true;
		internal bool mInScene;
		internal bool mDontDestroy;
		Transform mTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, !Engine.MakingPrefabs) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			mInScene = inScene;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (inScene) Engine.sObjects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// Unity 3: each object has its own flag; SetActiveRecursively sets the whole tree.
		public bool active { get { return mActive; } set { Engine.SetActive(this, value); } }

		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(this, state);
			foreach (Transform child in transform) child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.mGameObject = this;
			mComponents.Add(c);
			if (mInScene && mActive && !Engine.sLoading) Engine.Awaken(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in mComponents) if (c is T t && !c.mDestroyed) return t;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in mComponents) if (c.GetType().Name == type && !c.mDestroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list) where T : Component
		{
			if (!go.mActive) return;
			foreach (Component c in go.mComponents) if (c is T t && !c.mDestroyed) list.Add(t);
			foreach (Transform child in go.transform) Collect(child.gameObject, list);
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options); }
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { SendMessageUpwards(methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { Broadcast(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { Broadcast(methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Broadcast(methodName, null, false, options); }

		void SendMessageUpwards(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
			Engine.SendAll(chain, methodName, value, hasValue, options);
		}

		void Broadcast(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			List<GameObject> tree = new List<GameObject>();
			foreach (Transform t in GetComponentsInChildren<Transform>()) tree.Add(t.gameObject);
			Engine.SendAll(tree, methodName, value, hasValue, options);
		}

		public static GameObject Find(string name)
		{
			// Only exact whole names match here, unlike Unity, which treats a name containing '/'
			// as a path through the hierarchy.
			foreach (GameObject go in Engine.sObjects) if (go.mActive && go.name == name) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null here, unlike Unity, which throws for a tag not
			// declared in its tag manager.
			foreach (GameObject go in Engine.sObjects) if (go.mActive && go.tag == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.sObjects) if (go.mActive && go.tag == tag) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken;

		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public Animation animation { get { return mGameObject.animation; } }
		public AudioSource audio { get { return mGameObject.audio; } }
		public Camera camera { get { return mGameObject.camera; } }
		public Collider collider { get { return mGameObject.collider; } }
		public GUIText guiText { get { return mGameObject.guiText; } }
		public GUITexture guiTexture { get { return mGameObject.guiTexture; } }
		public ParticleEmitter particleEmitter { get { return mGameObject.GetComponent<ParticleEmitter>(); } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return mGameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { mGameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { mGameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { mGameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { mGameObject.BroadcastMessage(methodName); }

		// engine components start their work here (AudioSource.playOnAwake)
		internal virtual void EngineAwake() { }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mAwoken && !mDestroyed && mGameObject.mActive && mGameObject.mInScene)
				{
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool mStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (mParent is object) mParent.mChildren.Remove(this);
				mParent = value;
				if (value is object) value.mChildren.Add(this);
				// Only world position and rotation survive reparenting; localScale stays as it
				// was, unlike Unity, which also changes the local scale to keep the world scale
				// where it can.
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { Transform t = this; while (t.mParent is object) t = t.mParent; return t; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }

		public Transform FindChild(string name)
		{
			foreach (Transform c in mChildren) if (c.name == name && !c.mGameObject.mDestroyed) return c;
			return null;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(mChildren).GetEnumerator(); }

		Vector3 LossyScale() { Vector3 s = localScale; for (Transform t = mParent; t is object; t = t.mParent) s = Vector3.Scale(s, t.localScale); return s; }

		public Vector3 position
		{
			get { return mParent is null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent is null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(LossyScale(), p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = LossyScale();
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0 ? l.x / s.x : 0, s.y != 0 ? l.y / s.y : 0, s.z != 0 ? l.z / s.z : 0);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}
	}
}
