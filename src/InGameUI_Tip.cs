using UnityEngine;

/// <summary>
/// The in-game tip box: a line of advice over its background.
/// </summary>
public class InGameUI_Tip : MonoBehaviour
{
	public UISprite Sprite_Background;
	public UILabel Label_Tip;
}
