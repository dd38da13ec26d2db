using UnityEngine;

/// <summary>
/// A reward info popup with no behaviour yet.
/// </summary>
public class Popup_PVPTourGameRewardInfo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
