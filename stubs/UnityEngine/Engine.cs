// Stand-in for the Unity engine (not Unity's code): the scene, the life cycle of the scripts,
// messages, Instantiate/Destroy, coroutines and level loading. The host (example/) drives it
// through this class: it builds the scenes, feeds input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// --- what the host sets ---
		public static Action<string> SceneLoader;          // builds the named scene
		public static bool MakingPrefabs;                   // new GameObjects stay outside the scene
		public static float FrameSeconds = 1.0f / 30.0f;
		public static string PrefsFolder = ".";
		public static bool QuitRequested;

		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static bool sLoading;
		static List<Object> sToDestroy = new List<Object>();
		static Dictionary<Object, float> sDelayed = new Dictionary<Object, float>();
		static string sPendingLevel;
		static List<Routine> sRoutines = new List<Routine>();
		static Dictionary<(Type, string, bool), MethodInfo> sMethods = new Dictionary<(Type, string, bool), MethodInfo>();

		class Routine
		{
			public MonoBehaviour mOwner;
			public IEnumerator mBody;
			public float mWakeTime;
			public int mWakeFrame;
		}

		public static string LoadedLevel { get; private set; }

		public static IEnumerable<GameObject> Live()
		{
			foreach (GameObject go in sObjects.ToArray()) if (!go.mDestroyed) yield return go;
		}

		// ---------------- scenes ----------------
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (!go.mDestroyed && !go.transform.root.gameObject.mDontDestroy) DestroyNow(go);
			}
			GUI.sItems.Clear();
			GUI.sLastItems.Clear();
			LoadedLevel = name;
			sLoading = true;
			int first = sObjects.Count;
			try { SceneLoader(name); }
			finally { sLoading = false; }
			foreach (GameObject go in sObjects.GetRange(first, sObjects.Count - first).ToArray())
			{
				if (go.mActive && !go.mDestroyed) foreach (Component c in go.mComponents.ToArray()) Awaken(c);
			}
			FlushDestroy();
		}

		internal static void RequestLevel(string name) { sPendingLevel = name; }

		// ---------------- frames ----------------
		public static void Frame()
		{
			Time.sDeltaTime = FrameSeconds * Time.timeScale;
			Time.sTime += Time.sDeltaTime;
			Time.sFrameCount++;

			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.mStarted || !Runs(b)) continue;
				b.mStarted = true;
				object r = Call(b, "Start");
				if (r is IEnumerator e) StartCoroutine(b, e);
			}
			// FixedUpdate runs exactly once per frame here, unlike Unity, which calls it zero or
			// more times per frame on its own fixed time step, independent of the frame rate.
			foreach (MonoBehaviour b in Behaviours()) if (b.mStarted && Runs(b)) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (b.mStarted && Runs(b)) Call(b, "Update");
			RunCoroutines();
			foreach (GameObject go in Live())
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c is Animation a) a.Advance(Time.sDeltaTime);
					if (c is AudioSource s) s.Advance(FrameSeconds);
				}
			}
			GUI.BeginFrame();
			// OnGUI is called once per frame here, unlike Unity, which calls it one or more times
			// per frame, once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour b in Behaviours()) if (b.mStarted && Runs(b)) Call(b, "OnGUI");
			GUI.EndFrame();
			FlushDestroy();
			Input.EndFrame();
			if (sPendingLevel != null)
			{
				string level = sPendingLevel;
				sPendingLevel = null;
				LoadLevel(level);
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.mAwoken) Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		// the app goes to the background (true) or comes back (false)
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.mAwoken) Invoke(b, "OnApplicationPause", paused, true, out bool _);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Live())
			{
				if (!go.mActive) continue;
				foreach (Component c in go.mComponents) if (c is MonoBehaviour m) list.Add(m);
			}
			return list;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.mDestroyed && !b.mGameObject.mDestroyed && b.mGameObject.mActive && b.mEnabled && b.mAwoken;
		}

		// ---------------- life cycle ----------------
		internal static void Awaken(Component c)
		{
			if (c.mAwoken || c.mDestroyed) return;
			c.mAwoken = true;
			c.EngineAwake();
			if (c is MonoBehaviour)
			{
				Call(c, "Awake");
				if (((Behaviour)c).mEnabled && !c.mDestroyed) Call(c, "OnEnable");
			}
		}

		internal static void SetActive(GameObject go, bool state)
		{
			if (go.mActive == state) return;
			go.mActive = state;
			if (!go.mInScene || sLoading || go.mDestroyed) return;
			foreach (Component c in go.mComponents.ToArray())
			{
				if (state)
				{
					if (!c.mAwoken) Awaken(c);
					else if (c is MonoBehaviour m && m.mEnabled) Call(c, "OnEnable");
				}
				else if (c is MonoBehaviour m && m.mEnabled && m.mAwoken)
				{
					Call(c, "OnDisable");
				}
			}
		}

		// Finds a message method by name: the most derived class first, private and inherited ones too.
		static MethodInfo Find(Type type, string name, bool hasArg)
		{
			var key = (type, name, hasArg);
			if (sMethods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n == 0) zero = m;
					else if (n == 1) one = m;
				}
				found = hasArg ? (one ?? zero) : (zero ?? one);
				if (found != null) break;
			}
			sMethods[key] = found;
			return found;
		}

		internal static object Call(Component c, string name)
		{
			return Invoke(c, name, null, false, out bool _);
		}

		static object Invoke(Component c, string name, object value, bool hasArg, out bool received)
		{
			received = false;
			if (!(c is MonoBehaviour)) return null;
			MethodInfo m = Find(c.GetType(), name, hasArg);
			if (m == null) return null;
			received = true;
			object[] args = m.GetParameters().Length == 1 ? new object[] { hasArg ? value : null } : null;
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasArg, SendMessageOptions options)
		{
			SendAll(new List<GameObject> { go }, name, value, hasArg, options);
		}

		internal static void SendAll(List<GameObject> objects, string name, object value, bool hasArg, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject go in objects)
			{
				if (go.mDestroyed || !go.mActive) continue;
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c.mDestroyed) continue;
					Invoke(c, name, value, hasArg, out bool received);
					any |= received;
				}
			}
			if (!any && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		// ---------------- coroutines ----------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { mOwner = owner, mBody = body };
			Step(r);
			if (r.mBody != null) sRoutines.Add(r);
			return new Coroutine();
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.mBody.MoveNext(); }
			catch (Exception e) { Debug.LogError("Exception in coroutine of " + r.mOwner.GetType().Name + ": " + e); more = false; }
			if (!more) { r.mBody = null; return; }
			// Any yielded value other than WaitForSeconds waits one frame, a Coroutine included,
			// unlike Unity, which resumes the outer routine only once a yielded Coroutine has
			// finished.
			r.mWakeTime = r.mBody.Current is WaitForSeconds w ? Time.sTime + w.mSeconds : Time.sTime;
			r.mWakeFrame = Time.sFrameCount + 1;
		}

		static void RunCoroutines()
		{
			foreach (Routine r in sRoutines.ToArray())
			{
				if (r.mOwner.mDestroyed || r.mOwner.mGameObject.mDestroyed) { sRoutines.Remove(r); continue; }
				// Routines on an inactive GameObject are kept and resume after it is reactivated,
				// unlike Unity, which stops a GameObject's coroutines when it is deactivated.
				if (!r.mOwner.mGameObject.mActive || Time.sTime < r.mWakeTime || Time.sFrameCount < r.mWakeFrame) continue;
				Step(r);
				if (r.mBody == null) sRoutines.Remove(r);
			}
		}

		// ---------------- Destroy ----------------
		internal static void Destroy(Object obj)
		{
			if (obj is null || obj.mDestroyed) return;
			if (!sToDestroy.Contains(obj)) sToDestroy.Add(obj);
		}

		// destroyed at the end of the frame in which t seconds of game time have passed
		internal static void Destroy(Object obj, float t) { sDelayed[obj] = Time.sTime + t; }

		static void FlushDestroy()
		{
			foreach (KeyValuePair<Object, float> d in new List<KeyValuePair<Object, float>>(sDelayed))
			{
				if (d.Value <= Time.sTime) { sDelayed.Remove(d.Key); Destroy(d.Key); }
			}
			while (sToDestroy.Count > 0)
			{
				Object[] list = sToDestroy.ToArray();
				sToDestroy.Clear();
				foreach (Object o in list)
				{
					if (o is GameObject go) DestroyNow(go);
					else if (o is Component c && !c.mDestroyed)
					{
						if (c is MonoBehaviour m && m.mEnabled && m.mAwoken && c.mGameObject.mActive) Call(c, "OnDisable");
						// OnDestroy is never sent here, for components or in DestroyNow, unlike
						// Unity, which calls it on each script of a destroyed object.
						c.mDestroyed = true;
						c.mGameObject.mComponents.Remove(c);
					}
					else o.mDestroyed = true;
				}
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.mDestroyed) return;
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			if (go.mActive && go.mInScene)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c is MonoBehaviour m && m.mEnabled && m.mAwoken) Call(c, "OnDisable");
				}
			}
			go.mDestroyed = true;
			foreach (Component c in go.mComponents) c.mDestroyed = true;
			if (go.transform.mParent is object) go.transform.mParent.mChildren.Remove(go.transform);
			sObjects.Remove(go);
		}

		// ---------------- Instantiate ----------------
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Transform t in copy.GetComponentsInChildren<Transform>())
			{
				foreach (Component c in t.gameObject.mComponents.ToArray()) Awaken(c);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.mActive = source.mActive;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.mGameObject = copy;
				copy.mComponents.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform)
			{
				if (child.mGameObject.mDestroyed) continue;
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.mParent = copy.transform;
				copy.transform.mChildren.Add(childCopy.transform);
			}
			return copy;
		}

		// Scripts keep their public fields (what Unity serializes); engine components keep all their state.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields of scripts are skipped even when marked SerializeField,
					// unlike Unity, which copies those fields into the clone too.
					if (f.IsNotSerialized || (!engine && !f.IsPublic)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false))
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if (!f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(v), map));
				}
				return n;
			}
			return v;
		}
	}
}
