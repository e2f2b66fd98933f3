// Stand-in for the engine's player loop: messages, Start/Update order, coroutines, destruction, scene loading, output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static List<GameObject> Objects = new List<GameObject>();
		public static Func<string, Object> AssetLoader;
		public static Action<string> SceneBuilder;
		public static event Action<string> Output;
		public static string loadedLevelName = "";
		public static bool QuitRequested;
		internal static bool Loading { get { return loadDepth > 0; } }
		static int loadDepth;
		static List<Component> loadCreated = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		static float fixedAccumulator;
		static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

		static partial void FrameBegin();
		static partial void PhysicsStep(float dt);
		static partial void ViewStep();
		static partial void SceneCleared();

		public static void Reset()
		{
			foreach (var g in Objects.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			Objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); loadCreated.Clear();
			pendingLevel = null; loadedLevelName = ""; QuitRequested = false; startsPending = true; started.Clear(); loadDepth = 0; fixedAccumulator = 0;
			Time.Reset();
			Random.seed = 0;
			SceneCleared();
		}

		public static void Emit(string kind, params object[] keyValues)
		{
			var sb = new StringBuilder(kind);
			for (int i = 0; i + 1 < keyValues.Length; i += 2)
			{
				string v = Convert.ToString(keyValues[i + 1], CultureInfo.InvariantCulture) ?? "null";
				if (v.Length == 0 || v.IndexOfAny(new[] { ' ', '"', '=', '\n' }) >= 0) v = "\"" + v.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
				sb.Append(' ').Append(keyValues[i]).Append('=').Append(v);
			}
			if (Output != null) Output(sb.ToString()); else Console.WriteLine(sb.ToString());
		}

		public static Type ResolveType(string name)
		{
			if (name == null) return null;
			lock (typeCache)
			{
				if (typeCache.TryGetValue(name, out var t)) return t;
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
					t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && (x.Namespace == null || x.Namespace == "UnityEngine"));
					if (t != null) break;
				}
				if (t != null) typeCache[name] = t;
				return t;
			}
		}

		// The most-derived method of that name (public or not) with at most one parameter.
		internal static MethodInfo FindMethod(Type type, string name, bool preferArg)
		{
			var key = (type, name, preferArg);
			lock (methodCache)
			{
				if (methodCache.TryGetValue(key, out var cached)) return cached;
				MethodInfo found = null;
				for (var t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
				{
					var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToList();
					found = ms.FirstOrDefault(m => m.GetParameters().Length == (preferArg ? 1 : 0)) ?? ms.FirstOrDefault();
				}
				methodCache[key] = found;
				return found;
			}
		}

		internal static bool Call(Component target, string method, object arg = null, bool hasArg = false)
		{
			if (method == "OnEnable") startsPending = true;
			var m = FindMethod(target.GetType(), method, hasArg || arg != null);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
					args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { LogException(target, method, ex.InnerException ?? ex); }
			catch (Exception ex) { LogException(target, method, ex); }
			return true;
		}

		static void LogException(Component target, string method, Exception ex)
		{
			var at = (ex.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
			Emit("exception", "in", target.GetType().Name + "." + method, "obj", target.gameObject != null ? target.gameObject.name : "", "type", ex.GetType().Name, "msg", ex.Message, "at", at);
		}

		public static bool SendToBehaviours(GameObject go, string method, object arg)
		{
			bool any = false;
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour && !c.destroyed && Call(c, method, arg, arg != null)) any = true;
			return any;
		}

		internal static void Register(GameObject go)
		{
			Objects.Add(go);
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			startsPending = true;
			if (Loading) { loadCreated.Add(c); return; }
			if (c is MonoBehaviour) Call(c, "Awake");
		}

		internal static HashSet<Behaviour> ActiveBehaviours(GameObject go)
		{
			return new HashSet<Behaviour>(go.Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled && !b.destroyed));
		}

		// go's active state in the hierarchy changed (SetActive, a new parent): what became active wakes and gets
		// OnEnable, what was active before (before) and is no longer gets OnDisable and loses its coroutines.
		internal static void ActivationChanged(GameObject go, HashSet<Behaviour> before)
		{
			if (go.isAsset || Loading) return;
			if (go.activeInHierarchy)
				foreach (var c in go.Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()))
				{
					if (c.destroyed) continue;
					Awaken(c);
					if (c is Behaviour b && b.enabled && !before.Contains(b)) Call(b, "OnEnable");
				}
			else
				foreach (var b in before)
				{
					StopCoroutinesOf(b);
					Call(b, "OnDisable");
				}
		}

		// Scene building: objects created between BeginLoad and EndLoad get Awake/OnEnable at EndLoad,
		// after the builder has set their fields, as the engine does for a loaded scene.
		public static void BeginLoad() { loadDepth++; }
		public static void EndLoad()
		{
			if (--loadDepth > 0) return;
			var comps = Objects.ToList().SelectMany(g => g.components).Where(c => !c.awoken && !c.destroyed && c.gameObject.activeInHierarchy).ToList();
			foreach (var c in comps) c.awoken = true;
			loadCreated.Clear();
			foreach (var c in comps) if (c is MonoBehaviour && !c.destroyed) Call(c, "Awake");
			foreach (var c in comps) if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		// A prefab: kept out of the scene, never updated, only instantiated.
		public static void MakeAsset(GameObject root)
		{
			foreach (var g in root.Hierarchy().ToList()) { Objects.Remove(g); g.isAsset = true; g.persistent = true; }
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null) { var copy = original.ShallowCopy(); copy.NewId(); copy.name = original.name + "(Clone)"; return copy; }
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			var newRoot = CloneObject(srcRoot, null, map, pairs);
			newRoot.name = srcRoot.name + "(Clone)";
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			if (position.HasValue) newRoot.transform.position = position.Value;
			if (rotation.HasValue) newRoot.transform.rotation = rotation.Value;
			if (!Loading && newRoot.activeInHierarchy)
			{
				var comps = newRoot.Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
				foreach (var c in comps) Awaken(c);
				foreach (var c in comps) if (c is Behaviour b && b.enabled && !c.destroyed) Call(c, "OnEnable");
			}
			return original is Component ? map[original] : newRoot;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, true);
			go.tag = src.tag; go.layer = src.layer; go.SetActiveRaw(src.activeSelf);
			map[src] = go;
			foreach (var c in src.components)
			{
				if (c.destroyed) continue;
				Component nc;
				if (c is Transform st)
				{
					nc = new Transform();
					go.SetTransform((Transform)nc);
				}
				else if (c.GetType().Assembly == typeof(Engine).Assembly) { nc = (Component)c.ShallowCopy(); nc.NewId(); }
				else nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.awoken = false;
				nc.Attach(go);
				if (c is Behaviour b) ((Behaviour)nc).SetEnabledRaw(b.enabled);
				go.components.Add(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			Register(go);
			var t = go.transform;
			t.SetParent(parent, false);
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			foreach (Transform child in src.transform) CloneObject(child.gameObject, t, map, pairs);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			// Any public instance field that is not readonly counts, whatever its type, so
			// Instantiate hands a public Dictionary or HashSet to the clone by reference; Unity
			// does not serialize those types and leaves the clone its own initial value.
			return f.IsPublic || f.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField");
		}

		// As the engine's serializer does, a script's saved fields are never null: empty text, lists, arrays and objects.
		internal static void InitSerialized(Component c)
		{
			if (c.GetType().Assembly == typeof(Engine).Assembly) return;
			for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(c) != null) continue;
					var ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
					else if (ft.IsClass && !ft.IsGenericType && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
			for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engineType || Serialized(f)) f.SetValue(dst, Remap(f.GetValue(src), map, engineType ? 0 : 1));
		}

		static object Remap(object v, Dictionary<Object, Object> map, int deep)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			var type = v.GetType();
			if (type.IsArray)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map, deep), i);
				return a;
			}
			if (v is IList list && type.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var item in list) nl.Add(Remap(item, map, deep));
				return nl;
			}
			// Only class objects met at deep 1 to 3 are copied, the script field's own object and
			// two levels below it; a fourth level down stays shared with the source, while Unity's
			// Instantiate, going through serialization, gives the clone its own copies there too.
			if (deep > 0 && deep < 4 && type.IsClass && type.IsSerializable && !(v is string) && !(v is Delegate))
			{
				var copy = Activator.CreateInstance(type, true);
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Serialized(f) ? Remap(f.GetValue(v), map, deep + 1) : f.GetValue(v));
				return copy;
			}
			return v;
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time._time + t)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				var all = go.Hierarchy().ToList();
				foreach (var g in all)
					foreach (var c in g.components.ToList())
					{
						if (c is Behaviour b && b.enabled && g.activeInHierarchy && c.awoken && !g.isAsset) Call(c, "OnDisable");
					}
				foreach (var g in all)
					foreach (var c in g.components.ToList())
					{
						if (c is MonoBehaviour && c.awoken && !g.isAsset) Call(c, "OnDestroy");
						c.destroyed = true;
						c.OnDestroyInternal();
					}
				foreach (var g in all) { g.destroyed = true; Objects.Remove(g); g.OnDestroyInternal(); }
				var p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform);
				coroutines.RemoveAll(c => c.owner.destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && c.awoken) Call(c, "OnDisable");
				if (c is MonoBehaviour && c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.RemoveComponent(c);
				c.OnDestroyInternal();
				coroutines.RemoveAll(x => x.owner == (object)c);
			}
			else { obj.destroyed = true; obj.OnDestroyInternal(); }
		}

		// The application ends: OnApplicationQuit, then every object is destroyed (OnDisable, OnDestroy).
		public static void Shutdown()
		{
			SendToAll("OnApplicationQuit", null);
			foreach (var g in Objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
		}

		public static void LoadLevel(string name) { pendingLevel = name; }
		public static void Quit() { QuitRequested = true; }

		// Loads a scene now: destroys what is not kept and lets the host build the new one.
		public static void LoadLevelNow(string name)
		{
			pendingLevel = null;
			foreach (var g in Objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(g);
			destroyQueue.RemoveAll(k => k.Key.destroyed);
			SceneCleared();
			loadedLevelName = name;
			Emit("scene", "name", name);
			BeginLoad();
			try { SceneBuilder?.Invoke(name); }
			finally { EndLoad(); }
		}

		// Application events such as OnApplicationFocus go to every live script.
		public static void SendToAll(string method, object arg) { foreach (var b in Live()) Call(b, method, arg, true); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			co.method = routine.GetType().Name;
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutinesOf(Behaviour owner)
		{
			foreach (var c in coroutines)
				if (c.owner == (object)owner) c.done = true;
		}

		static bool Ready(Coroutine co)
		{
			if (co.done) return false;
			if (Time.frameCount < co.resumeFrame) return false;
			if (co.resumeAt > 0 && Time._time < co.resumeAt) return false;
			if (co.waitingFor is Coroutine inner) return inner.done;
			if (co.waitingFor != null)
			{
				var p = co.waitingFor.GetType().GetProperty("isDone");
				if (p != null && !(bool)p.GetValue(co.waitingFor)) return false;
			}
			return true;
		}

		static void Step(Coroutine co)
		{
			co.waitingFor = null; co.resumeAt = 0;
			while (co.stack.Count > 0)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { LogException(co.owner, "coroutine " + co.method, ex); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) co.resumeAt = Time._time + w.seconds;
				else if (y is Coroutine || (y != null && y.GetType().GetProperty("isDone") != null)) co.waitingFor = y;
				return;
			}
			co.done = true;
		}

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in Objects.ToList())
				if (g.activeInHierarchy)
					foreach (var c in g.components)
						if (c is MonoBehaviour b && b.enabled && !b.destroyed) list.Add(b);
			return list;
		}

		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static bool startsPending;
		static void RunStarts()
		{
			if (!startsPending) return;
			startsPending = false;
			for (int pass = 0; pass < 8; pass++)
			{
				var todo = Live().Where(b => !started.Contains(b)).ToList();
				if (todo.Count == 0) return;
				foreach (var b in todo) { if (!b.destroyed && b.isActiveAndEnabled && started.Add(b)) Call(b, "Start"); }
			}
		}
		static void Broadcast(string method)
		{
			foreach (var b in Live()) if (started.Contains(b) && !b.destroyed && b.isActiveAndEnabled) Call(b, method);
		}

		// One frame of the player loop, dt seconds of unscaled time.
		public static void Frame(float dt) { Frame(dt, null); }
		// input: what the device's touch handling does this frame (a tap on a button), run in the Update phase.
		public static void Frame(float dt, Action input)
		{
			Time.frameCount++;
			Time._dt = dt;
			Time._unscaled += dt;
			Time._time += dt * Time.timeScale;
			FrameBegin();
			RunStarts();
			fixedAccumulator += dt * Time.timeScale;
			// Every whole fixed step that fits in the accumulated time runs, with no cap, so one
			// long dt gives many FixedUpdate calls in a row; Unity stops a frame's catch-up at
			// Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time._fixedTime += Time.fixedDeltaTime;
				RunStarts();
				Time.inFixed = true;
				try { Broadcast("FixedUpdate"); PhysicsStep(Time.fixedDeltaTime); }
				finally { Time.inFixed = false; }
			}
			RunStarts();
			Broadcast("Update");
			// The host's input runs after every Update here, while Unity sends its input events
			// such as OnMouseDown before Update.
			input?.Invoke();
			foreach (var co in coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			Broadcast("LateUpdate");
			ViewStep();
			// OnGUI runs once a frame here; Unity calls it at least twice a frame, for layout and
			// for repaint, and again for each input event.
			Broadcast("OnGUI");
			foreach (var d in destroyQueue.Where(k => k.Value <= Time._time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			started.RemoveWhere(b => b.destroyed);
			if (pendingLevel != null) LoadLevelNow(pendingLevel);
		}
	}
}
