/*
 * Fills one feedback tip card from a GameTip: localized title, subtitle, multi-line description
 * and a CDN image, and records its order.
 */
using UnityEngine;

public class Feedback_Item : MonoBehaviour
{
	public UILabel 				Label_Title;
	public UILabel 				Label_LowerTitle;
	public UILabel[] 			Label_LowerDesc;
	public GameObject 			Img_parent;

	int							m_order;

	public void Init_Item(Shared.GameTip tip_info, int order)
	{
		// Kept so Get_Order can report the position this card was built for.
		m_order = order;

		Label_Title.text = Localization.Get(tip_info.strSubCategoryKey);
		Label_LowerTitle.text = Localization.Get(tip_info.strSubTitleKey);
		string text = Localization.Get(tip_info.strDescKey);
		// Each description line goes into its own label; lines beyond the label count are dropped,
		// and labels beyond the line count keep their previous text.
		string[] splitStrings = text.Split('\n');
		for (int i = 0; i < splitStrings.Length; ++i) 
		{
			if(i >= Label_LowerDesc.Length) break;

			Label_LowerDesc[i].text = splitStrings[i];
		}
		CDNImageDrawer.instance.MakeFeedbackImageObject(tip_info.imgName, Img_parent, null, 4);
	}

	public int Get_Order()
	{
		return m_order;
	}
}
