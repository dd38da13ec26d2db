using UnityEngine;

/// <summary>
/// A pop-up that tweens in and out.
/// </summary>
public class PopupTweenAnimation : MonoBehaviour
{
	public void TweenShow()
	{
		gameObject.SetActive(true);
	}

	public void TweenHide()
	{
		gameObject.SetActive(false);
	}
}
