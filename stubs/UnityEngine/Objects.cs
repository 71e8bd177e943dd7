// Plain stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// Unity does not exist on this machine. Host-side calls live in Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 13 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && !this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { if (!ReferenceEquals(o, null)) Host.pendingDestroy.Add(o); }
		public static void Destroy(Object o, float t) { if (!ReferenceEquals(o, null)) Host.destroyAt.Add((o, Time.time + t)); }
		public static void DestroyObject(Object o) { Destroy(o); }
		public static void DestroyImmediate(Object o) { Host.DestroyNow(o); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component AddComponent(Type t) { return AddComponent(t, true); }
		internal Component AddComponent(Type t, bool awake)
		{
			if (awake)
				foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
					if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(t);
			Serializer.FillDefaults(c);
			Attach(c);
			if (awake && c is MonoBehaviour mb) Host.Invoke(mb, "Awake", null);
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b) Host.behaviours.Add(b);
		}

		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Host.Switched(this, value);
		}
		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (Transform c in transform.children.ToArray()) c.gameObject.SetActiveRecursively(value);
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) found |= Host.Invoke(mb, method, value);
			// A missing receiver is only logged as a warning in this stub, unlike Unity, which
			// logs it as an error.
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogWarning("SendMessage " + method + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			// A tag that matches nothing gives null in this stub, unlike Unity, which throws when
			// the tag is not defined in its tag list.
			foreach (GameObject g in Host.objects) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			// This stub calls OnEnable or OnDisable even while the GameObject is inactive, unlike
			// Unity, which calls them only for an object that is active in the hierarchy.
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb) Host.Invoke(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: a stack of enumerators driven once per frame by Host.
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;

		internal void Run()
		{
			try { if (!routine.MoveNext()) { done = true; return; } }
			catch (Exception e) { done = true; Host.Fail(e); return; }
			object y = routine.Current;
			resumeFrame = Host.frame + 1;
			resumeTime = 0;
			waitFor = null;
			if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
			else if (y is Coroutine c) waitFor = c;
			else if (y is IEnumerator e) waitFor = Host.StartCoroutine(owner, e);
		}
		internal bool Ready { get { return Host.frame >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done); } }
	}

	// What Unity's serializer does before Awake: public fields of strings, arrays, GUIStyles and
	// [Serializable] plain classes are never null.
	static class Serializer
	{
		internal static void FillDefaults(object o, int depth = 0)
		{
			if (depth > 5) return;
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t == typeof(GUIStyle)) v = new GUIStyle();
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && t.Namespace != "System")
				{
					v = Activator.CreateInstance(t);
					FillDefaults(v, depth + 1);
				}
				if (v != null) f.SetValue(o, v);
			}
		}
	}
}
