using UnityEngine;

public class PVP_MatchUnlock : MonoBehaviour {
    public UILabel    text_UnlockDesc;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Sets the text explaining the unlock condition.
    /// </summary>
    public void SetDesc(string str) {
        text_UnlockDesc.text = str;
    }
}
