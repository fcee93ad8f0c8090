// Stand-in for the Unity engine's player loop: scenes, frames, messages, coroutines, Invoke, Instantiate and
// deferred Destroy, plus the few calls that the host and the tests use to run a world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float fWaitUntil;
		internal Coroutine waitFor;
		internal int iSteppedFrame = -1;
		internal bool isDone;
	}

	public static class Engine
	{
		static readonly List<GameObject> listObjects = new List<GameObject>();
		static readonly List<Coroutine> listCoroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string method, float time)> listInvokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<Object> listDestroy = new List<Object>();
		static readonly List<(string name, Action build)> listScenes = new List<(string, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo> dicMethods = new Dictionary<(Type, string), MethodInfo>();
		static bool isBuilding;
		static string sPendingLevel;

		public static readonly List<string> Errors = new List<string>();

		public static event Action OnReset;

		public static IEnumerable<GameObject> Objects
		{
			get { return listObjects.Where(go => !go.isDestroyed && !go.IsInAsset).ToArray(); }
		}

		public static void Reset()
		{
			foreach (GameObject go in listObjects) MarkDestroyed(go);
			listObjects.Clear();
			listCoroutines.Clear();
			listInvokes.Clear();
			listDestroy.Clear();
			listScenes.Clear();
			sPendingLevel = null;
			Time.Reset();
			Screen.SetResolution(640, 1136, true);
			Application.ReadSettings();
			PlayerPrefs.Load();
			Errors.Clear();
			if (OnReset != null) OnReset();
		}

		public static void RegisterScene(string name, Action build) { listScenes.Add((name, build)); }

		internal static int SceneIndex(string name) { return listScenes.FindIndex(s => s.name == name); }

		internal static string SceneName(int index) { return listScenes[index].name; }

		internal static void RequestLevel(string name) { sPendingLevel = name; }

		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		public static void Print(string line)
		{
			Console.Out.WriteLine(line);
			Debug.Log(line);
		}

		public static void Call(Action action)
		{
			try {
				action();
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}

		public static void LoadScene(string name)
		{
			int index = SceneIndex(name);
			if (index < 0) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in listObjects.ToArray()) {
				if (go.transform.parent == null && !go.isKept) DestroyNow(go);
			}
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			int iFirst = listObjects.Count;
			isBuilding = true;
			try {
				listScenes[index].build();
			} finally {
				isBuilding = false;
			}
			foreach (GameObject go in listObjects.Skip(iFirst).ToArray()) {
				if (go.transform.parent == null && !go.isAsset && go.activeSelf) ChangeActivation(go, true);
			}
		}

		public static void Frame()
		{
			Time.Advance();
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.enabled && mb.awoken) list.Add(mb);
				}
			}
			foreach (MonoBehaviour mb in list) {
				if (!mb.started && !mb.IsDead) {
					mb.started = true;
					Send(mb, "Start", null, false);
				}
			}
			// Only Start and Update are sent by this loop; LateUpdate, FixedUpdate and OnGUI,
			// which Unity also calls, never run.
			foreach (MonoBehaviour mb in list) {
				if (mb.started && mb.enabled && !mb.IsDead && mb.gameObject.activeInHierarchy) Send(mb, "Update", null, false);
			}
			foreach (Coroutine co in listCoroutines.ToArray()) {
				if (co.isDone || co.iSteppedFrame == Time.frameCount) continue;
				if (co.fWaitUntil > Time.time || (co.waitFor != null && !co.waitFor.isDone)) continue;
				Step(co);
			}
			listCoroutines.RemoveAll(co => co.isDone);
			foreach (var inv in listInvokes.Where(i => i.time <= Time.time).ToArray()) {
				listInvokes.Remove(inv);
				if (!inv.mb.IsDead) Send(inv.mb, inv.method, null, false);
			}
			while (0 < listDestroy.Count) {
				Object obj = listDestroy[0];
				listDestroy.RemoveAt(0);
				if (obj is GameObject go) {
					DestroyNow(go);
				} else if (obj is Component c && !c.IsDead) {
					// A destroyed component gets OnDisable but never OnDestroy here, unlike Unity,
					// which calls OnDestroy on an awakened MonoBehaviour removed by Destroy.
					if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy) Send(c, "OnDisable", null, false);
					StopCoroutines(c);
					c.isDestroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			if (sPendingLevel != null) {
				string name = sPendingLevel;
				sPendingLevel = null;
				LoadScene(name);
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 30f);
			for (int i = 0; i < frames; i++) Frame();
		}

		internal static void Register(GameObject go) { listObjects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (isBuilding || go.IsInAsset || !go.activeInHierarchy) return;
			Awaken(c);
		}

		static void Awaken(Component c)
		{
			if (!c.awoken) {
				c.awoken = true;
				Send(c, "Awake", null, false);
			}
			if (c is Behaviour b && b.enabled && !c.IsDead) Send(c, "OnEnable", null, false);
		}

		internal static void ChangeActivation(GameObject go, bool isActive)
		{
			if (isBuilding || go.IsInAsset || go.isDestroyed) return;
			foreach (Component c in go.components.ToArray()) {
				if (isActive) {
					Awaken(c);
				} else if (c.awoken) {
					if (c is Behaviour b && b.enabled) Send(c, "OnDisable", null, false);
					StopCoroutines(c);
				}
			}
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf) ChangeActivation(child.gameObject, isActive);
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if ((object)obj != null && !listDestroy.Contains(obj)) listDestroy.Add(obj);
		}

		static void DestroyNow(GameObject go)
		{
			if (go.isDestroyed) return;
			if (go.activeInHierarchy) ChangeActivation(go, false);
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken) Send(c, "OnDestroy", null, false);
			}
			go.transform.parent = null;
			MarkDestroyed(go);
			listObjects.Remove(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.isDestroyed = true;
			foreach (Component c in go.components) {
				c.isDestroyed = true;
				StopCoroutines(c);
			}
		}

		static void StopCoroutines(Component c)
		{
			foreach (Coroutine co in listCoroutines) {
				if (co.owner == c) co.isDone = true;
			}
			listInvokes.RemoveAll(i => i.mb == c);
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay) { listInvokes.Add((mb, method, Time.time + delay)); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.isDone = true;
				return co;
			}
			listCoroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.iSteppedFrame = Time.frameCount;
			co.waitFor = null;
			try {
				if (!co.routine.MoveNext()) {
					co.isDone = true;
					return;
				}
			} catch (Exception e) {
				Debug.LogException(e);
				co.isDone = true;
				return;
			}
			object y = co.routine.Current;
			// Any other yielded value, null included, just resumes on the next Frame, so yield
			// instructions that Unity times differently, such as WaitForEndOfFrame, lose that
			// timing here.
			if (y is WaitForSeconds w) {
				co.fWaitUntil = Time.time + w.seconds;
			} else if (y is Coroutine sub) {
				co.waitFor = sub;
			} else if (y is IEnumerator nested) {
				co.waitFor = StartCoroutine(co.owner, nested);
			}
		}

		internal static bool Send(Component c, string methodName, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(c.GetType(), methodName);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type t = ps[0].ParameterType;
				args = new object[] { hasValue ? value : (t.IsValueType ? Activator.CreateInstance(t) : null) };
			}
			try {
				object ret = m.Invoke(c, args);
				if (ret is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			if (dicMethods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (found != null) break;
			}
			dicMethods[(type, name)] = found;
			return found;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			bool wasBuilding = isBuilding;
			isBuilding = true;
			GameObject clone = CloneTree(src, map, pairs);
			isBuilding = wasBuilding;
			foreach (Component c in pairs) CopyFields(c, (Component)map[c], map);
			clone.name = src.name + "(Clone)";
			if (position.HasValue) clone.transform.localPosition = position.Value;
			if (rotation.HasValue) clone.transform.localRotation = rotation.Value;
			if (clone.activeSelf) ChangeActivation(clone, true);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.bActiveSelf = src.bActiveSelf;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localScale = src.transform.localScale;
			go.transform.localEulerAngles = src.transform.localEulerAngles;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = go;
				go.components.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach (Transform child in src.transform) CloneTree(child.gameObject, map, pairs).transform.parent = go.transform;
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool isSerialized = (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) || f.IsDefined(typeof(SerializeField), true);
					if (!isSerialized || f.IsInitOnly) continue;
					if (CopyValue(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
				}
			}
		}

		static bool CopyValue(object value, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			// A null value is copied as null, even for a field of a custom serializable class,
			// which Unity's serializer fills with a new instance instead.
			if (value == null) return true;
			if (value is Object o) {
				if (map.TryGetValue(o, out Object m)) copy = m;
				return true;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string) return true;
			if (value is Delegate) return false;
			if (t.IsArray) {
				Array a = (Array)value;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					CopyValue(a.GetValue(i), map, out object e);
					n.SetValue(e, i);
				}
				copy = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) {
					CopyValue(item, map, out object e);
					n.Add(e);
				}
				copy = n;
				return true;
			}
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly) {
				copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, copy, map);
				return true;
			}
			return false;
		}
	}
}
