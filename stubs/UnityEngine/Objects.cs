// Stand-in for the Unity engine's object model (Object, Component, Behaviour, MonoBehaviour, GameObject,
// Transform): the members the game, NGUI replacement and host call, with Unity's lifecycle semantics.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool isDestroyed;
		string sName = string.Empty;

		public virtual string name { get { return sName; } set { sName = value; } }

		internal virtual bool IsDead { get { return isDestroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.IsDead;
			bool bNull = (object)b == null || b.IsDead;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsDead); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Uses the short type name; Unity prints the full one, such as UnityEngine.GameObject.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.transform.root.gameObject.isKept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Objects) {
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		internal override bool IsDead { get { return isDestroyed || owner == null || owner.isDestroyed; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool bEnabled = true;

		public bool enabled
		{
			get { return bEnabled; }
			set {
				if (bEnabled == value) return;
				bEnabled = value;
				if (awoken && !IsDead && owner.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool bActiveSelf = true;
		internal bool isAsset;
		internal bool isKept;
		readonly Transform tf;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tf = new Transform();
			tf.owner = this;
			components.Add(tf);
			Engine.Register(this);
		}

		public Transform transform { get { return tf; } }

		public bool activeSelf { get { return bActiveSelf; } }

		public bool activeInHierarchy
		{
			get { return bActiveSelf && !isDestroyed && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
		}

		internal bool IsInAsset { get { return tf.root.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (bActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			bActiveSelf = value;
			if (wasActive != activeInHierarchy) Engine.ChangeActivation(this, !wasActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (c is T t && !c.isDestroyed) list.Add(t);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in tf) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, false); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true); }

		/// <summary>
		/// Sends to each live component even on an inactive object and only logs a missing
		/// receiver; Unity skips inactive objects and by default reports a missing receiver as an
		/// error.
		/// </summary>
		void SendMessage(string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (!c.isDestroyed) received |= Engine.Send(c, methodName, value, hasValue);
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects) {
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 v3Euler;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTf; }
			// Keeps the local values, so the object moves with its new parent; Unity's parent
			// setter keeps the world placement.
			set {
				if (parentTf != null) parentTf.children.Remove(this);
				parentTf = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform root { get { return parentTf == null ? this : parentTf.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Matches direct children by exact name only; Unity's Find also follows paths such as a/b.
		/// </summary>
		public Transform FindChild(string name)
		{
			foreach (Transform child in children) {
				if (child.name == name) return child;
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale
		{
			get { return parentTf == null ? localScale : Vector3.Scale(parentTf.lossyScale, localScale); }
		}

		public Vector3 position
		{
			// Combines parent scale and offset but not parent rotation, which Unity also applies.
			get { return parentTf == null ? localPosition : parentTf.position + Vector3.Scale(parentTf.lossyScale, localPosition); }
			set {
				if (parentTf == null) {
					localPosition = value;
				} else {
					Vector3 s = parentTf.lossyScale;
					Vector3 d = value - parentTf.position;
					localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
				}
			}
		}

		public Vector3 localEulerAngles
		{
			// Gives back the stored angles wrapped into 0 to 360; Unity derives them from the
			// rotation, so values read back can differ from those set.
			get { return new Vector3(Repeat360(v3Euler.x), Repeat360(v3Euler.y), Repeat360(v3Euler.z)); }
			set { v3Euler = value; }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(v3Euler); }
			set { v3Euler = value.eulerAngles; }
		}

		static float Repeat360(float f)
		{
			f %= 360f;
			return f < 0f ? f + 360f : f;
		}
	}
}
