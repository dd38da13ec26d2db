/*
 * Cycles a sprite through four numbered frames, one step every half second, and restarts from the
 * first frame whenever the object is enabled.
 */
using UnityEngine;

public class InvitingAnimation : MonoBehaviour
{
    public UISprite sprite_ConnectState;

    int connectStateIndex = 1;
    float deltaTime = 0;

	#region UNITY_CALL_BACK

    void OnEnable()
    {
        deltaTime = 0;
        sprite_ConnectState.spriteName = "ob_33_01";
        connectStateIndex = 1;
    }

	void Update ()
	{
        deltaTime += (float)Time.deltaTime;

        if (deltaTime >= 0.5f)
        {
            deltaTime = 0;
            connectStateIndex++;
            // Wraps back to 1 after 4, so the names run 01 to 04.
            if (4 < connectStateIndex)
                connectStateIndex = 1;

            sprite_ConnectState.spriteName = string.Format("ob_33_0{0}", connectStateIndex);
        }
	}

	#endregion
}
