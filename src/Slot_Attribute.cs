using UnityEngine;

/// <summary>
/// One costume attribute and how many worn costumes have it.
/// </summary>
public class Slot_Attribute : MonoBehaviour
{
	public UISprite Sprite_Attribute;
	public UILabel Label_Count;

	public void SetSlot(int attribute, int count)
	{
		Sprite_Attribute.spriteName = string.Format("attribute_{0:00}", attribute);
		Label_Count.text = string.Format("x{0}", count);
	}
}
