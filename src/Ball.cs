using UnityEngine;
using Shared;

/// <summary>
/// The golf ball: placed at the shot's start, launched on the engine's physics from the shot the
/// server confirmed (carry along the aim for the decided distance, or a roll for a putt), and
/// watched for a hole-in.
/// </summary>
public class Ball : StateMachine<eBallState, eBallMessage>
{
	public const float HOLE_RADIUS = 0.1f;
	public const float HOLE_IN_SPEED = 1.5f;

	public static Ball instance;

	public bool isHoleIn;
	public bool isRobotHandWarking;
	public BallEffect ballEffect;

	void Awake()
	{
		instance = this;
		Initialize(eBallState.None);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public static Vector3 GetBallPos()
	{
		return instance.transform.position;
	}

	/// <summary>The lie under the ball, from a ray cast down on the course.</summary>
	public static eShotResultType RayCastGroundTagEnum_Static()
	{
		switch (instance.GetGroundTag())
		{
			case "Rough": return eShotResultType.ROUGH;
			case "Bunker": return eShotResultType.BUNKER;
			case "Green": return eShotResultType.GREEN;
			case "OB": return eShotResultType.OB;
			case "WaterHazard": return eShotResultType.WATER_HAZARD;
			case "HoleCup": return eShotResultType.HOLE_IN;
			default: return eShotResultType.FAIRWAY;
		}
	}

	public string GetGroundTag()
	{
		string surface;
		Ground.IntersectPoint(transform.position.x, transform.position.z, out surface);
		return surface;
	}

	protected override void OnMessage(eBallMessage message)
	{
		switch (message)
		{
			case eBallMessage.Transit_ReadyToShot: SetState(eBallState.ReadyToShot); break;
			case eBallMessage.Transit_ReadyToPut: SetState(eBallState.ReadyToPut); break;
			case eBallMessage.Transit_Fly: SetState(eBallState.Fly); break;
			case eBallMessage.Transit_Fake_Fly: SetState(eBallState.Fake_Fly); break;
			case eBallMessage.Transit_Put_Rolling: SetState(eBallState.Put_Rolling); break;
		}
	}

	protected override void OnEnter(eBallState state)
	{
		switch (state)
		{
			case eBallState.ReadyToShot:
			case eBallState.ReadyToPut:
				isHoleIn = false;
				rigidbody.isKinematic = true;
				rigidbody.velocity = Vector3.zero;
				transform.position = Ground.IntersectPoint(GameManager.shot_start_pos.x, GameManager.shot_start_pos.z);
				break;
			case eBallState.Fly:
			case eBallState.Fake_Fly:
				// The carry on flat ground for the launch angle: d = v² sin(2θ) / g.
				Shared.ShotProgress shot = GameManager.shot_info;
				float theta = (GameManager.selected_club != null ? GameManager.selected_club.shot_vangle : 34f) * Mathf.Deg2Rad;
				float speed = Mathf.Sqrt(Mathf.Abs(Physics.gravity.y) * shot.decided_shot_distance / Mathf.Sin(2f * theta));
				Launch(shot.shot_angle, speed * Mathf.Cos(theta), speed * Mathf.Sin(theta));
				break;
			case eBallState.Put_Rolling:
				// A roll that stops after the decided distance under the surface's friction: v² = 2 a d.
				RaycastHit hit;
				float friction = Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, 10f, Ground.GROUND_LAYER_MASK) ? hit.collider.material.dynamicFriction : 0.1f;
				Launch(GameManager.shot_info.shot_angle, Mathf.Sqrt(2f * friction * Physics.gravity.magnitude * GameManager.shot_info.decided_shot_distance), 0f);
				break;
		}
	}

	void Launch(float angle, float horizontal, float vertical)
	{
		isHoleIn = false;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		rigidbody.velocity = new Vector3(Mathf.Sin(angle) * horizontal, vertical, -Mathf.Cos(angle) * horizontal);
	}

	/// <summary>The flight begins: the shot's particles and trail.</summary>
	public void ShotStart()
	{
		if (ballEffect != null)
		{
			ballEffect.EffectOn(NSUtils.IsNiceShotTiming(GameManager.shot_info.timing_value) ? 22 : 21);
		}
	}

	void FixedUpdate()
	{
		if (GetState() == eBallState.Put_Rolling && !isHoleIn)
			CheckHolein(default(Vector3));
	}

	/// <summary>A ball over the cup and slow enough drops in and stays there.</summary>
	public void CheckHolein(Vector3 pos)
	{
		Vector3 toCup = transform.position - Ground.HOLECUP_POSITION;
		toCup.y = 0f;
		if (!isHoleIn && toCup.magnitude < HOLE_RADIUS && rigidbody.velocity.magnitude < HOLE_IN_SPEED)
		{
			isHoleIn = true;
			rigidbody.isKinematic = true;
			transform.position = Ground.HOLECUP_POSITION - new Vector3(0, 0.3f, 0);
		}
	}

	/// <summary>Near enough to the cup for the club's auto-putt length, the putt plays by itself.</summary>
	public bool CheckAutoPutting()
	{
		float length = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(GameManager.selected_club.item_index).auto_putting_length;
		length += CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_AUTO_PUTTING_LENGTH);
		if (CheatWorld.is_cheat && CheatWorld.Get_Value(CheatWorld.Cheat_Type.Auto_Putting) >= 0f)
			length = CheatWorld.Get_Value(CheatWorld.Cheat_Type.Auto_Putting);
		return NSUtils.GetDistance2D(transform.position, Ground.HOLECUP_POSITION) <= length;
	}
}
