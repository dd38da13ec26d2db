/*
 * Drives the particle groups around a golf ball: a hit burst, a normal and a nice in-flight
 * effect, a normal and a nice landing effect, and an idle effect. Init must run first: it caches
 * each group's child ParticleSystems, hides the groups and sets isReady, without which EffectOn
 * and EffectOff do nothing. Both pick a group by an integer kind code, and Update times out the
 * hit and landing groups. EffectReset clears every group at once, and Reset_Trail briefly zeroes
 * trail lifetimes to wipe trails already drawn.
 */
using UnityEngine;
using System.Collections;

public class BallEffect : MonoBehaviour 
{
	public GameObject airEffect		 = null;
	public GameObject airEffect_Nice = null;

	public GameObject landingEffect = null;
	public GameObject landingEffect_Nice = null;

	public GameObject shotEffect = null;

	public GameObject idleEffect = null;

	public GameObject airTrail_Nice = null;
	
	/// <summary>
	/// Set by Init to the last child of airEffect that has a TrailRenderer; Reset_Trail clears it
	/// as the normal-shot trail.
	/// </summary>
	GameObject airTrail_Good = null;	
	
	ParticleSystem[] airParticles = null;
	ParticleSystem[] airParticles_Nice = null;

	ParticleSystem[] landingParticles = null;
	ParticleSystem[] landingParticles_Nice = null;

	ParticleSystem[] shotParticles = null;

	bool isReady = false;
	bool isPlaying = false;
	bool isNiceshot = false;

	float shotTime = 0.0f;
	float landingTime = 0.0f;

	/// <summary>
	/// Copy of airTrail_Nice made by Init and parented under airEffect_Nice; EffectOn(222) shows
	/// this copy instead of the original.
	/// </summary>
	GameObject fakeTrail_Nice = null;

    /// <summary>
    /// Every enable returns the ball to its idle look: the shot, air and landing groups are hidden
    /// and only the idle effect is shown.
    /// </summary>
    private void OnEnable()
    {
        if (airEffect != null)
        {
            airEffect.SetActive(false);
        }

        if(airEffect_Nice != null)
        {
            airEffect_Nice.SetActive(false);
        }

        if(landingEffect != null)
        {
            landingEffect.SetActive(false);
        }

        if(landingEffect_Nice != null)
        {
            landingEffect_Nice.SetActive(false);
        }

        if(shotEffect != null)
        {
            shotEffect.SetActive(false);
        }

        if(idleEffect != null)
        {
            idleEffect.SetActive(true);
        }
    }

    void Update()
    {
        // Timers only count after EffectOn has run; the hit effect is checked first, so a landing
        // timeout waits until the hit effect is hidden.
        if (isReady == true && isPlaying == true)
        {
            if (shotEffect != null && shotEffect.activeSelf == true)
            {
                shotTime -= Time.deltaTime;

                if (shotTime <= 0.0f)
                {
                    // EffectOff also clears isPlaying, which stops this countdown until the next
                    // EffectOn.
                    EffectOff(1);
                }
            }
            else if ((landingEffect != null && landingEffect.activeSelf == true) || (landingEffect_Nice != null && landingEffect_Nice.activeSelf == true))
            {
                landingTime -= Time.deltaTime;

                if (landingTime <= 0.0f)
                {
                    EffectOff(3);
                }
            }
        }


    }

