/*
 * Stand-in for the Unity engine's player loop, which the host drives frame by frame: scene loading
 * through the host's scene table, the MonoBehaviour life cycle (Awake, OnEnable, Start, Update,
 * OnDisable, OnDestroy), coroutines, Invoke, Instantiate, Destroy at the end of the frame, and a
 * simple box overlap that sends OnTriggerEnter2D. An exception in a script is printed and the
 * frame goes on, as the engine does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the host-driven loop. Each Step advances time by a fixed amount, sends Start to newly
	/// live scripts, and runs the host's input, Update, due Invoke calls, resumable coroutines and
	/// tweens. It then checks overlaps, carries out queued destroys and loads any pending scene.
	/// Objects made by a scene builder get Awake and OnEnable only after the whole builder has run.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		/// <summary>Scene builders by name; each creates the scene's objects and sets their fields.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static Action<string> output = Console.WriteLine;
		public static string currentScene;
		public static bool quitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> destroyQueue = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static string pendingScene;
		static int building;
		static int makingPrefab;
		static readonly List<GameObject> created = new List<GameObject>();

		public static void Print(string line) { output(line); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.activeInHierarchy).ToList(); }

		/// <summary>Every object of the loaded scenes, active or not, in creation order.</summary>
		public static IReadOnlyList<GameObject> All { get { return objects; } }

		/// <summary>Objects made inside build are prefabs: kept out of the scene until instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			makingPrefab++;
			try { return build(); } finally { makingPrefab--; }
		}

		internal static void Register(GameObject go)
		{
			if (makingPrefab > 0) { go.isPrefab = true; return; }
			objects.Add(go);
			if (building > 0) created.Add(go);
		}

		internal static T AddComponent<T>(GameObject go, T c) where T : Component
		{
			c.gameObject = go;
			go.components.Add(c);
			if (building == 0 && !go.isPrefab) Refresh(go);
			return c;
		}

		internal static void KeepOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		// ---------------------------------------------------------------- life cycle

		/// <summary>Brings one object's scripts in line with its active state.</summary>
		internal static void Refresh(GameObject go)
		{
			if (go.isPrefab || building > 0) return;
			bool live = go.activeInHierarchy;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (m.destroyed) continue;
				if (live && !m.awoken) { m.awoken = true; Send(m, "Awake"); }
				bool on = live && m.enabled && !m.destroyed;
				if (on && !m.live) { m.live = true; Send(m, "OnEnable"); }
				else if (!on && m.live) { m.live = false; Send(m, "OnDisable"); }
				if (!go.activeInHierarchy) StopCoroutines(m, null);
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			Refresh(go);
			foreach (Transform child in go.transform.children.ToList()) RefreshTree(child.gameObject);
		}

		/// <summary>
		/// A component is destroyed at once here, with OnDisable and OnDestroy sent during this
		/// call, unlike Unity, which waits until after the current Update loop. A request to
		/// destroy a Transform does nothing.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if (obj is GameObject go) destroyQueue.Add(go);
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour m && m.live) { m.live = false; Send(m, "OnDisable"); }
				if (c is MonoBehaviour d && d.awoken) Send(d, "OnDestroy");
				c.destroyed = true;
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>())
				if (m.live) { m.live = false; Send(m, "OnDisable"); }
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>())
				if (m.awoken) Send(m, "OnDestroy");
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
			{
				if (c is Transform) continue;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped))
							f.SetValue(c, mapped);
			}
			RefreshTree(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, selfActive = source.selfActive };
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) { go.transform.SetParent(parent, false); }
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = c.ShallowCopy();
				copy.gameObject = go;
				if (copy is MonoBehaviour m) { m.awoken = m.started = m.live = false; }
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
			return go;
		}

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name);
			return methods[(type, name)] = found;
		}

		internal static object Call(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi = Method(m.GetType(), name);
			if (mi == null) { Print("error: " + m.GetType().Name + " has no method " + name); return null; }
			try { return mi.Invoke(m, mi.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(m, name, e.InnerException); return null; }
		}

		static void Send(MonoBehaviour m, string name, params object[] args)
		{
			if (Method(m.GetType(), name) != null) Call(m, name, args);
		}

		public static void Report(object where, string name, Exception e)
		{
			Print("error: " + (where is MonoBehaviour m ? m.GetType().Name : where) + "." + name + ": " + e);
		}

		// ---------------------------------------------------------------- coroutines and invoke

		class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public Coroutine handle; public float resumeAt; }
		class Invocation { public MonoBehaviour owner; public string name; public float at; public float rate; }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			if (body == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Print("error: coroutine " + (name ?? "") + " couldn't be started because " + owner.name + " is inactive");
				return null;
			}
			var r = new Routine { owner = owner, name = name, body = body, handle = new Coroutine() };
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Advance(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) { r.handle.done = true; return; }
			}
			catch (Exception e) { Report(r.owner, r.name ?? "coroutine", e); r.handle.done = true; return; }
			if (r.body.Current is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
		}

		static bool Waiting(Routine r)
		{
			object current = r.body.Current;
			if (current is WaitForSeconds) return Time.time < r.resumeAt - 1e-4f;
			if (current is Coroutine c) return !c.done;
			if (current is CustomYieldInstruction y) return y.keepWaiting;
			return false;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == (object)owner && (name == null || r.name == name)) r.handle.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, name = name, at = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return invokes.Any(i => i.owner == (object)owner && i.name == name);
		}

		// ---------------------------------------------------------------- frames and scenes

		public static void LoadScene(string name) { pendingScene = name; }

		/// <summary>Runs one frame; input runs after Start and before Update, as touch events do.</summary>
		public static void Step(Action input = null)
		{
			// Every frame lasts exactly FrameTime, so deltaTime never varies as it does in the
			// real player.
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			Time.frameCount++;
			foreach (MonoBehaviour m in Behaviours())
				if (m.live && !m.started && !m.destroyed) { m.started = true; Send(m, "Start"); }
			if (input != null)
			{
				try { input(); } catch (Exception e) { Report("input", "event", e); }
			}
			foreach (MonoBehaviour m in Behaviours())
				if (m.live && m.started && !m.destroyed) Send(m, "Update");
			foreach (Invocation i in invokes.OrderBy(i => i.at).ToList())
			{
				if (i.at > Time.time + 1e-4f || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
				Call(i.owner, i.name);
			}
			foreach (Routine r in routines.ToList())
			{
				if (r.handle.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.handle.done = true; continue; }
				if (!Waiting(r)) Advance(r);
			}
			routines.RemoveAll(r => r.handle.done);
			DG.Tweening.DOTween.Step(FrameTime);
			Physics();
			EndOfFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void EndOfFrame()
		{
			foreach (GameObject go in destroyQueue.ToList()) DestroyNow(go);
			destroyQueue.Clear();
			Input.EndFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.transform.root.gameObject.keepOnLoad).ToList())
					DestroyNow(go);
				Build(name);
			}
		}

		static void Build(string name)
		{
			currentScene = name;
			Print("scene: " + name);
			created.Clear();
			building++;
			try { scenes[name](); } finally { building--; }
			foreach (GameObject go in created.ToList()) Refresh(go);
			created.Clear();
			foreach (GameObject go in destroyQueue.ToList()) DestroyNow(go);
			destroyQueue.Clear();
		}

		/// <summary>Loads the first scene at once, as the player does at launch.</summary>
		public static void Boot(string firstScene) { Build(firstScene); }

		// ---------------------------------------------------------------- physics

		static readonly Dictionary<Type, bool> hasTrigger = new Dictionary<Type, bool>();

		static bool Listens(GameObject go)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>())
			{
				Type t = m.GetType();
				if (!hasTrigger.TryGetValue(t, out bool yes)) hasTrigger[t] = yes = Method(t, "OnTriggerEnter2D") != null;
				if (yes) return true;
			}
			return false;
		}

		/// <summary>
		/// Only first contact is reported: OnTriggerStay2D and OnTriggerExit2D are never sent.
		/// Unlike Unity, no Rigidbody2D is needed and isTrigger is never read, so any two enabled
		/// colliders on different active objects count once they overlap, if either object has a
		/// script with OnTriggerEnter2D.
		/// </summary>
		static void Physics()
		{
			List<Collider2D> colliders = objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			var listens = colliders.Select(c => Listens(c.gameObject)).ToList();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || !(listens[i] || listens[j]) || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			touching = now;
			foreach (var (a, b) in entered)
			{
				Trigger(a, b);
				Trigger(b, a);
			}
		}

		static void Trigger(Collider2D self, Collider2D other)
		{
			if (!self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (m.live) Send(m, "OnTriggerEnter2D", other);
		}
	}
}
