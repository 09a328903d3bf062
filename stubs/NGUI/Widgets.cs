// Stand-in for NGUI: the widgets (UIWidget base, UILabel, UISprite, UITexture), UIDrawCall and UIFont.
using System;
using UnityEngine;

/// <summary>Base of every drawn NGUI element: size, depth, colour; fades with the UIPanels above it.</summary>
public class UIWidget : MonoBehaviour
{
	int mWidth = 100;
	int mHeight = 100;
	public int minWidth = 0;
	public int depth = 0;
	public Color color = Color.white;

	public virtual int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>The batch this widget is drawn in; its queue follows the depth (transparent queue 3000 up).</summary>
	public UIDrawCall drawCall { get { return new UIDrawCall { renderQueue = 3000 + depth }; } }

	/// <summary>Own alpha times the alpha of every UIPanel on this object and its ancestors.</summary>
	public float finalAlpha
	{
		get
		{
			float a = alpha;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) a *= p.alpha;
			}
			return a;
		}
	}
}

/// <summary>A draw batch; only its render queue is read.</summary>
public class UIDrawCall
{
	public int renderQueue;
}

/// <summary>A bitmap font; the scripts only assign and compare them.</summary>
public class UIFont : MonoBehaviour
{
}

/// <summary>Text widget. Its width follows the text (longest line × CharWidth px).</summary>
public class UILabel : UIWidget
{
	public const int CharWidth = 16;
	public UIFont font;
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public override int width
	{
		get
		{
			int longest = 0;
			foreach (string line in mText.Split('\n')) longest = Math.Max(longest, line.Length);
			return longest * CharWidth;
		}
	}
}

/// <summary>Sprite widget (an atlas image).</summary>
public class UISprite : UIWidget
{
}

/// <summary>Widget that draws a whole texture.</summary>
public class UITexture : UIWidget
{
	public Texture mainTexture;
}
