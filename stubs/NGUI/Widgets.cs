// Stand-in for the NGUI widgets the app's scripts use: they keep the values the scripts set and read. There is no
// layout and no drawing here; the host prints what they show.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = new Color(1f, 1f, 1f, 1f);
	public NGUIText.Alignment alignment;

	// No layout here, so the point can't be placed on the text: the label's [url=...] link is the one clicked.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		int start = text.IndexOf("[url=");
		int end = start < 0 ? -1 : text.IndexOf(']', start);
		return end < 0 ? null : text.Substring(start + 5, end - start - 5);
	}
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public int width, height;

	public void MakePixelPerfect()
	{
		if (mainTexture == null) return;
		width = mainTexture.width;
		height = mainTexture.height;
	}
}

public class UIButton : MonoBehaviour
{
	public string normalSprite = "";
	public bool isEnabled = true;
	public Color defaultColor = new Color(1f, 1f, 1f, 1f);
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public class UIScrollView : MonoBehaviour
{
	public void UpdateScrollbars(bool recalculateBounds) { }

	public void ResetPosition() { }
}

public class UIGrid : MonoBehaviour
{
	// The children keep the order they were added in.
	public void Reposition() { }

	public int GetIndex(Transform trans)
	{
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i) == trans) return i;
		return -1;
	}
}

public class UICamera : MonoBehaviour
{
	public static Vector3 lastWorldPosition;
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}
