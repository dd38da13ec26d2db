using UnityEngine;

/// <summary>
/// The character creation screen, made in steps.
/// </summary>
public class CreateCharacterGlobal_Main : MonoBehaviour
{
	public int m_step = 0;

	/// <summary>Goes back one step; false on the first step, where there is nothing to go back to.</summary>
	public bool OnBackKeyFunc()
	{
		if (m_step == 0)
			return false;
		m_step--;
		return true;
	}
}
