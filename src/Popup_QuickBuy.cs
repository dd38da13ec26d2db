using UnityEngine;

/// <summary>
/// Shows an item the player lacks, to buy it at once; cancel closes it.
/// </summary>
public class Popup_QuickBuy : MonoBehaviour
{
	public UILabel itemLabel;

	private string m_panelName = string.Empty;

	public void Initialize(string panelName, int item_idx, Shared.eGlobal_ItemType item_type)
	{
		m_panelName = panelName;
		itemLabel.text = NSUtils.ToStringItemType(item_type);
	}

	public void OnButton_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		PanelManager.RemovePanel(m_panelName);
	}
}
