using UnityEngine;
using Shared;

/// <summary>
/// The character's body in the scene: where it stands and the bone that holds the club.
/// </summary>
public class MainChar : MonoBehaviour
{
	public Transform putter_bone;

	private Vector3 offsetPosition;

	public void SetOffsetPosition(Vector3 position)
	{
		offsetPosition = position;
	}

	/// <summary>Puts the character back where it stands and the clubs held on the bone back in hand.</summary>
	public void RepositionClub()
	{
		transform.position = offsetPosition;
		foreach (Transform club in putter_bone)
		{
			club.localPosition = Vector3.zero;
			club.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
	}

	/// <summary>The scale a club model of the type takes on the bone: the putter's model is drawn larger and held smaller.</summary>
	public Vector3 GetPutterBoneScaleOffset(eClubModelType modelType)
	{
		if (modelType == eClubModelType.PUTTER)
			return new Vector3(0.8f, 0.8f, 0.8f);
		return Vector3.one;
	}

	public GameObject clubEffect;
	public GameObject clubTrailEffect;

	/// <summary>The selected club in hand ('isEnter': for the entrance).</summary>
	public void ActiveTool(bool isEnter)
	{
		ActiveTool(GameManager.selected_club_kind_detail, isEnter);
	}

	public void ActiveTool(eClubDetailType type, bool isEnter)
	{
		if (putter_bone != null)
			putter_bone.gameObject.SetActive(true);
	}

	public void DeactiveTool()
	{
		if (putter_bone != null)
			putter_bone.gameObject.SetActive(false);
	}

	public void ActiveClubEffect(bool active)
	{
		if (clubEffect != null)
			clubEffect.SetActive(active);
	}

	public void ActiveClubTrailEffect(bool active)
	{
		if (clubTrailEffect != null)
			clubTrailEffect.SetActive(active);
	}
}
