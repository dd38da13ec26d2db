/*
 * Draws the shot preview: a red arc from the shot start to a landing point, a landing-area panel
 * with a cone, and a warning effect when the aim goes past the maximum distance. Drag, joystick
 * and tutorial input each compute a grounded target and pass it to SetPredictorLine, which moves
 * the panel, stores GameManager.recommended_dest and renders the arc. UpdatePredictor only sets a
 * flag, and the next Update rebuilds the default line from recommended_dest and restarts the
 * fade-in timer. Start caches the panel's first two children, which selection and arrow code later
 * use. SetLandingArea sizes the panel from club data and bonuses.
 */
using UnityEngine;

public class ShotPredictor : MonoBehaviour 
{
    readonly float ALPHA_MAX = 1f;
    /// <summary>
    /// Also bounds how long isRendererFadeIn stays set after a refresh, through updateTime in
    /// Update.
    /// </summary>
    readonly float TIME_SECOND_FADEINOUT = 2f;
    readonly float ALPHA_MIN = 0f;

    /// <summary>
    /// Index 0 holds the idle colors and index 1 the selected colors, as SelectLandingArea applies
    /// them.
    /// </summary>
    readonly Color[] landingAreaColor   = new Color[] { new Color(0f, 1f, 0.5411765f), Color.yellow };
    readonly Color[] landingAreaChildColor = new Color[] { new Color(0.41568628f, 1f, 0.101960786f), new Color(0.8901961f, 1f, 0.16078432f) };

	/// <summary>
	/// Launch angle in degrees, used for the arc when no club is selected.
	/// </summary>
	readonly float DEFAULT_SHOT_V_ANGLE = 34f;

    // shot predictor
    public LineRenderer lineRenderer;
    public bool debugMode = false;
    public float debugValue = 0f;
    /// <summary>
    /// Set while the user has grabbed the panel. It stops the deltaY shift in DefaultPredictorLine
    /// and the joystick path, and it gates MoveSelectedLandingArea and TutorialMoveLandingArea.
    /// </summary>
    public bool isSelectlandingArea = false;
    public GameObject landingCone;

    public GameObject landingArea;
	public float landingAreaValue;
    private GameObject landingAreaChild;
    private GameObject landingAreaArrow;
    /// <summary>
    /// Last landing point, already dropped onto the ground; the joystick path moves relative to it.
    /// </summary>
    public Vector3 landingPos = Vector3.zero;
    private GameObject warningEffect;
    /// <summary>
    /// Clip length in seconds. Update hides the warning once soundDelta reaches it; if the clip is
    /// missing it stays zero, so the warning is hidden on the very next frame.
    /// </summary>
    private float warningSoundLength;
    private float soundDelta;
    private bool isWarningPlaying;

    /// <summary>
    /// Set by UpdatePredictor and consumed by the next Update.
    /// </summary>
    private bool isNeedToUpdate = false;
    private Vector3 mouseOffset;

    private bool isRendererFadeIn = false;

    public bool isToolSelectMode = false;

    /// <summary>
    /// Seconds since the last refresh, counted only while fading in; once it passes
    /// TIME_SECOND_FADEINOUT, Update clears isRendererFadeIn.
    /// </summary>
    private float updateTime = 0.0f;

    private float lineAlpha = 0f;
	void Start () 
    {
        if (lineRenderer != null && landingArea != null)
        {
            // landing area(panel)이 hole indicator(billboard) 보다 앞에 나오는 문제 수정
            lineRenderer.material.renderQueue = landingArea.renderer.material.renderQueue + 1;

            // Child 0 is the inner panel with the TweenScale and child 1 is the arrow;
            // SelectLandingArea and ActivateLandingArrow depend on this order.
            landingAreaChild = landingArea.transform.GetChild(0).gameObject;	
            // sharedMaterial changes the material asset itself, so every renderer sharing it
            // changes color too.
            landingAreaChild.renderer.sharedMaterial.color = new Color(0.41568628f, 1f, 0.101960786f);
            landingAreaChild.GetComponent<TweenScale>().enabled = false;

            landingAreaArrow = landingArea.transform.GetChild(1).gameObject;
            if (null != landingAreaArrow)
            {
                landingAreaArrow.SetActive(false);
            }		
        }

        // pudding warning sound
        AudioClip clip = SoundBundle.GetAudioClip(eEffectSound.STAGE_PUDDING);
        if (clip != null)
        {
            warningSoundLength = clip.length;
        }
        soundDelta = 0f;
        isWarningPlaying = false;
	}

