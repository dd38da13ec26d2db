using UnityEngine;

/// <summary>
/// The details of a stage reward.
/// </summary>
public class Popup_RewardDetail : MonoBehaviour
{
	public void OnBtn_Ok()
	{
		gameObject.SetActive(false);
	}
}
