// Stand-in for the NGUI UI kit's UIRect, UIRoot, UIWidget, UILabel, UISprite, UITexture and UIPanel: plain data holders.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public float alpha = 1f;
	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();

	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}

	public UIRoot root
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIRoot r = t.GetComponent<UIRoot>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualWidth = 1280;
	public int manualHeight = 720;

	/// <summary>
	/// Always manualHeight here; NGUI's UIRoot takes it from its scaling style and, when flexible,
	/// from the screen height.
	/// </summary>
	public int activeHeight { get { return manualHeight; } }
}

public class UIWidget : UIRect
{
	public int width = 100;
	public int height = 100;
	public int depth;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIPanel : UIRect
{
}