    /// <summary>
    /// Each enable starts with no panel grabbed, so a selection made before a disable cannot keep
    /// moving the panel.
    /// </summary>
    void OnEnable()
    {
        isSelectlandingArea = false;
    }

    /// <summary>
    /// Stops the warning countdown and hides the effect, so the next enable starts with no warning
    /// shown.
    /// </summary>
    void OnDisable()
    {
        isWarningPlaying = false;
        WarningSetActive(false);
    }

    void FadeLineRenderer()
    {
        Color startColor = Color.red;
        Color endColor = Color.red;

        if (isRendererFadeIn)
        {
            if(lineAlpha < ALPHA_MAX)
                lineAlpha += Time.deltaTime / TIME_SECOND_FADEINOUT;
        }
        else
        {
            if (lineAlpha > ALPHA_MIN)
                lineAlpha -= Time.deltaTime / TIME_SECOND_FADEINOUT;
        }
        startColor.a = lineAlpha;
        endColor.a = lineAlpha;

        lineRenderer.SetColors(startColor, endColor);
    }
    
    void Update()
    {
        // The refresh below resets updateTime to zero, so it measures time since the last rebuild.
        if (isRendererFadeIn)
        {
            updateTime += Time.deltaTime;
        }
        
        // Several UpdatePredictor calls in one frame collapse into one rebuild here.
        if (isNeedToUpdate)
        {                      
            updateTime = 0.0f;
            isRendererFadeIn = true;
            DefaultPredictorLine();
            isNeedToUpdate = false;

            if (GameManager.selected_club != null)
            {
                GameManager.instance.InGameUI.ShotGauge.UpdateShotGaugeValue();
            }
        }

        // SetPredictorLine starts this countdown. Only its expiry here or OnDisable clears
        // isWarningPlaying, so the warning sound is not retriggered while the countdown runs.
        if (isWarningPlaying)
        {
            soundDelta += Time.deltaTime;
            if (soundDelta >= warningSoundLength)
            {
                soundDelta = 0f;
                isWarningPlaying = false;
                // warning effect off
                WarningSetActive(false);
            }
        }

        // Runs after the refresh, so a frame that has just reset updateTime keeps fading in.
        if (updateTime > TIME_SECOND_FADEINOUT)
            isRendererFadeIn = false;
    }

