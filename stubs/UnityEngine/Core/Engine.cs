// Stand-in for the Unity player loop (Unity engine, not available on .NET): objects, messages in Unity's order,
// frames, Invoke, coroutines, deferred Destroy, Instantiate, scenes and the prefab registry the host fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by exactly this, scaled by timeScale, whereas Unity's
		/// deltaTime follows the real length of each frame.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static Action<string> LogSink = Console.WriteLine;
		public static bool QuitRequested;

		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static int loadingDepth, assetDepth, sceneGen;
		static string pendingScene;
		internal static string activeScene = "";
		internal static float time, unscaledTime, deltaTime, unscaledDeltaTime, timeScale = 1f;
		internal static int frameCount = 1; // the frame being run, or between frames the coming one, to which the host's input belongs
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysQueued = new HashSet<KeyCode>();

		public static string DataPath = System.IO.Path.GetFullPath("PlayerData");
		public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		// ---------- host API ----------
		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }
		public static void RegisterPrefab(string path, Func<GameObject> builder) { prefabBuilders[path] = builder; }
		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }
		public static void PressKey(KeyCode key) { keysQueued.Add(key); }

		public static void LoadSceneNow(string name)
		{
			pendingScene = name;
			ProcessSceneLoad();
		}

		/// Builds objects that are assets (prefabs): not in the scene, no messages.
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			assetDepth++;
			try { return build(); }
			finally { assetDepth--; }
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject go;
			if (prefabs.TryGetValue(path, out go) && go != null) return go;
			Func<GameObject> b;
			if (!prefabBuilders.TryGetValue(path, out b)) return null;
			go = BuildAsset(b);
			prefabs[path] = go;
			return go;
		}

		public static void Step()
		{
			unscaledDeltaTime = FrameTime;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			unscaledTime += FrameTime;
			// A key queued through PressKey sits in keysDown for exactly the next frame and in
			// keysUp the frame after, so a press never lasts more than one frame.
			keysUp = keysDown;
			keysDown = keysQueued;
			keysQueued = new HashSet<KeyCode>();
			RunStarts();
			// Physics runs once per frame with that frame's deltaTime, whereas Unity steps it on
			// its fixed timestep, zero or more times per frame.
			Guard(Rigidbody.Fall);
			Guard(Physics.UpdateTriggers);
			foreach (Behaviour b in behaviours.ToArray())
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null && mb.started && mb.isActiveAndEnabled && !mb.destroyed) CallIfExists(mb, "Update");
			}
			RunInvokes();
			RunCoroutines();
			foreach (Behaviour b in behaviours.ToArray())
				if (b.awoken && b.isActiveAndEnabled && !b.destroyed) Guard(b.EngineUpdate);
			Guard(LeanTween.Tick);
			foreach (Behaviour b in behaviours.ToArray())
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null && mb.started && mb.isActiveAndEnabled && !mb.destroyed) CallIfExists(mb, "LateUpdate");
			}
			foreach (Behaviour b in behaviours.ToArray())
				if (b.awoken && b.isActiveAndEnabled && !b.destroyed) Guard(b.EngineLateUpdate);
			for (int i = delayedDestroy.Count - 1; i >= 0; i--)
				if (delayedDestroy[i].Value <= time) { pendingDestroy.Add(delayedDestroy[i].Key); delayedDestroy.RemoveAt(i); }
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			ProcessSceneLoad();
			frameCount++;
		}

		/// <summary>
		/// Only OnApplicationQuit is sent; nothing is torn down, so no OnDisable or OnDestroy
		/// follows as it does when a Unity player exits.
		/// </summary>
		public static void Quit()
		{
			QuitRequested = true;
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour && !b.destroyed) CallIfExists((MonoBehaviour)b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// ---------- objects and hierarchy ----------
		internal static void Register(GameObject go)
		{
			go.isAsset = assetDepth > 0;
			go.sceneGen = sceneGen;
			if (!go.isAsset) { all.Add(go); roots.Add(go); }
		}

		public static IEnumerable<GameObject> HierarchyOrder()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) AddTree(r, result);
			return result;
		}

		static void AddTree(GameObject g, List<GameObject> result)
		{
			if (g.destroyed) return;
			result.Add(g);
			foreach (Transform c in g.tr.children) AddTree(c.go, result);
		}

		internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject g in HierarchyOrder())
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) result.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) result.Add(c);
			}
			return result;
		}

		internal static void Reparent(Transform t, Transform p)
		{
			if (t.parentTr != null) t.parentTr.children.Remove(t);
			else roots.Remove(t.go);
			t.parentTr = p;
			if (p != null) p.children.Add(t);
			else if (!t.go.isAsset && !t.go.destroyed) roots.Add(t.go);
		}

		internal static Component SwapToRectTransform(GameObject go)
		{
			Transform old = go.tr;
			RectTransform rt = new RectTransform();
			rt.go = go;
			rt.localPosition = old.localPosition;
			rt.localRotation = old.localRotation;
			rt.localScale = old.localScale;
			rt.parentTr = old.parentTr;
			rt.children = old.children;
			foreach (Transform c in rt.children) c.parentTr = rt;
			if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
			go.components[go.components.IndexOf(old)] = rt;
			go.tr = rt;
			return rt;
		}

		internal static void OnComponentAdded(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null) behaviours.Add(b);
			if (loadingDepth == 0 && c.go.activeInHierarchy) Activate(c);
		}

		static void Activate(Component c)
		{
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (!c.awoken)
			{
				c.awoken = true;
				if (b != null) Guard(b.EngineAwake);
				if (c is MonoBehaviour) CallIfExists((MonoBehaviour)c, "Awake");
			}
			if (b != null && b.enabled && !b.onEnableCalled && c.go.activeInHierarchy && !c.destroyed)
			{
				b.onEnableCalled = true;
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null)
				{
					if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
					CallIfExists(mb, "OnEnable");
				}
			}
		}

		static void Deactivate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !b.onEnableCalled) return;
			b.onEnableCalled = false;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null)
			{
				// Coroutines stop on every disable here, including enabled set to false, whereas
				// Unity keeps them running when only the script is disabled and stops them when
				// its object is deactivated or destroyed.
				StopCoroutine(mb, null);
				CallIfExists(mb, "OnDisable");
			}
		}

		static void ActivateTree(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) if (c.go == g) Activate(c);
			foreach (Transform t in g.tr.children.ToArray()) ActivateTree(t.go);
		}

		static void DeactivateTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Deactivate(c);
			foreach (Transform t in g.tr.children.ToArray()) if (t.go.activeFlag) DeactivateTree(t.go);
		}

		internal static void OnActiveChanged(GameObject g, bool was)
		{
			if (loadingDepth > 0 || g.isAsset || g.destroyed) return;
			bool now = g.activeInHierarchy;
			if (!was && now) ActivateTree(g);
			else if (was && !now) DeactivateTree(g);
		}

		internal static void OnEnabledChanged(Behaviour b, bool was)
		{
			if (loadingDepth > 0 || b.go.isAsset || b.destroyed) return;
			if (b.enabled) { if (b.go.activeInHierarchy) Activate(b); }
			else Deactivate(b);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject;
			if (g == null && target is Component) g = ((Component)target).go;
			if (g != null) g.tr.root.go.keepOnLoad = true;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (t > 0f) delayedDestroy.Add(new KeyValuePair<Object, float>(obj, time + t));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject g = obj as GameObject;
			Component comp = obj as Component;
			if (g != null)
			{
				if (g.activeInHierarchy) DeactivateTree(g);
				DestroyTree(g);
				if (g.tr.parentTr != null) g.tr.parentTr.children.Remove(g.tr);
				roots.Remove(g);
			}
			else if (comp != null)
			{
				// Destroying a Transform removes its whole GameObject here, whereas Unity refuses
				// with an error and leaves both in place.
				if (comp is Transform) { DestroyNow(comp.go); return; }
				Deactivate(comp);
				Kill(comp);
				comp.go.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) Kill(c);
			foreach (Transform t in g.tr.children.ToArray()) DestroyTree(t.go);
			g.destroyed = true;
			all.Remove(g);
		}

		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c.awoken)
			{
				Behaviour b = c as Behaviour;
				if (b != null) Guard(b.EngineOnDestroy);
				if (c is MonoBehaviour) CallIfExists((MonoBehaviour)c, "OnDestroy");
			}
			c.destroyed = true;
			if (c is Behaviour) behaviours.Remove((Behaviour)c);
			if (c is MonoBehaviour) { CancelInvoke((MonoBehaviour)c, null); StopCoroutine((MonoBehaviour)c, null); pendingStart.Remove((MonoBehaviour)c); }
		}

		// ---------- Start ----------
		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] list = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in list)
				{
					if (mb.destroyed || mb.started) continue;
					if (!mb.isActiveAndEnabled) continue;
					mb.started = true;
					object r = CallIfExists(mb, "Start");
					if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
				}
			}
		}

		// ---------- scenes ----------
		internal static void RequestScene(string name) { pendingScene = name; }

		static void ProcessSceneLoad()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			Action builder;
			if (!sceneBuilders.TryGetValue(name, out builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject r in roots.ToArray()) if (!r.keepOnLoad) DestroyNow(r);
			activeScene = name;
			sceneGen++;
			List<GameObject> before = new List<GameObject>(roots);
			loadingDepth++;
			try { builder(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { loadingDepth--; }
			foreach (GameObject r in roots.ToArray()) if (!before.Contains(r)) ActivateTree(r);
			SceneManagement.SceneManager.RaiseSceneLoaded(name);
		}

		// ---------- Instantiate ----------
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3 pos, Quaternion rot, bool placed)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).go;
			if (srcGo == null)
			{
				// Anything else is copied member by member, so arrays and referenced objects stay
				// shared with the original and unserialized fields are copied too, whereas Unity's
				// Instantiate copies serialized data into new values.
				Object copy = (Object)CloneAsset(original);
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone;
			loadingDepth++;
			try
			{
				clone = CloneTree(srcGo, map);
				clone.name = srcGo.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
					if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
				if (parent != null) Reparent(clone.tr, parent);
				if (placed) { clone.tr.position = pos; clone.tr.rotation = rot; }
				else if (parent != null && worldSpace) { clone.tr.position = srcGo.tr.position; clone.tr.rotation = srcGo.tr.rotation; }
			}
			finally { loadingDepth--; }
			if (!clone.isAsset && clone.activeInHierarchy) ActivateTree(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, src.tr.GetType());
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeFlag = src.activeFlag;
			map[src] = dst;
			map[src.tr] = dst.tr;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component dc = (Component)Activator.CreateInstance(c.GetType(), true);
				dc.go = dst;
				dst.components.Add(dc);
				if (dc is Behaviour) behaviours.Add((Behaviour)dc);
				map[c] = dc;
			}
			foreach (Transform t in src.tr.children)
			{
				if (t.go.destroyed) continue;
				GameObject cc = CloneTree(t.go, map);
				Reparent(cc.tr, dst.tr);
			}
			return dst;
		}

		static readonly Assembly stubAssembly = typeof(Object).Assembly;

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			if (f.DeclaringType.Assembly == stubAssembly) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				if (!IsSerializedField(f)) continue;
				object v;
				if (CopyValue(f.GetValue(src), f.FieldType, f.DeclaringType.Assembly == stubAssembly, map, out v)) f.SetValue(dst, v);
			}
		}

		static bool CopyValue(object v, Type type, bool stub, Dictionary<Object, Object> map, out object result)
		{
			result = v;
			if (v == null) return true;
			Type vt = v.GetType();
			Object o = v as Object;
			if (o != null) { Object m; if (map.TryGetValue(o, out m)) result = m; return true; }
			if (vt.IsPrimitive || vt.IsEnum || vt == typeof(string) || vt.IsValueType) return true;
			ICloneOnInstantiate c = v as ICloneOnInstantiate;
			if (c != null) { result = c.CloneForInstantiate(delegate(Object x) { Object m; return x != null && map.TryGetValue(x, out m) ? m : x; }); return true; }
			if (vt.IsArray)
			{
				Array a = (Array)v;
				Array na = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (CopyValue(a.GetValue(i), vt.GetElementType(), stub, map, out e)) na.SetValue(e, i); }
				result = na;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v;
				IList nl = (IList)Activator.CreateInstance(vt);
				Type et = vt.GetGenericArguments()[0];
				foreach (object x in l) { object e; CopyValue(x, et, stub, map, out e); nl.Add(e); }
				result = nl;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && vt.GetConstructor(Type.EmptyTypes) != null && !(vt.Namespace ?? "").StartsWith("System"))
			{
				object n = Activator.CreateInstance(vt, true);
				CopyFields(v, n, map);
				result = n;
				return true;
			}
			return stub;
		}

		static object CloneAsset(Object original)
		{
			MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			Object copy = (Object)mc.Invoke(original, null);
			copy.instanceId = ++Object.nextId;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// ---------- messages ----------
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> methodCache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		static List<MethodInfo> Methods(Type t, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!methodCache.TryGetValue(t, out byName))
			{
				byName = new Dictionary<string, List<MethodInfo>>();
				for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
					foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
						List<MethodInfo> l;
						if (!byName.TryGetValue(m.Name, out l)) byName[m.Name] = l = new List<MethodInfo>();
						if (!l.Exists(e => e.GetParameters().Length == m.GetParameters().Length)) l.Add(m);
					}
				methodCache[t] = byName;
			}
			List<MethodInfo> r;
			return byName.TryGetValue(name, out r) ? r : null;
		}

		internal static bool HasMessage(MonoBehaviour mb, string name)
		{
			return Methods(mb.GetType(), name) != null;
		}

		static MethodInfo Pick(List<MethodInfo> l, object arg)
		{
			foreach (MethodInfo m in l)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (arg != null && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
				if (arg == null && ps.Length == 0) return m;
			}
			return l[0];
		}

		static object CallIfExists(MonoBehaviour mb, string name)
		{
			return HasMessage(mb, name) ? CallMessage(mb, name, null) : null;
		}

		internal static object CallMessage(MonoBehaviour mb, string name, object arg)
		{
			List<MethodInfo> l = Methods(mb.GetType(), name);
			if (l == null) { Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist"); return null; }
			MethodInfo m = Pick(l, arg);
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// ---------- Invoke ----------
		class PendingInvoke { public MonoBehaviour owner; public string method; public float due; public float repeat; }
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
		{
			invokes.Add(new PendingInvoke { owner = mb, method = method, due = time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Exists(i => i.owner == mb && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.due > time) continue;
				if (inv.repeat > 0f) inv.due += inv.repeat;
				else invokes.Remove(inv);
				if (inv.owner.isActiveAndEnabled || inv.repeat <= 0f) CallMessage(inv.owner, inv.method, null);
			}
		}

		// ---------- coroutines ----------
		static readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutine(MonoBehaviour mb, Coroutine c)
		{
			foreach (Coroutine x in coroutines.ToArray())
				if (x.owner == mb && (c == null || x == c)) { x.done = true; coroutines.Remove(x); }
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
				if (!Ready(c.wait)) continue;
				Advance(c);
			}
		}

		static bool Ready(object w)
		{
			// A null wait is ready at once, so a coroutine started during Update that yields null
			// resumes in the same frame's coroutine pass, a frame earlier than in Unity.
			if (w == null) return true;
			WaitForSeconds ws = w as WaitForSeconds;
			if (ws != null) return time >= ws.until;
			WaitForSecondsRealtime wr = w as WaitForSecondsRealtime;
			if (wr != null) return unscaledTime >= wr.until;
			Coroutine co = w as Coroutine;
			if (co != null) return co.done;
			CustomYieldInstruction cy = w as CustomYieldInstruction;
			if (cy != null) return !cy.keepWaiting;
			// WaitForEndOfFrame and any other unrecognised yield land here, so they resume at the
			// next coroutine pass, before LateUpdate, rather than at the end of the frame as in
			// Unity.
			return true;
		}

		static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.stack.Push((IEnumerator)y); continue; }
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) ws.until = time + ws.seconds;
				WaitForSecondsRealtime wr = y as WaitForSecondsRealtime;
				if (wr != null) wr.until = unscaledTime + wr.seconds;
				c.wait = y;
				return;
			}
			c.done = true;
			coroutines.Remove(c);
		}
	}
}
