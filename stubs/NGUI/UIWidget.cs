// Stand-in for the NGUI UI plug-in's widgets (UIWidget, UILabel, UISprite, UITexture, UI2DSprite):
// not NGUI, a plain replacement that keeps the widgets' state; the host prints it as the screen.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected Transform mAnchor;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	// The nearest panel up the hierarchy, this object included.
	public UIPanel panel
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
			}
			return null;
		}
	}

	public bool isAnchored { get { return mAnchor != null; } }

	public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }

	// Anchors all four sides to the target with no offsets: the widget is placed on the target and
	// takes its size (a widget's size, or the screen for a panel or the root).
	public void SetAnchor(Transform t)
	{
		mAnchor = t;
		if (t == null) return;
		transform.position = t.position;
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null && w != this) { mWidth = w.width; mHeight = w.height; }
		else if (t.GetComponent<UIPanel>() != null || t.GetComponent<UIRoot>() != null) { mWidth = Screen.width; mHeight = Screen.height; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}