	///////////////////////////////// line renderer //////////////////////////////////
	void RenderPredictorLine (Vector3 startPos, Vector3 endPos, float angle, int positionCount = 100) 
	{
		// Builds positionCount points from startPos to an extended endPos, bowed by slerping
		// around a pivot placed below the chord.
		float 	time = 0f;

        Vector3 BALL_ORIGINAL_POS = new Vector3(0f, 0f, 0f);

        // Without a ball the reference height is y = 0.
        if (Ball.instance != null)
        {
            BALL_ORIGINAL_POS = Ball.GetBallPos();
        }

        // new flight function
        if (endPos.y >= BALL_ORIGINAL_POS.y)
        {
            // A target at or above ball height is flattened to that height and not extended.
            endPos.y = BALL_ORIGINAL_POS.y;
        }
        else
        {
			if (angle > 0)
			{
				// The end is pushed outward horizontally by V·t·cos(angle), where V = sqrt(g·h /
				// sin 2·angle) and t solves g·t²/2 + V·t = h for the drop h below the ball. For
				// example, at angle 45, g 9.81 and h 10: V ≈ 9.905, t ≈ 0.739, and the push is ≈
				// 5.18.
				float g = Mathf.Abs(Physics.gravity.y);
				float V = Mathf.Sqrt( g * ( BALL_ORIGINAL_POS.y - endPos.y) / Mathf.Sin( 2 * angle * Mathf.Deg2Rad) );
				float t = ( -V + Mathf.Sqrt( V * V + 2 * g * ( BALL_ORIGINAL_POS.y - endPos.y) ) ) / g;
				float distance = V * t * Mathf.Cos( angle * Mathf.Deg2Rad );
				Vector3 dir = endPos - startPos;
				dir.y = 0;
				endPos += dir.normalized * distance;
			}
        }

		if (landingCone != null)
		{
			landingCone.transform.position = endPos;
			// Translate works in the cone's own space, so this offset follows the cone's rotation.
			landingCone.transform.Translate(0f, 0.5f, -0.435f);
			// Uses the squared distance, floored at 240, and caps the ratio at 4, so the scale
			// factor stays in [1, 4]. A 20-unit shot gives 400/240 ≈ 1.67, or a local scale of ≈
			// 0.42; a 40-unit shot gives 1600, which caps at 4 for a scale of 1.
			float currDist = Mathf.Max( (endPos - startPos).sqrMagnitude, 240f );
			float scaleAmount = Mathf.Min( currDist / 240f, 4f );
			Vector3 landingConeScale =  new Vector3(0.25f * scaleAmount, 0.25f * scaleAmount, 0.25f * scaleAmount);
			landingCone.transform.localScale = landingConeScale;
		}

        // The pivot starts 87% along the chord and is then lowered. The start and end offsets from
        // it are slerped, which bows the line above the chord.
        Vector3 movedVertex = Vector3.Lerp(startPos, endPos, 0.87f);
		float hitDistance = NSUtils.GetDistance (startPos, endPos);

		if (debugMode)
		{
            movedVertex.y -= debugValue;	
		}
		else
		{
			float deltaHeight;
			if(angle <= 35f)
			{
				// Steeper factors for low angles. At angle 34 and a hit distance of 100, the drop
				// is 56·1.1 = 61.6; at angle 45 it is 45·0.65 = 29.25.
				deltaHeight = (90f - angle) * (hitDistance * 0.011f);
			}
			else
			{
				deltaHeight = (90f - angle) * (hitDistance * 0.0065f);
			}

			movedVertex.y -= deltaHeight;
			// The computed drop is written back, so switching to debugMode keeps the current shape
			// until debugValue is edited.
			debugValue = deltaHeight;
		}

		Vector3 newStartPos = startPos - movedVertex;
		Vector3 newEndPos = endPos - movedVertex;

		Vector3 newVertex = Vector3.zero;
        Vector3 interpVertex = Vector3.zero;

        lineRenderer.SetVertexCount(positionCount);
        for (int i = 0; i < positionCount; i++)
        {
			// Point 0 is pinned exactly to startPos. The others re-add the slerped offset to the
			// pivot, and t reaches 1 at the last point.
			if (i == 0)
			{
				interpVertex = startPos;
			}
			else
			{
				time = i / (float)(positionCount - 1f);
				
				newVertex = Vector3.Slerp(newStartPos, newEndPos, time);
				
				interpVertex = newVertex + movedVertex;
			}
			
			lineRenderer.SetPosition(i, interpVertex);
        }
	}

    // lobtour tutorial process에 하드코딩 돼어있는 landing area영역의 숫자 입력 부분이 변경이 생겨서 동적으로 변경할 수 있도록 수정해둠.
    private bool IsDistrictLandingArea(Vector3 position)
    {
        // Blocks points only in the tutorial's INGAME_STEP2_USERPLAY state. There, any x outside
        // [-30, 20] or any z outside [-95, -50] is rejected; for example, z = -40 returns true.
        if(Tutorial_Manager.Instance.is_tutorial &&
            Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_USERPLAY)
        {
            if( position.x < -30.0f || position.x > 20.0f ||
                position.z < -95.0f || position.z > -50.0f)
            {
                return true;
            }
        }

        return false;
    }

