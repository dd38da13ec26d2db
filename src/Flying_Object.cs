using UnityEngine;
using Shared;

/// <summary>
/// An object over the course from the flying-object table: a coin the ball takes in flight, or a target
/// scored by where the ball ends.
/// </summary>
public class Flying_Object : MonoBehaviour
{
	public const float EAT_RADIUS = 1.5f;

	public FlyingObj info;
	public bool isEaten;

	void FixedUpdate()
	{
		if (info == null || isEaten || info.object_type != eFlying_ObjectType.COIN || Ball.instance == null || Ball.instance.rigidbody.isKinematic)
			return;
		if ((Ball.GetBallPos() - transform.position).magnitude <= EAT_RADIUS)
		{
			isEaten = true;
			Flying_ItemManager.Eat(this);
		}
	}
}
