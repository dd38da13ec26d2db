using UnityEngine;

/// <summary>
/// The in-game camera: it follows the guide cone in the intro, stands behind the ball along the aim
/// while the player aims (or over the landing area), and follows the ball in flight and on the green.
/// </summary>
public class CameraManager : StateMachine<eCameraState, eCameraMessage>
{
	public const float CAM_FOV_NORMAL = 45f;
	public const float AUTOZOOM_DIST = 4f;
	/// <summary>How long the PVP intro shows the players before the hole's fly-over.</summary>
	public const float INTRO_PVP_TIME = 3f;

	/// <summary>
	/// Awake sets this, so the camera woken last wins.
	/// </summary>
	public static CameraManager instance;

	public float map_view_size = 60f;
	public Vector2 delta_exploring;
	public Transform introTarget;

	void Awake()
	{
		instance = this;
		Initialize(eCameraState.None);
	}

	void OnDestroy()
	{
		// Only the current camera clears it, so destroying an older camera never unsets a newer
		// one.
		if (instance == this)
			instance = null;
	}

	public static eCameraState GetCurrentState()
	{
		return instance != null ? instance.GetState() : eCameraState.None;
	}

	/// <summary>
	/// Needs a live camera; unlike GetCurrentState, these static calls don't check for one.
	/// </summary>
	public static void SetState_Static(eCameraState state)
	{
		instance.SetState(state);
	}

	public static void StaticSendMessage(eCameraMessage message)
	{
		instance.SendMessage(message);
	}

	public static float GetCameraFOV()
	{
		return instance.camera.fieldOfView;
	}

	public static Vector3 GetCameraPosition()
	{
		return instance.transform.position;
	}

	public void SetCameraFOV(float fov, bool smooth)
	{
		camera.fieldOfView = fov;
	}

	/// <summary>The landing-area view (over the aimed point) or back to the view behind the ball.</summary>
	public void SetLandingAreaCamera(bool toLanding, bool keep)
	{
		// With keep set and toLanding false, the current state stays as it is.
		if (toLanding)
			SetState(eCameraState.ReadyToShot_Landing);
		else if (!keep)
			SetState(eCameraState.ReadyToShot_Normal);
	}

	protected override void OnMessage(eCameraMessage message)
	{
		switch (message)
		{
			case eCameraMessage.Transit_Intro: SetState(eCameraState.Intro); break;
			case eCameraMessage.Transit_Intro_PVP: SetState(eCameraState.Intro_PVP); break;
			case eCameraMessage.Transit_ReadyToShot_Normal: SetState(eCameraState.ReadyToShot_Normal); break;
			case eCameraMessage.Transit_ReadyToPut: SetState(eCameraState.ReadyToPut); break;
			case eCameraMessage.Transit_Before_Fly: SetState(eCameraState.Before_Fly); break;
			case eCameraMessage.Transit_NiceShot: SetState(eCameraState.NiceShot); break;
			case eCameraMessage.Transit_NiceShot_Stop: SetState(eCameraState.NiceShot_Stop); break;
			case eCameraMessage.Transit_PerfectShot: SetState(eCameraState.PerfectShot); break;
			case eCameraMessage.Transit_StartShot: SetState(eCameraState.Fly); break;
			case eCameraMessage.Transit_Put_Rolling: SetState(eCameraState.Put_Rolling); break;
		}
	}

	protected override void OnEnter(eCameraState state)
	{
		// PerfectShot keeps whatever field of view it had; entering any other state resets it to
		// 45.
		if (camera != null && state != eCameraState.PerfectShot)
			camera.fieldOfView = CAM_FOV_NORMAL;
	}

	void LateUpdate()
	{
		// Nothing moves until both the game and the ball exist.
		if (GameManager.instance == null || Ball.instance == null)
			return;
		Vector3 ball = Ball.GetBallPos();
		// The offsets below scale this result: "behind * 6f" places the camera six times it from
		// the point.
		Vector3 behind = NSUtils.CalcLandingPosFromDistance(Vector3.zero, -1f, GameManager.current_angle);
		switch (GetState())
		{
			case eCameraState.Intro:
				if (introTarget != null && introTarget.gameObject.activeInHierarchy)
					LookFrom(introTarget.position + Vector3.up * 15f - behind * -20f, introTarget.position);
				break;
			case eCameraState.Intro_PVP:
				// The negative factor puts the camera on the side opposite the aiming view, facing
				// back at the start point.
				LookFrom(GameManager.shot_start_pos + behind * -6f + Vector3.up * 2f, GameManager.shot_start_pos);
				// Once 3 seconds pass, this flag is set again on every frame the state lasts.
				if (GetElapsedTimeInState() >= INTRO_PVP_TIME)
					GameManager.instance.is_pvp_intro_end = true;
				break;
			case eCameraState.ReadyToShot_Normal:
			case eCameraState.Before_Fly:
			case eCameraState.NiceShot:
			case eCameraState.NiceShot_Stop:
			case eCameraState.PerfectShot:
				LookFrom(GameManager.shot_start_pos + behind * 6f + Vector3.up * 2.5f, GameManager.recommended_dest);
				break;
			case eCameraState.ReadyToShot_Landing:
				// LookAt straight down would be parallel to the world up, so the tiny forward
				// offset gives the view a defined heading.
				LookFrom(GameManager.recommended_dest + Vector3.up * map_view_size, GameManager.recommended_dest + Vector3.forward * 0.01f);
				break;
			case eCameraState.ReadyToPut:
			case eCameraState.Put_Rolling:
				LookFrom(ball + behind * 3f + Vector3.up * 1.5f, Ground.HOLECUP_POSITION);
				break;
			case eCameraState.TopViewPutt:
				LookFrom(ball + Vector3.up * map_view_size, ball + Vector3.forward * 0.01f);
				break;
			case eCameraState.Fly:
				LookFrom(ball + behind * 10f + Vector3.up * 4f, ball);
				break;
		}
	}

	void LookFrom(Vector3 from, Vector3 at)
	{
		transform.position = from;
		transform.LookAt(at);
	}
}