    public void DefaultPredictorLine(float deltaY = 0f)
    {
        // A nonzero deltaY moves recommended_dest by deltaY·0.05 along current_angle, and the move
        // is kept only within shot_max_distance of the start. Update passes 0, which skips this
        // step.
        if (!isSelectlandingArea && deltaY != 0f)
        {
            Vector3 movedDest = NSUtils.CalcLandingPosFromDistance(GameManager.recommended_dest, deltaY * 0.05f, GameManager.current_angle);
            float movedDist = NSUtils.GetDistance2D(movedDest, GameManager.shot_start_pos);
            if (movedDist <= GameManager.shot_max_distance)
            {
                GameManager.recommended_dest = movedDest;
            }
        }

        Vector3 center = GameManager.shot_start_pos;
        // The distance is clamped and re-projected along current_angle. A destination 300 away
        // with a maximum of 250 puts landingPos 250 out.
        float dist = Mathf.Min(NSUtils.GetDistance2D(GameManager.recommended_dest, center), GameManager.shot_max_distance);
        landingPos = NSUtils.CalcLandingPosFromDistance(center, dist, GameManager.current_angle);
        // 지형 높이에 따라 착지 지점 내림
        landingPos = Ground.IntersectPoint(landingPos.x, landingPos.z);
           
        // Shrine 튜토리얼 퍼팅 연출을 위해서 착지 지점 변경, 변경된 착지 지점에 착지 지점 영역 박스 걸쳐지면 설정 못함.
        if( IsDistrictLandingArea(landingPos) )
        {
            // Returning here leaves landingPos updated but leaves the line and panel where they
            // were.
            return;
        }
       
        Shared.Club club = GameManager.selected_club;
        if (club == null)
        {
            RenderPredictorLine(center, landingPos, DEFAULT_SHOT_V_ANGLE, 100);
        }
        else
        {
            RenderPredictorLine(center, landingPos, GameManager.selected_club.shot_vangle, 100);
        }
        landingArea.transform.localPosition = landingPos;        
    }

    // 타격 미리보기 궤도 설정
    public void SetPredictorLine(Vector3 pos)
    {
        // The aim angle is rewritten from pos on every call, even when pos is then rejected.
        float max = GameManager.shot_max_distance;
        Vector3 center = GameManager.shot_start_pos;
        float dist = NSUtils.GetDistance2D(center, pos);
        // Atan2 measures from +x and π/2 is added. A target straight along +z gives π/2 + π/2 = π.
        GameManager.shot_info.shot_angle = (Mathf.Atan2(pos.z - center.z, pos.x - center.x) + Mathf.PI * 0.5f);

        // 10미터 이상 preview 그림
        if (dist <= max && dist >= 10f)
        {
            // Between 10 and max inclusive, the point is rebuilt along current_angle and then
            // grounded. The tutorial check uses the point before grounding.
            landingPos = NSUtils.CalcLandingPosFromDistance(center, dist, GameManager.current_angle);

            // shrine 튜토리얼 퍼팅 연출을 위해서 추가. 
            if(IsDistrictLandingArea(landingPos))
            {
                return;
            }
            landingPos = Ground.IntersectPoint(landingPos.x, landingPos.z);
            landingArea.transform.localPosition = landingPos;
            GameManager.recommended_dest = landingPos;
            // Reads shot_vangle from GameManager.selected_club without the DEFAULT_SHOT_V_ANGLE
            // fallback that DefaultPredictorLine has.
            RenderPredictorLine(center, landingPos, GameManager.selected_club.shot_vangle, 100);

            // warning effect off
            WarningSetActive(false);
        }
        // distance 오버
        else if (dist > max)
        {
            // Past the maximum, the panel and line stay at their last in-range spot. The effect is
            // created on the first overshoot and parented here, then reused.
            if (warningEffect == null)
            {
                warningEffect = Instantiate(GameManager.instance.warnningEffect, Vector3.zero, Quaternion.identity) as GameObject;
                warningEffect.transform.parent = transform;
            }
            if(warningEffect)
            {
                // Placed a quarter of the panel's x scale beyond max and facing the panel; for
                // example, a panel scale of 8 gives a scale of 2 at max + 2.
                float scale = landingArea.transform.localScale.x * 0.25f;
                Vector3 warningPos = NSUtils.CalcLandingPosFromDistance(center, max + scale, GameManager.current_angle);
                warningPos = Ground.IntersectPoint(warningPos.x, warningPos.z);
                warningEffect.transform.localPosition = warningPos;
                warningEffect.transform.LookAt(landingArea.transform.localPosition);
                warningEffect.transform.localScale = new Vector3(scale, scale, 1f);
            }

            // The sound plays once per countdown; Update clears the flag after the clip length.
            if (!isWarningPlaying)
            {
                SoundManager.PlayEffectSound(eEffectSound.LIMIT_RANDING_AREA);
                isWarningPlaying = true;
                // warning effect on
                WarningSetActive(true);
            }
        }
        else
        {
            // warning effect off
            WarningSetActive(false);
        }
    }

