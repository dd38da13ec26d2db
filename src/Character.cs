using UnityEngine;
using Shared;

/// <summary>
/// The player's 3D character: its skin and body, its face and its named animation clips (the
/// clip of an eAnimation is named after it).
/// </summary>
public class Character : FaceMaker.Character
{
	public Color skinColor = Color.white;
	public float skinFactor = 0f;
	public int bodyIndex;
	public int character_code;

	private eAnimation m_currentAnimation = eAnimation.LOBBY_IDLE_1;

	public MainChar MainChar
	{
		get { return GetComponent<MainChar>(); }
	}

	public void SetSkinColor(Color color)
	{
		skinColor = color;
	}

	public void SetFactor(float factor)
	{
		skinFactor = factor;
	}

	public void SetBody(int character, int body)
	{
		bodyIndex = body;
	}

	public void SetAnimation(int layer, eAnimation anim)
	{
		PlayAnimation(anim, false);
	}

	public eAnimation GetCurrentAnimation()
	{
		return m_currentAnimation;
	}

	public void PlayAnimation(eAnimation anim, bool crossFade = true)
	{
		m_currentAnimation = anim;
		if (crossFade)
			GetComponent<Animation>().CrossFade(anim.ToString());
		else
			GetComponent<Animation>().Play(anim.ToString());
	}

	public void CrossFadeAnimation(eAnimation anim)
	{
		PlayAnimation(anim, true);
	}

	/// <summary>The length in seconds of the clip of the current animation.</summary>
	public float GetAnimationLength()
	{
		AnimationState state = GetComponent<Animation>()[m_currentAnimation.ToString()];
		return state != null ? state.length : 0f;
	}

	public void PlayAnimationWithOffset(eAnimation anim, float offset)
	{
		PlayAnimation(anim, false);
		GetComponent<Animation>()[anim.ToString()].time = offset;
	}

	/// <summary>The swing: back-swing while the gauge rises, down-swing and hit, or back to the address.</summary>
	public void PlayShotAnimation(ShotState state)
	{
		switch (state)
		{
			case ShotState.SHOT_INCREASING:
				GetComponent<Animation>().Stop();
				break;
			case ShotState.SHOT_DEINCREASING:
			case ShotState.SHOT_PLAY:
				PlayAnimation(GameManager.selected_club != null && GameManager.selected_club.model_type == eClubModelType.WEDGE ? eAnimation.SHOT_APPROACH : eAnimation.SHOT_DRIVE, false);
				break;
			case ShotState.SHOT_CANCEL:
				PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1);
				break;
		}
	}

	/// <summary>The character fades (while a putt is aimed) and comes back.</summary>
	public void SetTransparency(float alpha)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
	}
}
