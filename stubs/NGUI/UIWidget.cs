// Stand-in for the NGUI kit's widgets: UIWidget, UILabel, UISprite, UITexture, UIToggle and UISlider (0 to 1) hold their state; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public int width { get; set; } = 100;
	public virtual int height { get; set; } = 100;
	public int depth { get; set; }
	public Pivot pivot { get; set; } = Pivot.Center;

	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public Effect effectStyle { get; set; }
	public Vector2 effectDistance { get; set; } = Vector2.one;
	public Overflow overflowMethod { get; set; }

	/// <summary>With ResizeHeight the height follows the text: a line of fontSize for each width's worth of characters (fontSize / 2 wide each).</summary>
	public override int height
	{
		get
		{
			if (overflowMethod != Overflow.ResizeHeight) return base.height;
			int lines = 0;
			foreach (string line in text.Split('\n')) lines += Mathf.Max(1, Mathf.CeilToInt(line.Length * fontSize / 2f / Mathf.Max(1, width)));
			return lines * fontSize;
		}
		set { base.height = value; }
	}
	public string text { get; set; } = "";
	public int fontSize { get; set; } = 20;
	public Color gradientTop { get; set; } = Color.white;
	public Color gradientBottom { get; set; } = Color.white;
	public Color effectColor { get; set; } = Color.black;

	/// <summary>The [url=...] link under a world position: the label's text is laid out in one line over its width from its left edge.</summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		string shown = System.Text.RegularExpressions.Regex.Replace(text, @"\[url=([^\]]*)\]|\[/url\]|\[[0-9a-fA-F]{6}\]|\[-\]|\[[bicsu]\]|\[/[bicsu]\]", m => m.Value.StartsWith("[url=") ? "\u0001" + m.Groups[1].Value + "\u0002" : m.Value == "[/url]" ? "\u0003" : "");
		var plain = new System.Text.StringBuilder();
		var urls = new System.Collections.Generic.List<string>();
		string current = null;
		for (int i = 0; i < shown.Length; i++)
		{
			if (shown[i] == '\u0001') { int end = shown.IndexOf('\u0002', i); current = shown.Substring(i + 1, end - i - 1); i = end; }
			else if (shown[i] == '\u0003') current = null;
			else { plain.Append(shown[i]); urls.Add(current); }
		}
		if (urls.Count == 0 || width <= 0) return null;
		int index = Mathf.FloorToInt((worldPos.x - transform.position.x) / width * urls.Count);
		return index >= 0 && index < urls.Count ? urls[index] : null;
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
}

public class UIAtlas : Object
{
}

public class UISprite : UIWidget
{
	public UIBasicSprite.Type type { get; set; }
	public UIAtlas atlas { get; set; }
	public void MakePixelPerfect() { }
	public float fillAmount { get; set; } = 1f;
	public string spriteName { get; set; } = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIToggle : MonoBehaviour
{
	public bool value { get; set; }
}

public class UISlider : MonoBehaviour
{
	float m_value;
	public float value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
}