    public void UpdatePredictor()
    {
        isNeedToUpdate = true;
    }
    
    public void SelectLandingArea(bool bSelect)
    {        
        // Needs a press outside a multi-point camera drag. All hits along the ray are checked, so
        // objects in front of the panel don't block selection.
        if (bSelect && false == CameraDrag.isDraggingMultiPoint)
        {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits;
            hits = Physics.RaycastAll(ray);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.gameObject == landingArea)
                {
                    isSelectlandingArea = true;
                    SoundManager.PlayEffectSound(eEffectSound.TOUCH_RANDING_AREA);
                    // Selected colors go into the shared materials, so every renderer using them
                    // changes.
                    landingArea.renderer.sharedMaterial.color = landingAreaColor[1];
                    landingAreaChild.renderer.sharedMaterial.color = landingAreaChildColor[1];
                    landingAreaChild.GetComponent<TweenScale>().enabled = true;
					mouseOffset = Camera.main.WorldToScreenPoint(landingArea.transform.position) - Input.mousePosition;
                    break;
                }
            }
        }
        else
        {
            // .material gives the panel its own material instance here, while the child still
            // writes to its shared one.
            landingArea.renderer.material.color = landingAreaColor[0];
            landingAreaChild.renderer.sharedMaterial.color = landingAreaChildColor[0];
            landingAreaChild.GetComponent<TweenScale>().enabled = false;
            // The tween is reset to factor 0 at unit scale, so the next selection pulses from rest
            // size.
            landingAreaChild.GetComponent<TweenScale>().tweenFactor = 0f;
            landingAreaChild.transform.localScale = Vector3.one;
        }
    }

	public void MoveSelectedLandingArea (Vector2 delta)
    {            
        if (isSelectlandingArea)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // The mask selects layer 8 only, up to 2000 units away.
            int layer = 1 << 8;

            if (Physics.Raycast(ray, out hit, 2000f, layer))
            {
                Vector3 targetPos = Ground.IntersectPoint(hit.point.x, hit.point.z);
                // Lobtour tutorial process에서 하드코딩 돼어있는 landing area영역의 숫자를 변경될 수 있도록 수정.
                // landing area박스가 걸쳐지면 Landing area 설정을 못하게 한다.
                if( IsDistrictLandingArea(targetPos) )
                {
                    return;
                }

                SetPredictorLine(targetPos);
                // Queues a rebuild that reads the recommended_dest SetPredictorLine just stored.
                GameManager.shotPredictor.UpdatePredictor();
            }
            else
            {
                // With no layer-8 hit, the ray is cut with the plane y = 0, unless it is within
                // 0.1 of horizontal. For example, origin y 20 with dir.y -0.5 gives a step of 40
                // and y = 0.
                if (Mathf.Abs(ray.direction.y) >= 0.1f)
                {
                    Vector3 targetPos = ray.origin - (ray.origin.y / ray.direction.y) * ray.direction.normalized;
                    // 지형 높이에 따라 착지 지점 내림
                    targetPos = Ground.IntersectPoint(targetPos.x, targetPos.z);

                    if (IsDistrictLandingArea(targetPos))
                    {
                        return;
                    }
                    
                    SetPredictorLine(targetPos);                    
                }               
            }
        }
    }
    
    // 유저가 landing area를 움직일 때
    public void MoveLandingAreaWithJoystick(Vector2 delta)
    {
        if (!isSelectlandingArea)
        {
            // Turning is scaled by the current FOV over the normal FOV. At normal FOV, delta.x 100
            // subtracts 0.1 radians.
            GameManager.shot_info.shot_angle -= delta.x * 0.001f * (CameraManager.GetCameraFOV() / CameraManager.CAM_FOV_NORMAL);
            GameManager.SetReadyToShotAngle();

            Vector3 center = GameManager.shot_start_pos;
            // delta.y·0.05 moves from the last landingPos. Only the new distance from center is
            // kept, and the point is rebuilt from center along the updated angle.
            Vector3 pos = NSUtils.CalcLandingPosFromDistance(landingPos, delta.y * 0.05f, GameManager.current_angle);

            // 새 거리
            float dist = NSUtils.GetDistance2D(pos, center);

            // 지형 높이에 따라 착지 지점 내림
            pos = NSUtils.CalcLandingPosFromDistance(center, dist, GameManager.current_angle);
            pos = Ground.IntersectPoint(pos.x, pos.z);
            // SetPredictorLine applies the under-10, in-range and over-max bands.
            SetPredictorLine(pos);
            
            // landing area camera
            CameraManager.instance.SetLandingAreaCamera(false, true);

            GameManager.shotPredictor.UpdatePredictor();
        }
    }

    /// <summary>
    /// 튜토리얼에서 Landing Area를 이동시키기 위해 새로 만든 메서드.
    /// 내가 원하는 지점에 위치시키기 위함.( 나머지 부분은 MoveLandingAreaWithJoystick과 동일 )
    /// 무조건 향해야하는 지점(wantPos)으로 이동시켜준다. ( 방향을 못틀었다면 역방향으로라도 이동 )
    /// </summary>
    public bool TutorialMoveLandingArea(Vector2 delta, Vector3 wantPos)
    {
        // Returns true once the panel is within 0.1 of wantPos, or after it snaps there on
        // overshoot. It returns false otherwise, including when the panel isn't grabbed.
        if (isSelectlandingArea)
        {
            Vector3 pos = landingArea.transform.localPosition;
            // Aim is repointed from the panel toward wantPos on each call, so any move heads
            // there.
            GameManager.shot_info.shot_angle = (Mathf.Atan2(wantPos.z - pos.z, wantPos.x - pos.x) + Mathf.PI * 0.5f);

            bool bIsFixedDistDirection = false;
            Vector3 want_dir = (wantPos - pos).normalized;
            Vector3 delta_dir = (Vector3)delta.normalized;
            // The flag is set when the stick opposes the direction to wantPos on either axis by
            // more than 0.1, with delta.y mapped to z. Only then does the panel move, by
            // delta.magnitude·0.1.
            if (want_dir.x > 0 && delta_dir.x < -0.1f)
            {
                bIsFixedDistDirection = true;
            }
            else if (want_dir.x < 0 && delta_dir.x > 0.1f)
            {
                bIsFixedDistDirection = true;
            }

            if (want_dir.z > 0 && delta_dir.y < -0.1f)
            {
                bIsFixedDistDirection = true;
            }
            else if (want_dir.z < 0 && delta_dir.y > 0.1f)
            {
                bIsFixedDistDirection = true;
            }

            float distance = NSUtils.GetDistance2D(wantPos, pos);
            
            if( distance < 0.1f )
            {
                return true;
            }
            
            if (bIsFixedDistDirection)
            {
                pos = NSUtils.CalcLandingPosFromDistance(pos, delta.magnitude * 0.1f, GameManager.current_angle);
                // Lifted to y 10 so the downward ray starts above the ground; missing layer 8
                // leaves the panel where it is.
                pos.y = 10.0f;

                float dist_from_start = NSUtils.GetDistance2D(Tutorial_Processor.instance.landing_start_pos, pos);
                float dist_to_want_pos = NSUtils.GetDistance2D(Tutorial_Processor.instance.landing_start_pos, wantPos);
                
                // Passing wantPos's distance from landing_start_pos snaps the panel onto wantPos.
                if (dist_from_start > dist_to_want_pos)
                {
                    SetPredictorLine(wantPos);
                    return true;
                }
                
                Ray ray = new Ray(pos, Vector3.down);
                RaycastHit hit;

                int layer = 1 << 8;

                if (Physics.Raycast(ray, out hit, 2000f, layer))
                {
                    Vector3 targetPos = Ground.IntersectPoint(hit.point.x, hit.point.z);

                    SetPredictorLine(targetPos);
                }
            }
        }

        return false;
    }

    public void MoveLandingArea(Vector2 delta)
    {
        if (GameManager.GetInGameUI().ViewSlider.value != 0f) 
            return;
	}

    public void SetLandingArea(int index, bool isClubChangedByUI = false)
    {
        // 사이즈 보정
        Shared.InGameStatVars ingame_var = Shared.Global_InGameStatVarsTable.GetVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE);
        Shared.Global_BaseClubItemInfo club_info = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(GameManager.selected_club.item_index);
        // The base is landing_modify_factor minus GB_DEC_LANDING_AREA/100, minus a CONTROL term
        // c·inc·600/(600+c) that saturates, plus IMPACT·dec/4. For example, CONTROL 600 with
        // inc_value 1 subtracts 300.
        landingAreaValue = club_info.landing_modify_factor - (CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA) * 0.01f) - ((GameManager.myAbility(Shared.eAbility.CONTROL) * ingame_var.inc_value * 600f) / (600f + GameManager.myAbility(Shared.eAbility.CONTROL))) + (GameManager.myAbility(Shared.eAbility.IMPACT) * ingame_var.dec_value / 4);
        landingAreaValue -= CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE);

        // rough/bunker penalty 보정
        float reductor = CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY);
        reductor += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_PER_ROUGH_BUNKER_PENALTY_SKILL);
        if (GameManager.shot_land_type == Shared.eShotLandType.ROUGH)
        {
            reductor += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_ROUGH_PENALTY);
            // Grows the value by the club penalty, reduced by reductor percent. A penalty of 0.5
            // with reductor 20 multiplies by 1 + 0.5·0.8 = 1.4.
            landingAreaValue *= 1f + GameManager.selected_club.rough_panelty.landing_area * (1f - (float)reductor * 0.01f);
        }
        else if (GameManager.shot_land_type == Shared.eShotLandType.BUNKER)
        {
            reductor += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_BUNKER_PENALTY);
            landingAreaValue *= 1f + GameManager.selected_club.bunker_panelty.landing_area * (1f - (float)reductor * 0.01f);
        }		

		landingAreaValue *= (1.0f - CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF) * 0.01f);
        landingAreaValue *= (1.0f + CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_INC_LANDING_AREA_THEME_PERCENTAGE) * 0.01f);
        landingAreaValue *= (1.0f - CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_PER_LANDING_AREA_SKILL) * 0.01f);
        // The floor of 10 applies before the 0.2 scale, so the smallest panel scale is about 2.
        landingAreaValue = Mathf.Max(landingAreaValue, 10f);

		landingAreaValue *= 0.19999999f;

        // z stays 1 so the panel stays flat.
        landingArea.transform.localScale = new Vector3(landingAreaValue, landingAreaValue, 1f);

        if (isClubChangedByUI)
        {
            Vector3 destination = Vector3.zero;
            float dist = 0f;
            // While isFirstCheck is false, 95% of the current distance is used (200 becomes 190);
            // later calls keep the distance.
            if (isFirstCheck == false)
            {
                isFirstCheck = true;
                dist = NSUtils.GetDistance2D(GameManager.recommended_dest, GameManager.shot_start_pos) * 0.95f;
            }
            else
            {
                dist = NSUtils.GetDistance2D(GameManager.recommended_dest, GameManager.shot_start_pos);
            }
            // Skill index 506 or a buff whose optionCD is 35 forces placement at
            // shot_max_distance.
            bool bUsedUnlimitedDistanceSkill = (GameManager.used_skill_idx == 506);

            Shared.BuffItemInfo buffItemInfo = Shared.Global_BuffItemTable.GetBuffItemInfo(GameManager.used_buff_idx);
            if(buffItemInfo != null)
            {
                bUsedUnlimitedDistanceSkill |= buffItemInfo.optionCD == 35;
            }
            
            if (GameManager.shot_max_distance >= dist && false == bUsedUnlimitedDistanceSkill)
            {
                destination = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, dist, GameManager.current_angle);
            }
            else
            {
                destination = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, GameManager.shot_max_distance, GameManager.current_angle);
            }
            // 지형 높이에 따라 착지 지점 내림
            destination = Ground.IntersectPoint(destination.x, destination.z);            
            GameObject obj = this.gameObject;
            // The whole predictor is hidden when the club picked in the changer is a putter.
            obj.SetActive(!(InGameUI_ClubChanger.instance.GetSelectedClub().model_type == Shared.eClubModelType.PUTTER));

            landingArea.transform.localPosition = destination;
            GameManager.recommended_dest = destination;
            
            landingPos = destination;
            RenderPredictorLine(GameManager.shot_start_pos, landingPos, GameManager.selected_club.shot_vangle, 100);
        }   
    }

    // pudding warning effect
    public void WarningSetActive(bool enable)
    {
        // Does nothing until SetPredictorLine first creates the effect.
        if (warningEffect != null)
        {
            warningEffect.SetActive(enable);
        }
    }

	// for ingame preview and setting
	public void Activate()
	{
		// Shows the object, line and cone and rebuilds immediately rather than waiting for Update,
		// then enables the collider and arrow.
		gameObject.SetActive(true);
		
		lineRenderer.enabled = true;

		if(landingCone)
			landingCone.SetActive(true);

		DefaultPredictorLine();
		On_Landing_Col();

        if (isFirstCheck == false)
        {
            isFirstCheck = false;
        }

        ActivateLandingArrow(true);
	}

	// for swing and check
	public void Deactivate(bool onlyLineDeactivate = false)
	{
		// In debugMode nothing is hidden, though the arrow still turns off. onlyLineDeactivate
		// keeps the object active and hides the line, cone and collider.
		if (!debugMode )
		{
			if(onlyLineDeactivate == false)
			{
				gameObject.SetActive (false);
			}
			else 
			{
				//for visual effect during stroke check
				lineRenderer.enabled = false;
				
				if(landingCone)
					landingCone.SetActive(false);	

				Off_Landing_Col();
			}
		}
        ActivateLandingArrow(false);
	}

	public void Reset()
	{
		// Activate turns on again everything that Deactivate turned off.
		Deactivate(false);
		Activate();
	}

	void On_Landing_Col()
	{
		// Raycasts in SelectLandingArea only hit the panel while this collider is enabled.
		landingArea.collider.enabled = true;
	}

	void Off_Landing_Col()
	{
		landingArea.collider.enabled = false;
	}

    public void ActivateLandingArrow(bool bEnable)
    {
        if (null != landingAreaArrow)
        {
            landingAreaArrow.SetActive(bEnable);
        }
    }

    /// <summary>
    /// Only SetLandingArea sets it true; it controls the 95% pull on a UI club change.
    /// </summary>
    bool isFirstCheck = false;
}
