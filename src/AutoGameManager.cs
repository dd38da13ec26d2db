/*
 * Keeps one persistent auto-play component that, depending on a three-state mode, fires shots for
 * the player. The lazy Instance getter finds or creates it, and Awake keeps it across scene loads.
 * SwitchAutoGameMode cycles the mode and shows it in the in-game UI. In full-auto, Update calls
 * AutoShot while GameManager is in a putt or shot step 1 state. AutoShot dispatches by mode, and
 * SemiAutoShot computes shot values, sends them through GameManager.SendPK_CS_DO_SHOT, then starts
 * the matching auto putt or auto shot.
 */
using UnityEngine;

public class AutoGameManager : MonoBehaviour {

	private static AutoGameManager _instance;
	public eAutoGameType _autoGameType;
	void Start()
	{

	}

	void Update()
	{
		// Only full-auto drives itself from the frame loop, and this check runs on every frame
		// those states last; semi-auto shots happen only when AutoShot is called from elsewhere.
		if(_autoGameType == eAutoGameType.FULL_AUTO)
		{
			if(GameManager.instance!= null)
			{
				if(GameManager.instance.GetState()== InGameState.PUTT_STEP_1 
				   || GameManager.instance.GetState()== InGameState.SHOT_STEP_1 )		
					AutoShot();
			}
		}
	}

	public void SetAutoGameType(eAutoGameType autoGameType)
	{
		_autoGameType = autoGameType;
	}

	public eAutoGameType GetAutoGameType()
	{
		return _autoGameType;
	}





	public static AutoGameManager Instance{
		get{
			// Prefers a component already in the scene; only when none exists is a new GameObject
			// named AutoGameManager created to host one.
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(AutoGameManager)) as AutoGameManager;
				if(_instance == null) {
					_instance = new GameObject("AutoGameManager").AddComponent<AutoGameManager>();
				}
			}
			return _instance;
		}
	}

	void Awake(){
		DontDestroyOnLoad(this);
	}


	public void SwitchAutoGameMode()
	{
		int autoGameType = (int)_autoGameType;
		// Casts to int and wraps modulo 3, so 0 goes to 1, 1 to 2 and 2 back to 0; the result is
		// always 0, 1 or 2.
		autoGameType = (autoGameType +1)%3;
		_autoGameType = (eAutoGameType)autoGameType;
		InGameUIGlobal.instance.AutoTypeLabel.text = _autoGameType.ToString();
	}

	public void AutoShot()
	{
		if(_autoGameType == eAutoGameType.AUTO_OFF)
			return;

		if(_autoGameType == eAutoGameType.SEMI_AUTO)
		{
			SemiAutoShot();
			return;
		}

		if(_autoGameType == eAutoGameType.FULL_AUTO)
		{
			FullAutoShot();
			return;
		}
	}

	void SemiAutoShot()
	{
		if(GameManager.instance.isRunAutoPutting == true)
		{
			return;
		}
		float maxDistance = GameManager.shot_max_distance;
		float ballDistance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos);
		// Ball-to-cup distance as a fraction of the max shot distance, clamped to 0..1; e.g. 50 of
		// 200 gives 0.25, so targetShotPow below becomes 50.
		float normalizedDistance = Mathf.Clamp01(ballDistance / maxDistance);
		float angle = GameManager.current_angle;
		float forceFactor = normalizedDistance;
		float swingDegree = 0;
		float swingRadian = 0;
		// 각도 보정
		if (swingDegree < -1 || swingDegree > 1)
		{
			if (swingDegree < 0)
			{
				swingDegree += 1;
			}
			else if (swingDegree > 0)
			{
				swingDegree -= 1;
			}
		}
		
		// 스윙
		bool swing = false;
		if (swingDegree > -0.1f && swingDegree < 0.1f)
		{
			swing = true;
		}				
		byte eqipClubType = (byte)GameManager.selected_club_kind_detail;
		float windPow = GameManager.instance.ShotPredictor.landingAreaValue;
		float targetShotPow = maxDistance * forceFactor;
		
		if (swingDegree > 0)
		{
			swingRadian = Random.Range(90f, 180f) * Mathf.Deg2Rad;
		}
		else if (swingDegree < 0)
		{
			swingRadian = Random.Range(180f, 270f) * Mathf.Deg2Rad;
		}

		GameManager.instance.SendPK_CS_DO_SHOT( 
		                                         (byte)Ball.RayCastGroundTagEnum_Static()
		                                       , angle
		                                       , forceFactor
		                                       , swingDegree
		                                       , swingRadian
		                                       , targetShotPow
		                                       , swing
		                                       , eqipClubType
		                                       , windPow
		                                       );


		if (GameManager.instance.GetState() == InGameState.PUTT_STEP_1)
		{
			GameManager.instance.AutoPutt();
		}
		else if (GameManager.instance.GetState() == InGameState.SHOT_STEP_1)
		{
			
			GameManager.instance.AutoShot();
		}
	}

	void FullAutoShot()
	{
		SemiAutoShot();
	}

}
