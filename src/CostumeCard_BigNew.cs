using UnityEngine;

/// <summary>
/// A costume card: the costume's image and its enchant level.
/// </summary>
public class CostumeCard_BigNew : MonoBehaviour
{
	public GameObject Img_Parent;
	public UILabel Label_Level;

	private GameObject Obj_Costume = null;

	public void Init(int itemIndex, int level)
	{
		Label_Level.text = string.Format("+{0}", level);
		if (Obj_Costume != null)
			DestroyImmediate(Obj_Costume);
		Obj_Costume = CDNImageDrawer.instance.Global_MakeItemImageObject(itemIndex, CDNImageDrawer.eItemImageDrawerType.COSTUME, Img_Parent, 3, -1);
	}
}
