/*
 * Shows the shot-number indicator. One mode swaps per-number textures onto effect meshes; the
 * other plays the tee-shot effect for shot 1 or a fading sprite for later shots.
 */
using UnityEngine;
using System.Collections;

public class ShotNumberUI : MonoBehaviour
{
	public UISprite 							Img;

	//	1st
	public GameObject							tishotEffect;

	//	2nd
	public bool									is_Other_Effect;
	public MeshRenderer[]						Effect_Array;
	public Texture[]							texture1;
	public Texture[]							texture2;
	public Texture[]							texture3;

	public void Activate(int shot_number)
	{
		// Clamped to 0..10, so each texture array needs 11 entries.
		if(shot_number < 0)	shot_number = 0;
		if(shot_number > 10) shot_number = 10;

//		1st
		if( is_Other_Effect )
		{
			// Effect_Array needs at least four renderers; renderers 0 and 3 share texture1.
			Effect_Array[0].material.mainTexture = texture1[shot_number];
			Effect_Array[3].material.mainTexture = texture1[shot_number];
			Effect_Array[1].material.mainTexture = texture2[shot_number];
			Effect_Array[2].material.mainTexture = texture3[shot_number];
			
			this.gameObject.SetActive(true);
			
			Img.gameObject.SetActive(false);
			
			// Turning the effect off and then on restarts it from the beginning.
			NGUITools.SetActive(tishotEffect, false);
			NGUITools.SetActive(tishotEffect, true);
		}
		else					//	2nd
		{
			// In this mode shot 1 shows only the tee-shot effect, with no sprite and no fade.
			if (shot_number == 1)
			{
				this.gameObject.SetActive(true);
				
				Img.gameObject.SetActive(false);
				
				NGUITools.SetActive(tishotEffect, false);
				NGUITools.SetActive(tishotEffect, true);
				
				return;
			}
			
			
			NGUITools.SetActive(tishotEffect, false);
			Img.gameObject.SetActive(true);
			
			// Sprite names are zero-padded to two digits, e.g. shot 3 becomes "shot_03".
			string image_name = "shot_" + ((int)shot_number).ToString("00");
			Img.spriteName = "shot_" + ((int)shot_number).ToString("00");
			Img.MakePixelPerfect();
			
			this.gameObject.SetActive(true);
			
			StartCoroutine(PlayUIAnim());
		}
	}

	/// <summary>
	/// Fades the sprite in over 0.3 s, holds it for 1 s, fades it out over 0.3 s, then deactivates
	/// the object; a full run takes about 1.6 s.
	/// </summary>
	IEnumerator PlayUIAnim()
	{
		//Intro
		float time_limit = 0.3f;
		float elapsed = 0.0f;
		while (elapsed <= time_limit)
		{
			elapsed += Time.deltaTime;

			// Clamp keeps alpha at 1 when a long frame pushes elapsed past the limit.
			Img.alpha = Mathf.Clamp01 (elapsed / time_limit);

			yield return null;
		}

		Img.alpha = 1.0f;
		//Wait
		yield return new WaitForSeconds (1.0f);

		//Outro
		time_limit = 0.3f;
		elapsed = 0.0f;
		while (elapsed <= time_limit)
		{
			elapsed += Time.deltaTime;
			
			Img.alpha = 1.0f - Mathf.Clamp01 (elapsed/time_limit);
			
			yield return null;
		}
		this.gameObject.SetActive(false);
	}
}
