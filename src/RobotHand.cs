/*
 * Releases the ball the robot hand is holding once the parent's "Machin_01" clip passes 3.65
 * seconds, handing it back to physics with a small downward push, then re-enables the hand
 * collider from 7 seconds on.
 */
using UnityEngine;

public class RobotHand : Flying_Object
{
	public GameObject parent;
	public Ball ball;
	public MeshCollider handCollider;

    AnimationState aniState;

	void Start () 
	{
		tag = "RobotHand";
        if (parent != null)
            aniState = parent.animation["Machin_01"];
	}

	void Update () 
	{
		if (parent != null && ball != null && parent.animation.isPlaying && aniState != null)
		{
			// Clearing isRobotHandWarking stops the release from repeating, so on later frames the
			// 7-second branch is the one checked.
			if (ball.isRobotHandWarking && aniState.time >= 3.65)
			{
				ball.transform.parent = GameObject.Find ("InGameObjects").transform;
                ball.rigidbody.WakeUp();
				ball.rigidbody.isKinematic = false;
                ball.isRobotHandWarking = false;
				ball.rigidbody.velocity = new Vector3 (0.01f, -2.5f, 0.01f);
				handCollider.enabled = false;
			}
			else if (aniState.time >= 7.0)
				handCollider.enabled = true;
		}
	}

}
