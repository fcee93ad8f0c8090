// Stand-in for the NGUI UI kit's UICamera, UIButton, UIEventTrigger and EventDelegate: taps arrive as OnPress/OnClick messages.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition;
	static Camera sCamera;

	public static Camera currentCamera
	{
		get
		{
			if (sCamera == null) sCamera = new GameObject("UICamera").AddComponent<Camera>();
			return sCamera;
		}
		set { sCamera = value; }
	}

	static bool Accepts(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton button = go.GetComponent<UIButton>();
		return button == null || button.isEnabled;
	}

	public static bool Tap(GameObject go)
	{
		if (!Accepts(go)) return false;
		Vector3 p = go.transform.position;
		lastTouchPosition = new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
		return true;
	}

	public static bool Press(GameObject go, bool isDown)
	{
		if (!Accepts(go)) return false;
		go.SendMessage("OnPress", isDown);
		return true;
	}
}

public class UIButton : MonoBehaviour
{
	/// <summary>
	/// A plain field here; NGUI's isEnabled is a property worked out from the component and its
	/// collider being enabled.
	/// </summary>
	public bool isEnabled = true;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();

	void OnPress(bool isDown) { EventDelegate.Execute(isDown ? onPress : onRelease); }

	void OnDragOut() { EventDelegate.Execute(onDragOut); }
}

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback; // only for a callback whose Target is not a MonoBehaviour (not copied by Instantiate)

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			Callback cb = mCallback;
			Engine.Call(() => cb());
			return;
		}
		MonoBehaviour t = mTarget;
		if (t == null || string.IsNullOrEmpty(mMethodName)) return;
		MethodInfo m = null;
		// Only a parameterless method is found here; NGUI's EventDelegate also calls methods that
		// take parameters.
		for (System.Type type = t.GetType(); type != null && m == null; type = type.BaseType)
			m = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
		if (m == null)
		{
			Debug.LogError("EventDelegate: no method " + mMethodName + "() on " + t.GetType().Name);
			return;
		}
		Engine.Call(() => m.Invoke(t, BindingFlags.DoNotWrapExceptions, null, null, null));
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null) list[i].Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		// Always appends; NGUI's Add skips a callback that is already in the list.
		EventDelegate del = new EventDelegate(callback.Target as MonoBehaviour, callback.Method.Name);
		if (!(callback.Target is MonoBehaviour)) del.mCallback = callback;
		list.Add(del);
		return del;
	}
}
