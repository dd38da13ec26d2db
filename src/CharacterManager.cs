using System;
using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// Loads and keeps the player's 3D character, its clubs and its bag across scenes. The models
/// are blank placeholders: a character is its animation clips, its face and the bone that holds
/// the club.
/// </summary>
public class CharacterManager : SingletonMonoBehaviour<CharacterManager>
{
	/// <summary>Clip lengths in seconds of the placeholder animations; other clips last DEFAULT_CLIP_LENGTH.</summary>
	static readonly Dictionary<eAnimation, float> s_clipLength = new Dictionary<eAnimation, float>
	{
		{ eAnimation.LOBBY_IDLE_1, 3f },
		{ eAnimation.LOBBY_IDLE_2, 4f },
		{ eAnimation.LOBBY_IDLE_3, 4.5f },
		{ eAnimation.LOBBY_IDLE_4, 5f },
		{ eAnimation.SHOT_DRIVE, 3f },
	};
	const float DEFAULT_CLIP_LENGTH = 2f;

	public bool isAnimationSetting = false;

	private Character m_character;
	private GameObject m_bag;
	private Dictionary<eClubDetailType, GameObject> m_clubs = new Dictionary<eClubDetailType, GameObject>();

	public override void Init()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>Makes the character of the current character instance, hidden, then calls onLoaded.</summary>
	public static void LoadCharacter(Action onLoaded)
	{
		CharacterManager manager = Instance;
		if (manager.m_character == null)
		{
			GameObject body = new GameObject(string.Format("Character_{0}", CommonDataCenter.m_currentCharacterInstance.character.index));
			body.transform.parent = manager.transform;
			body.AddComponent<Animation>();
			Character character = body.AddComponent<Character>();
			MainChar mainChar = body.AddComponent<MainChar>();
			mainChar.putter_bone = new GameObject("putter_bone").transform;
			mainChar.putter_bone.parent = body.transform;
			GameObject face = new GameObject("face");
			face.transform.parent = body.transform;
			character.face = face.AddComponent<FaceMaker.FaceAnimator>();
			body.SetActive(false);
			manager.m_character = character;
		}
		if (onLoaded != null)
			onLoaded();
	}

	public static Character GetCharacter()
	{
		return IsInit ? Instance.m_character : null;
	}

	/// <summary>Makes the club model of a skin for a kind of club, hidden, unless that one is already loaded.</summary>
	public static void LoadClub(int clubSkinIndex, eClubDetailType detailType)
	{
		CharacterManager manager = Instance;
		string clubName = string.Format("club_{0}_{1}", clubSkinIndex, detailType);
		GameObject club;
		if (manager.m_clubs.TryGetValue(detailType, out club) && club != null && club.name == clubName)
			return;
		if (club != null)
			Destroy(club);
		club = new GameObject(clubName);
		club.transform.parent = manager.transform;
		club.SetActive(false);
		manager.m_clubs[detailType] = club;
	}

	public static GameObject GetClub(eClubDetailType detailType)
	{
		GameObject club;
		if (IsInit && Instance.m_clubs.TryGetValue(detailType, out club) && club != null)
			return club;
		return null;
	}

	public static void SetActiveBag(bool isActive)
	{
		CharacterManager manager = Instance;
		if (manager.m_bag == null)
		{
			manager.m_bag = new GameObject("ClubBag");
			manager.m_bag.transform.parent = manager.transform;
		}
		manager.m_bag.SetActive(isActive);
	}

	public static void SetActiveCharacter(bool isActive)
	{
		Character character = GetCharacter();
		if (character != null)
			character.gameObject.SetActive(isActive);
	}

	/// <summary>Drops the loaded characters.</summary>
	public static void Clear()
	{
		if ( IsInit )
			Destroy( Instance.gameObject );
	}

	/// <summary>Gives the character its animation clips, then calls onLoaded.</summary>
	public void LoadCharAnimation(Action onLoaded)
	{
		Animation anim = m_character.GetComponent<Animation>();
		foreach (eAnimation clipType in Enum.GetValues(typeof(eAnimation)))
		{
			float length;
			if (!s_clipLength.TryGetValue(clipType, out length))
				length = DEFAULT_CLIP_LENGTH;
			anim.AddClip(new AnimationClip { name = clipType.ToString(), length = length }, clipType.ToString());
		}
		isAnimationSetting = true;
		if (onLoaded != null)
			onLoaded();
	}
}
