/*
 * Holds the Shot_Ball sprite reference for a shot button component.
 */
using UnityEngine;

public class InGameUI_ShotBtn : MonoBehaviour {

    public UISprite Shot_Ball;

    public void Set_Sprite()
    {
        
    }
}
