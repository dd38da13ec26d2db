using UnityEngine;

/// <summary>
/// A player of the hole: slot, turn order, and the objects of his character and ball.
/// </summary>
public class InGameUserMeta
{
	public int slotNum;
	public int currentOrder;
	public bool isMe;
	public Character character;
	public MainChar mainChar;
	public GameObject ball;
	public BallTrailer ballTrailer;

	public void SetMetaActive(bool active)
	{
		if (character != null)
			character.gameObject.SetActive(active);
		if (ball != null)
			ball.SetActive(active);
	}
}