	public void Init()
	{
		isReady = false;
		isPlaying = false;

		//구체 이펙트
		if(airEffect != null)
		{
			// One slot per child; a child without a ParticleSystem leaves a null slot, which every
			// play, stop and clear loop skips.
			airParticles = new ParticleSystem[airEffect.transform.childCount];

			for(int i=0; i<airEffect.transform.childCount; i++)
			{
				Transform childObject = airEffect.transform.GetChild(i);
				if(childObject != null)
				{
					airParticles[i] = childObject.GetComponent<ParticleSystem>();

					if(childObject.GetComponent<TrailRenderer>() != null)
					{
						airTrail_Good = childObject.gameObject;
					}
				}
			}

			airEffect.SetActive(false);
		}

		if(airEffect_Nice != null)
		{
			airParticles_Nice = new ParticleSystem[airEffect_Nice.transform.childCount];
			
			for(int i=0; i<airEffect_Nice.transform.childCount; i++)
			{
				Transform childObject = airEffect_Nice.transform.GetChild(i);
				if(childObject != null)
				{
					airParticles_Nice[i] = childObject.GetComponent<ParticleSystem>();
				}
			}

			if(airTrail_Nice != null)
			{
				// Instantiated at the world origin and then reparented, so from then on it moves
				// with airEffect_Nice.
				fakeTrail_Nice = Instantiate(airTrail_Nice, Vector3.zero, Quaternion.identity) as GameObject;
				
				if(fakeTrail_Nice != null)
				{
					fakeTrail_Nice.transform.parent = airEffect_Nice.transform;
				}
			}

			airEffect_Nice.SetActive(false);
		}

		//착지 이펙트
		if(landingEffect != null)
		{
			landingParticles = new ParticleSystem[landingEffect.transform.childCount];
			
			for(int i=0; i<landingEffect.transform.childCount; i++)
			{
				Transform childObject = landingEffect.transform.GetChild(i);
				if(childObject != null)
				{
					landingParticles[i] = childObject.GetComponent<ParticleSystem>();
				}
			}
			
			landingEffect.SetActive(false);
		}
		
		if(landingEffect_Nice != null)
		{
			landingParticles_Nice = new ParticleSystem[landingEffect_Nice.transform.childCount];
			
			for(int i=0; i<landingEffect_Nice.transform.childCount; i++)
			{
				Transform childObject = landingEffect_Nice.transform.GetChild(i);
				if(childObject != null)
				{
					landingParticles_Nice[i] = childObject.GetComponent<ParticleSystem>();
				}
			}
			
			landingEffect_Nice.SetActive(false);
		}

		// 타격 이펙트
		if(shotEffect != null)
		{
			shotParticles = new ParticleSystem[shotEffect.transform.childCount];
			
			for(int i=0; i<shotEffect.transform.childCount; i++)
			{
				Transform childObject = shotEffect.transform.GetChild(i);
				if(childObject != null)
				{
					shotParticles[i] = childObject.GetComponent<ParticleSystem>();
				}
			}
			
			shotEffect.SetActive(false);
		}

		// Ready when both air groups are set up, or when both landing groups and the hit group
		// are; e.g. an object with only airEffect and shotEffect stays not ready.
		if(((airParticles != null) && (airParticles_Nice != null)) || 
		   ((landingParticles != null) && (landingParticles_Nice != null) && (shotParticles != null)))
		{
			isReady = true;
		}
	}
	
	public void EffectOn(int kind)
	{
		if(isReady == false) return;

		if(isPlaying == false)
		{
			isPlaying = true;
		}

		// Kind codes here: 1 hit, 21 normal air, 22 or 222 nice air, 31 normal landing, 32 nice
		// landing; EffectOff uses 1, 2 and 3 instead, where 2 and 3 cover both variants.
		if(kind == 1)
		{
			if(shotEffect != null && shotParticles != null)
			{
				shotEffect.SetActive(true);

				for(int i=0; i<shotParticles.Length; i++)
				{
					if(shotParticles[i] != null) 
					{
						shotParticles[i].Play();
						// The timeout read by Update comes from the first child's duration,
						// however long the other children run.
						shotTime = shotParticles[0].duration;	
					}
				}
			}
		}
		else if(kind == 21)
		{
			if(airEffect != null && airParticles != null)
			{
				airEffect.SetActive(true);

				for(int i=0; i<airParticles.Length; i++)
				{
					if(airParticles[i] != null)
					{
						airParticles[i].Play();
					}
				}
			}
		}
		else if(kind == 22 || kind == 222)
		{
			if(airEffect_Nice != null && airParticles_Nice != null)
			{
				airEffect_Nice.SetActive(true);
				if(airTrail_Nice != null && fakeTrail_Nice != null)
				{
					// 22 shows the original nice trail and hides the copy; 222 does the reverse.
					if(kind == 22)
					{
						fakeTrail_Nice.SetActive(false);
						airTrail_Nice.SetActive(true);
					}
					else
					{
						fakeTrail_Nice.SetActive(true);
						airTrail_Nice.SetActive(false);
					}
				}
				
				for(int i=0; i<airParticles_Nice.Length; i++)
				{
					if(airParticles_Nice[i] != null)
					{
						// Stopping before Play restarts the system from the beginning even if it
						// is still emitting from an earlier call.
						airParticles_Nice[i].Stop(true);
						airParticles_Nice[i].Play();
					}
				}
			}
		}
		else if(kind == 31)
		{
			if(landingEffect != null && landingParticles != null)
			{
				landingEffect.SetActive(true);

				for(int i=0; i<landingParticles.Length; i++)
				{
					if(landingParticles[i] != null)
					{
						landingParticles[i].Stop(true);
						landingParticles[i].Play();
						landingTime = landingParticles[0].duration;
					}
				}
			}
		}
		else if(kind == 32)
		{
			if(landingEffect_Nice != null && landingParticles_Nice != null)
			{
				landingEffect_Nice.SetActive(true);

				for(int i=0; i<landingParticles_Nice.Length; i++)
				{
					if(landingParticles_Nice[i] != null)
					{
						landingParticles_Nice[i].Stop(true);
						landingParticles_Nice[i].Play();
						landingTime = landingParticles_Nice[0].duration;
					}
				}
			}	
		}
	}
	
