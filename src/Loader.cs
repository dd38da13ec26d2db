using UnityEngine;

/// <summary>
/// Base of the scenes' loaders: what every scene sets up before its own panels.
/// </summary>
public class Loader : MonoBehaviour
{
	protected virtual void Awake()
	{
		Time.timeScale = 1f;
	}
}
