/*
 * Fades a screen effect by changing the tint alpha on the effect's shared material.
 * ScreenEffectOff restarts at full alpha, and Update then lowers alpha by 2.5 per second for 0.5 s
 * before resetting the state and deactivating the object. Because the material is shared, every
 * renderer that uses it changes too.
 */
using UnityEngine;

public class InGameUI_SlowEffect : MonoBehaviour 
{
	public GameObject effectObject;

	float fDelta;

	bool isProduction;
	
	Material effectMaterial;

	float fValue = 1;

	void OnEnable()
	{
		fDelta = 0;
		fValue = 1;
		isProduction = false;

		if( effectMaterial == null)
			effectMaterial = effectObject.renderer.sharedMaterial;


		if( effectMaterial != null)
			effectMaterial.SetColor ("_TintColor", new Color(1, 1, 1, 1));
	}

	void Update()
	{
		if (isProduction == false)
		{
            return;
		}

		if( effectMaterial != null)
		{
			fValue -= Time.deltaTime * 2.5f;
			effectMaterial.SetColor ("_TintColor", new Color(1, 1, 1, fValue));
		}

	    fDelta += Time.deltaTime;

		// At 2.5 per second the alpha hits 0 at 0.4 s and goes slightly negative before this
		// cutoff.
		if (fDelta >= 0.5f)
		{
			fDelta = 0;
			fValue = 1;
			isProduction = false;

			gameObject.SetActive(false);
            return;
		}  
	}

	public void ScreenEffectOff()
	{
		isProduction = true;

		if( effectMaterial == null)
			effectMaterial = effectObject.renderer.sharedMaterial;
		
		if( effectMaterial != null)
			effectMaterial.SetColor ("_TintColor", new Color(1, 1, 1, 1));
	}

}
