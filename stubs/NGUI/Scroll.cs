// Stand-in for the NGUI UI kit's UIScrollView, UIProgressBar, UIScrollBar and UIGrid: values kept, grid laid out in a column.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public Vector2 dragAmount;

	public void ResetPosition() { dragAmount = Vector2.zero; }

	public void SetDragAmount(float x, float y, bool updateScrollbars) { dragAmount = new Vector2(x, y); }
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
	public float alpha = 1f;
}

public class UIScrollBar : UIProgressBar
{
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	public void AddChild(Transform t) { t.parent = transform; }

	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			t.localPosition = new Vector3(0f, -i * cellHeight, t.localPosition.z);
		}
	}
}
