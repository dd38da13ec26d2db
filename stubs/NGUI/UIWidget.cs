// Stand-in for the NGUI kit's widgets: UIWidget, UILabel, UISprite and UITexture hold their state; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
	public int depth { get; set; }
	public Pivot pivot { get; set; } = Pivot.Center;

	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
	public int fontSize { get; set; } = 20;
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; } = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}
