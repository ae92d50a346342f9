// Stand-in for Unity's engine (UnityEngine), not the engine: the host's handles on it. The host (example/)
// builds each scene in code, then runs frames: input, Start, physics and triggers, Update, coroutines,
// destroys at the end of the frame, visibility, and the next scene when one was asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class StandIn
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<GameObject> becameVisible = new List<GameObject>();
		static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;
		internal static int frame;
		internal static string levelToLoad;

		// Builds the named scene: called at the start and for each Application.LoadLevel.
		public static Action<string> SceneBuilder;
		public static string Scene { get; private set; }
		public static bool QuitRequested { get; set; }

		// The scene's objects, in the order they were made.
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		// A prefab is kept out of the scene: it never wakes, and Instantiate copies it into the scene.
		public static void MakePrefab(GameObject obj)
		{
			obj.prefab = true;
		}

		// Unloads the current scene and builds the named one; its active objects wake (Awake, OnEnable) in order.
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject obj in objects.ToArray()) Remove(obj);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			Physics.Clear();
			Scene = sceneName;
			loading = true;
			try { SceneBuilder(sceneName); }
			finally { loading = false; }
			foreach (GameObject obj in objects.ToArray()) Refresh(obj);
		}

		// One frame of 1/60 s.
		public static void Frame()
		{
			frame++;
			Time.time = frame * Time.deltaTime;
			Input.BeginFrame();
			StartPending();
			Physics.Step();
			Resume(c => c.waitingFor is WaitForFixedUpdate);
			// Only Start and Update reach scripts in this loop; unlike Unity, this stub never
			// calls LateUpdate after Update or FixedUpdate on a fixed timestep.
			foreach (MonoBehaviour behaviour in LiveBehaviours())
			{
				if (behaviour.live && behaviour.started) Call(behaviour, "Update", false, null);
			}
			// A WWW is answered when it is constructed, so a coroutine that yields one resumes on
			// the next frame; in Unity it waits until the download is done.
			Resume(c => c.waitingFor == null || c.waitingFor is WWW
				|| (c.waitingFor is WaitForSeconds && Time.time >= c.resumeTime - 0.0001f));
			foreach (KeyValuePair<float, Action> timer in timers.ToArray())
			{
				if (Time.time < timer.Key - 0.0001f) continue;
				timers.Remove(timer);
				timer.Value();
			}
			StartPending();
			foreach (Object obj in destroyQueue.ToArray()) DestroyNow(obj);
			destroyQueue.Clear();
			// OnBecameVisible is sent when an object with a Renderer turns active, with no camera
			// check, unlike Unity, which sends it when the renderer comes into some camera's view.
			foreach (GameObject obj in becameVisible.ToArray()) obj.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
			becameVisible.Clear();
			if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				LoadScene(level);
			}
		}

		// Runs frames for the given game time.
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		public static void Press(float x, float y) { Input.Feed(true, false, new Vector3(x, y, 0f)); Frame(); }
		public static void Move(float x, float y) { Input.Feed(false, false, new Vector3(x, y, 0f)); Frame(); }
		public static void Release() { Input.Feed(false, true, Input.mousePosition); Frame(); }
		public static void Key(KeyCode key) { Input.FeedKey(key); Frame(); }

		// The PlayerPrefs file: read now, written on every change.
		public static string PrefsFile
		{
			get { return PlayerPrefs.file; }
			set { PlayerPrefs.Open(value); }
		}

		// For the stand-ins of outside services that answer later, in game time.
		internal static void After(float seconds, Action action)
		{
			timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject obj in objects.ToArray())
			{
				if (!obj.activeInHierarchy) continue;
				foreach (Component component in obj.components)
				{
					if (component is MonoBehaviour) list.Add((MonoBehaviour)component);
				}
			}
			return list;
		}

		static void StartPending()
		{
			foreach (MonoBehaviour behaviour in LiveBehaviours())
			{
				if (behaviour.live && !behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start", false, null);
				}
			}
		}

		internal static void RefreshTree(Transform root)
		{
			Refresh(root.gameObject);
			foreach (Transform child in root.children.ToArray()) RefreshTree(child);
		}

		// Awake on first activation, then OnEnable / OnDisable on each change of active-and-enabled.
		internal static void Refresh(GameObject obj)
		{
			if (loading || obj.destroyed) return;
			bool active = obj.activeInHierarchy;
			if (active && !obj.wasActive && obj.GetComponent<Renderer>() != null) becameVisible.Add(obj);
			obj.wasActive = active;
			foreach (Component component in obj.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null || behaviour.destroyed) continue;
				if (active && !behaviour.awoken)
				{
					behaviour.awoken = true;
					Call(behaviour, "Awake", false, null);
				}
				bool live = obj.activeInHierarchy && behaviour.enabledSelf;
				if (live == behaviour.live) continue;
				behaviour.live = live;
				if (live)
				{
					Call(behaviour, "OnEnable", false, null);
				}
				else
				{
					if (!obj.activeInHierarchy) coroutines.RemoveAll(c => c.owner == behaviour);
					Call(behaviour, "OnDisable", false, null);
				}
			}
		}

		static void Remove(GameObject obj)
		{
			if (obj.destroyed) return;
			obj.self = false;
			Refresh(obj);
			obj.destroyed = true;
			foreach (Component component in obj.components) component.destroyed = true;
			coroutines.RemoveAll(c => c.owner.gameObject == obj);
		}

		static void DestroyNow(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				if (gameObject.destroyed) return;
				foreach (Transform child in gameObject.transform.children.ToArray()) DestroyNow(child.gameObject);
				Transform parent = gameObject.transform.parent;
				if (parent != null) parent.children.Remove(gameObject.transform);
				// No OnDestroy is sent here, neither for a Destroy nor for a scene unload, unlike
				// Unity, which calls it on destroyed scripts.
				Remove(gameObject);
				objects.Remove(gameObject);
				return;
			}
			MonoBehaviour behaviour = obj as MonoBehaviour;
			if (behaviour != null && behaviour.live)
			{
				behaviour.live = false;
				coroutines.RemoveAll(c => c.owner == behaviour);
				Call(behaviour, "OnDisable", false, null);
			}
			Component component = obj as Component;
			if (component != null) component.gameObject.components.Remove(component);
			obj.destroyed = true;
		}

		// Calls the named method (public or not) whose parameters fit; false when there is none.
		internal static bool Call(Component target, string methodName, bool hasValue, object value)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + methodName + "/" + (hasValue ? (value == null ? "null" : value.GetType().FullName) : "");
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != methodName) continue;
						ParameterInfo[] parameters = m.GetParameters();
						bool fits = hasValue
							? parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value))
							: parameters.Length == 0;
						if (fits) { method = m; break; }
					}
				}
				methods[key] = method;
			}
			if (method == null) return false;
			try
			{
				method.Invoke(target, hasValue ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		// A script's exception is logged and the frame goes on, as in Unity.
		static void Report(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// Runs a coroutine until its next yield, or its end.
		internal static void Step(Coroutine coroutine)
		{
			while (true)
			{
				bool more;
				try { more = coroutine.routine.MoveNext(); }
				catch (Exception e)
				{
					Report(e);
					more = false;
				}
				if (!more || !coroutines.Contains(coroutine))
				{
					Finish(coroutine);
					return;
				}
				object current = coroutine.routine.Current;
				if (current is Coroutine && ((Coroutine)current).done) continue;
				coroutine.waitingFor = current;
				coroutine.yieldFrame = frame;
				if (current is WaitForSeconds) coroutine.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
				return;
			}
		}

		static void Finish(Coroutine coroutine)
		{
			coroutine.done = true;
			coroutines.Remove(coroutine);
			foreach (Coroutine parent in coroutines.ToArray())
			{
				if (parent.waitingFor == coroutine && coroutines.Contains(parent)) Step(parent);
			}
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutines.Contains(coroutine) && coroutine.yieldFrame < frame && !(coroutine.waitingFor is Coroutine) && ready(coroutine))
				{
					Step(coroutine);
				}
			}
		}

		// Instantiate: copies the hierarchy with its components, pointing references inside it at the copies.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, map);
			copy.objectName = original.objectName + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				// All instance fields are copied, private ones included, with references inside
				// the copied tree pointed at their copies. Unity's Instantiate carries only
				// serialized fields and leaves private non-serialized ones at their defaults.
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			RefreshTree(copy.transform);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.objectName, true);
			copy.tag = original.tag;
			copy.self = original.self;
			map[original] = copy;
			foreach (Component component in original.components)
			{
				Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[component] = clone;
				if (component is Behaviour) ((Behaviour)clone).enabledSelf = ((Behaviour)component).enabledSelf;
			}
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Transform child in original.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.Attach(copy.transform);
			}
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null && map.ContainsKey(obj)) return map[obj];
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
