using UnityEngine;

/// <summary>
/// The player's profile screen.
/// </summary>
public class Panel_ProfileInfo : MonoBehaviour
{
	public void OnBtn_Back()
	{
		SceneChanger.instance.LoadBeforeScene();
	}
}