	public void EffectOff(int kind)
	{
		if(isReady == false) return;

		// Any kind clears the single isPlaying flag, so Update stops timing every group, not just
		// the one named.
		isPlaying = false;

		if(kind == 1)
		{
			if(shotParticles != null)
			{
				for(int i=0; i<shotParticles.Length; i++)
				{
					if(shotParticles[i] != null)
					{
						shotParticles[i].Stop(true);
					}
				}
				
				shotEffect.SetActive(false);
			}
		}
		else if(kind == 2)
		{
			// Kind 2 stops and hides both air groups, whichever of them EffectOn started.
			if(airParticles != null)
			{
				for(int i=0; i<airParticles.Length; i++)
				{
					if(airParticles[i] != null)
					{
						airParticles[i].Stop(true);
					}
				}
				
				airEffect.SetActive(false);
			}
			
			if(airParticles_Nice != null)
			{
				for(int i=0; i<airParticles_Nice.Length; i++)
				{
					if(airParticles_Nice[i] != null)
					{
						airParticles_Nice[i].Stop(true);
					}
				}
				
				airEffect_Nice.SetActive(false);
			}

			isPlaying = false;
		}
		else if(kind == 3)
		{
			if(landingParticles != null)
			{
				for(int i=0; i<landingParticles.Length; i++)
				{
					if(landingParticles[i] != null)
					{
						landingParticles[i].Stop(true);
					}
				}
				
				landingEffect.SetActive(false);
			}

			if(landingParticles_Nice != null)
			{
				for(int i=0; i<landingParticles_Nice.Length; i++)
				{
					if(landingParticles_Nice[i] != null)
					{
						landingParticles_Nice[i].Stop(true);
					}
				}
				
				landingEffect_Nice.SetActive(false);
			}
			
		}
	}

	public void EffectReset()
	{
		// Unlike EffectOff, Stop is followed by Clear so particles already emitted vanish at once;
		// isPlaying is left unchanged.
		if(shotParticles != null)
		{
			for(int i=0; i<shotParticles.Length; i++)
			{
				if(shotParticles[i] != null)
				{
					shotParticles[i].Stop();
					shotParticles[i].Clear();
				}
			}

			shotEffect.SetActive(false);
		}
		
		if(airParticles != null)
		{
			for(int i=0; i<airParticles.Length; i++)
			{
				if(airParticles[i] != null)
				{
					airParticles[i].Stop();
					airParticles[i].Clear();
				}
			}

			airEffect.SetActive(false);
		}

		if(airParticles_Nice != null)
		{
			for(int i=0; i<airParticles_Nice.Length; i++)
			{
				if(airParticles_Nice[i] != null)
				{
					airParticles_Nice[i].Stop();
					airParticles_Nice[i].Clear();
				}
			}
			
			airEffect_Nice.SetActive(false);
		}

		if(landingParticles != null)
		{
			for(int i=0; i<landingParticles.Length; i++)
			{
				if(landingParticles[i] != null)
				{
					landingParticles[i].Stop();
					landingParticles[i].Clear();
				}
			}

			landingEffect.SetActive(false);
		}

		if(landingParticles_Nice != null)
		{
			for(int i=0; i<landingParticles_Nice.Length; i++)
			{
				if(landingParticles_Nice[i] != null)
				{
					landingParticles_Nice[i].Stop();
					landingParticles_Nice[i].Clear();
				}
			}
			
			landingEffect_Nice.SetActive(false);
		}
	}

	public void Reset_Trail()
	{
		// The nice trail is cleared only when a normal trail was found, because this early return
		// skips both.
		if(airTrail_Good == null) return;

		StartCoroutine(Remove_Trail(airTrail_Good));
		
		if(airTrail_Nice == null) return;
		
		StartCoroutine(Remove_Trail(airTrail_Nice));
	}

	IEnumerator Remove_Trail(GameObject target)
	{
		TrailRenderer tr = target.GetComponent<TrailRenderer>();
		float time = tr.time;
		tr.time = 0;

		// A zero lifetime for one frame makes the TrailRenderer drop its existing points; the
		// saved time is then restored for the next flight.
		yield return 0;
		
		tr.time = time;
	}
}
