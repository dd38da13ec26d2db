using UnityEngine;

/// <summary>
/// The box under the character that receives its shadow; it is set to the character's feet.
/// </summary>
public class ShadowReceiveBox : MonoBehaviour
{
	private static ShadowReceiveBox s_instance;

	void Awake()
	{
		s_instance = this;
	}

	public static void SetPosition(Vector3 position)
	{
		if (s_instance != null)
			s_instance.transform.position = position;
	}
}
