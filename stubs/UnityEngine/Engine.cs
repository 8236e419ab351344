// Stand-in for the Unity engine's player loop, which the host program drives: it holds the scene,
// calls the scripts' messages in Unity's order each frame, runs coroutines, clones prefabs and
// loads levels through the loaders that the host registers. Not part of Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
		static readonly HashSet<string> logged = new HashSet<string>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static float fixedTime;
		internal static int frameCount;
		internal static string pendingLevel;
		internal static bool building;

		// The host's builders of the scenes that Application.LoadLevel loads by name.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static bool QuitRequested { get; internal set; }

		// Marks an object and its children as a prefab: outside the scene, only there to be cloned.
		public static GameObject Prefab(GameObject go) { go.isPrefab = true; return go; }

		// Forgets every object and all state, for a new start.
		public static void Reset()
		{
			all.Clear(); destroys.Clear(); logged.Clear();
			pendingLevel = null; QuitRequested = false; fixedTime = 0; frameCount = 0;
			Time.Reset(); Input.Reset(); GUI.Reset(); Physics.Reset();
			Application.loadedLevelName = "";
		}

		// Builds a registered scene at once, as the first scene of a run.
		public static void Load(string name) { pendingLevel = name; LoadPending(); }

		internal static IEnumerable<GameObject> Live() => all.Where(g => g.InScene).ToList();
		static IEnumerable<MonoBehaviour> Scripts() => InScene<MonoBehaviour>();

		// The live components of a type on the objects in the scene.
		internal static List<T> InScene<T>() where T : Component
		{
			var found = new List<T>();
			foreach (var g in all)
				if (g.InScene)
					foreach (var c in g.components)
						if (c is T t && !c.destroyed) found.Add(t);
			return found;
		}

		// One frame of dt seconds, in Unity's order.
		public static void Frame(float dt)
		{
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (var b in Scripts()) Run(b, null);
			fixedTime += Time.deltaTime;
			if (Time.timeScale > 0 && Time.fixedDeltaTime > 0)
			{
				float frameDelta = Time.deltaTime;
				while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
				{
					fixedTime -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					foreach (var b in Scripts()) Run(b, "FixedUpdate");
					Physics.Step();
				}
				Time.deltaTime = frameDelta;
			}
			foreach (var b in Scripts()) Run(b, "Update");
			foreach (var b in Scripts())
				foreach (var co in b.coroutines.ToList())
					if (!co.done && frameCount > co.frame && Time.time >= co.resumeAt) Step(b, co);
			foreach (var b in Scripts()) b.coroutines.RemoveAll(c => c.done);
			foreach (var b in Scripts()) Run(b, "LateUpdate");
			// Each script's OnGUI runs once a frame here, unlike Unity, which calls it at least
			// twice a frame, for the layout and the repaint events, and again for each input
			// event.
			GUI.BeginFrame();
			// As in Unity, each script's OnGUI starts with a white GUI.color: one script's fade does not tint another's.
			foreach (var b in Scripts()) { GUI.color = Color.white; Run(b, "OnGUI"); }
			GUI.EndFrame();
			Input.EndFrame();
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.target);
			}
			LoadPending();
		}

		static void LoadPending()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			if (!Scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded: it is not a registered scene");
				return;
			}
			foreach (var g in all.Where(g => g.transform.parent == null && !g.keptOnLoad && !g.isPrefab).ToList()) DestroyNow(g);
			// Timed destroys still pending are dropped on a load, even those on objects kept
			// across it, unlike Unity, where a delayed Destroy on a kept object still happens.
			destroys.Clear();
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			building = true;
			try { build(); } finally { building = false; }
			foreach (var c in Live().SelectMany(g => g.components).ToList()) Awake(c);
		}

		// Runs one message on a script that is enabled, starting it first where it has not started.
		static void Run(MonoBehaviour b, string method)
		{
			if (!b.enabled || !b || !b.gameObject.InScene) return;
			if (!b.started)
			{
				b.started = true;
				if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
			}
			if (method != null && b.enabled && b) Call(b, method);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
			return methods[(type, name)] = list.ToArray();
		}

		internal static bool HasMethod(Component c, string name) => Methods(c.GetType(), name).Length > 0;

		// Calls a script's method by name, with no argument or with the one given; an exception is logged and swallowed.
		internal static object Call(Component target, string name, object arg = null, bool hasArg = false)
		{
			var m = Methods(target.GetType(), name).OrderBy(x => x.GetParameters().Length == (hasArg ? 1 : 0) ? 0 : 1).FirstOrDefault(x => x.GetParameters().Length <= 1);
			if (m == null) return null;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { Convert(arg, ps[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(target, name, e.InnerException); }
			catch (ArgumentException e) { LogException(target, name, e); }
			return null;
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && (type.IsPrimitive || type == typeof(string))) return System.Convert.ChangeType(value, type);
			return value;
		}

		internal static void LogException(object target, string method, Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + " (in " + target.GetType().Name + "." + method + ")";
			// Collapsed as in Unity's console: the same exception from the same place is told once.
			if (logged.Add(line)) Console.Error.WriteLine(line);
		}

		internal static void Send(GameObject go, string method, object value, bool hasValue)
		{
			bool received = false;
			foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (!HasMethod(c, method)) continue;
				received = true;
				if (Call(c, method, value, hasValue) is IEnumerator routine) c.StartCoroutine(routine);
			}
			if (!received) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// Runs a coroutine until its next yield.
		internal static void Step(MonoBehaviour owner, Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(owner, "coroutine", e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				switch (top.Current)
				{
					case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; co.frame = frameCount; return;
					case IEnumerator inner: co.stack.Push(inner); continue;
					// Any other yielded value, WaitForFixedUpdate or WaitForEndOfFrame included,
					// resumes after the next frame's Update, unlike Unity, which resumes those
					// after the physics step or at the frame's end.
					default: co.resumeAt = 0; co.frame = frameCount; return;
				}
			}
			co.done = true;
		}

		internal static void ScheduleDestroy(Object o, float at) => destroys.Add((o, at));

		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				go.transform.parent?.children.Remove(go.transform);
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
				all.Remove(go);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		// Instantiate: clones the whole hierarchy, pointing references inside it at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.InScene) foreach (var c in map.Values.OfType<Component>().ToList()) Awake(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.transform.parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in source.transform.children)
			{
				var childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && Serializable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static bool Serializable(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsArray && Serializable(t.GetElementType()))
			|| (t != typeof(object) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t));

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var c) ? c : o;
				case Array a:
					var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
					return copy;
				case string _: return v;
			}
			if (v.GetType().IsValueType) return v;
			var clone = Activator.CreateInstance(v.GetType());
			CopyFields(v, clone, map);
			return clone;
		}
	}
}
