// Stand-in for NGUI (UI toolkit, 3.x): the widget and panel types the game calls. Widgets keep what they are given; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public float finalAlpha = 1f;

	public abstract float alpha { get; set; }

	public virtual float CalculateFinalAlpha(int frameID)
	{
		finalAlpha = alpha;
		return finalAlpha;
	}

	public virtual void ParentHasChanged() { }

	protected virtual void OnStart() { }

	protected void Start() { OnStart(); }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha { get { return color.a; } set { color.a = value; } }

	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture == null) return;
		width = mainTexture.width;
		height = mainTexture.height;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : UIRect
{
	public int depth;
	private float m_Alpha = 1f;

	public override float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }

	public void Refresh() { }

	public static UIPanel Find(Transform trans)
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
		}
		return null;
	}
}

public class UIRoot : MonoBehaviour { }
