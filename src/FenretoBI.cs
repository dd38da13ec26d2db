/*
 * Steps a sprite through a list of frame names at a fixed 0.066-second interval and sets isEnd
 * once the frame index reaches maxIndex; SetAlpha fades the animated sprite and the text sprite
 * together.
 */
using UnityEngine;

/*=========================================================================
 * 
 * 	설명
 * 	-3D공간에서 BI의 애니메이션을 재생한다.
 * 	
 * =======================================================================*/
public class FenretoBI : MonoBehaviour
{
	public UISprite		m_sprite;
	public UISprite		Sprite_BiText;
	public string[]		m_spriteNames;
	public float[]		m_playTime;
	public bool			isEnd = false;
	private float		totalTime;
	private int			curIndex;
	public int			maxIndex = 25;
	void Start()
	{
		m_sprite.spriteName = m_spriteNames[0];
	}

	void FixedUpdate()
	{
		if( isEnd )
			return;

		totalTime += Time.deltaTime;

		// This is tested before the index is recomputed, so isEnd is set one step after the index
		// first reaches maxIndex (25 × 0.066 = 1.65 s at the default).
		if ( curIndex >= maxIndex )
		{
			totalTime = 0.0f;
			isEnd = true;
			return;
		}

		// The frame index comes from elapsed time: 0.2 s / 0.066 = 3.03 gives frame 3. Indices
		// past the array keep showing the last name.
		curIndex = (int)(totalTime / 0.066f);

		if ( curIndex < m_spriteNames.Length )
		{
			m_sprite.spriteName = m_spriteNames[curIndex];
		}
		else
		{
			m_sprite.spriteName = m_spriteNames[m_spriteNames.Length - 1];
		}
	}

	public void SetAlpha( float alpha )
	{
		m_sprite.alpha			= alpha;
		Sprite_BiText.alpha = alpha;
	}
}
