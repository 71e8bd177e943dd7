// Host side of the Unity stand-in (not Unity API): what the engine itself does around the scripts.
// It keeps the live objects, runs the frames (Start, FixedUpdate, physics, Update, coroutines,
// LateUpdate, OnGUI, then destroys and level loads), takes the input and hands out what OnGUI drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<(Object o, float time)> destroyAt = new List<(Object, float)>(); // Destroy after a delay
		static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;
		public static bool quit;
		public static readonly List<string> urls = new List<string>(); // what Application.OpenURL opened
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

		// Forgets every object and all engine state (a fresh start of the program).
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			ClearScene();
			frame = 0; Time.time = 0; Time.realtimeSinceStartup = 0;
			quit = false; Application.levelToLoad = null; urls.Clear();
			Input.touches.Clear(); Input.axes.Clear(); Input.keysDown.Clear(); Input.accel = new Vector3(0, 0, -1); // lying flat
			GUI.drawn = new List<GUIDrawn>(); GUI.click = null; AudioListener.volume = 1;
			Random.InitState(1);
		}

		// Loads scene i now: the builder registered for it creates its objects.
		public static void LoadLevel(int i)
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			ClearScene();
			Application.loadedLevel = i;
			scenes[i]();
		}

		static void ClearScene()
		{
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); destroyAt.Clear();
			Physics.Reset();
			Time.timeScale = 1;
		}

		// --- input ---
		public static void SetTouches(params Touch[] t) { Input.touches = new List<Touch>(t); }
		public static void SetAxis(string name, float v) { Input.axes[name] = v; }
		public static void SetAcceleration(Vector3 a) { Input.accel = a; }
		public static void PressKey(KeyCode k) { Input.keysDown.Add(k); }
		// Presses, in the next OnGUI pass, the nth (from 1) GUI button named so (text, texture or style);
		// without one, a label's or picture's name presses the button under it.
		public static bool Click(string text, int n = 1)
		{
			List<GUIDrawn> found = GUI.drawn.FindAll(d => d.kind == "button" && d.Is(text));
			if (found.Count == 0) found = GUI.drawn.FindAll(d => d.Is(text)).ConvertAll(Under).FindAll(b => b != null);
			if (n < 1 || n > found.Count) return false;
			GUI.click = found[n - 1].rect.center;
			GUI.clickText = found[n - 1].name;
			return true;
		}
		// The button that covers most of what d was drawn over.
		static GUIDrawn Under(GUIDrawn d)
		{
			GUIDrawn best = null;
			float most = 0;
			foreach (GUIDrawn b in GUI.drawn)
			{
				float w = Mathf.Min(b.rect.x + b.rect.width, d.rect.x + d.rect.width) - Mathf.Max(b.rect.x, d.rect.x);
				float h = Mathf.Min(b.rect.y + b.rect.height, d.rect.y + d.rect.height) - Mathf.Max(b.rect.y, d.rect.y);
				if (b.kind == "button" && w > 0 && h > 0 && w * h > most) { most = w * h; best = b; }
			}
			return best;
		}
		// What the last OnGUI pass drew.
		public static List<GUIDrawn> Drawn { get { return GUI.drawn; } }

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		// --- frames ---
		public static void Frames(int n) { for (int i = 0; i < n && !quit; i++) Frame(); }
		public static void Frame()
		{
			frame++;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.step;
			RunStarts();
			Each("FixedUpdate");
			Physics.Step(Time.deltaTime);
			RunStarts();
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.Ready) c.Run();
			}
			coroutines.RemoveAll(c => c.done);
			Each("LateUpdate");
			foreach (Behaviour b in behaviours.ToArray())
				if (b is AudioSource a && a.isPlaying) a.time += Time.deltaTime;
			GUI.BeginPass();
			Each("OnGUI");
			GUI.click = null;
			Input.keysDown.Clear();
			pendingDestroy.AddRange(destroyAt.FindAll(d => d.time <= Time.time).ConvertAll(d => d.o));
			destroyAt.RemoveAll(d => d.time <= Time.time);
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			if (Application.levelToLoad != null) { int l = Application.levelToLoad.Value; Application.levelToLoad = null; LoadLevel(l); }
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour mb && !mb.started && Runs(mb)) { mb.started = true; Invoke(mb, "Start", null); }
		}

		static void Each(string method)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b is MonoBehaviour mb && mb.started && Runs(mb)) Invoke(mb, method, null);
		}

		// --- messages ---
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Find(Type t, string name)
		{
			MethodInfo[] res;
			if (methods.TryGetValue((t, name), out res)) return res;
			List<MethodInfo> found = new List<MethodInfo>();
			for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
			{
				foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !found.Exists(f => f.GetBaseDefinition() == m.GetBaseDefinition())) found.Add(m);
				if (found.Count > 0) break;
			}
			return methods[(t, name)] = found.ToArray();
		}

		// Calls the named method of mb (any access), with the argument if it takes one; a method that
		// returns IEnumerator starts as a coroutine. False when mb has no such method.
		internal static bool Invoke(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo[] ms = Find(mb.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == 1 && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? Array.Find(ms, x => x.GetParameters().Length == 0) ?? ms[0];
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			try
			{
				if (m.Invoke(mb, args) is IEnumerator en) StartCoroutine(mb, en);
			}
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			return true;
		}

		// As Unity does, an exception in a script is logged and the frame goes on; tests read errors.
		public static readonly List<Exception> errors = new List<Exception>();
		internal static void Fail(Exception e) { errors.Add(e); Debug.LogWarning(e); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			c.Run();
			return c;
		}

		// --- objects ---
		// An object switched on or off: its enabled scripts hear OnEnable or OnDisable.
		internal static void Switched(GameObject g, bool on)
		{
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.enabled) Invoke(mb, on ? "OnEnable" : "OnDisable", null);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				if (g.activeInHierarchy) Switched(g, false);
				foreach (Component c in g.components) { c.destroyed = true; if (c is Behaviour b) behaviours.Remove(b); }
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb && mb.enabled) Invoke(mb, "OnDisable", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is Behaviour b) behaviours.Remove(b);
			}
			else o.destroyed = true;
		}

		// A copy of g and its children, with the components' field values (references inside the copied
		// hierarchy point at the copies), placed at pos (what Unity's Instantiate does).
		public static GameObject Clone(GameObject g, Vector3 pos, Quaternion rot)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(g, null, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component src && !(src is Transform)) CopyFields(src, kv.Value, map);
			foreach (Object o in map.Values)
				if (o is MonoBehaviour mb) Invoke(mb, "Awake", null);
			copy.transform.position = pos;
			copy.transform.rotation = rot;
			copy.SetActive(true);
			return copy;
		}

		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(g.name) { tag = g.tag };
			c.active = g.active;
			map[g] = c; map[g.transform] = c.transform;
			if (parent != null) c.transform.parent = parent;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localRotation = g.transform.localRotation;
			c.transform.localScale = g.transform.localScale;
			foreach (Component comp in g.components)
				if (!(comp is Transform) && !comp.destroyed) map[comp] = c.AddComponent(comp.GetType(), false);
			foreach (Transform child in g.transform.children) CloneTree(child.gameObject, c.transform, map);
			return c;
		}

		// Engine components keep all their state; scripts their public (serialized) fields.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((t.Namespace == "UnityEngine" || f.IsPublic) && !f.IsInitOnly && f.Name != "started") f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Material mat) return mat.Copy();
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) n.Add(Remap(x, map));
				return n;
			}
			if (v != null && v.GetType().IsSerializable && v.GetType().IsClass && !(v is string) && !(v is Delegate) && v.GetType().Namespace != "System")
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}
}
