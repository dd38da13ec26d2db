using UnityEngine;

public class DebugSendMessage : MonoBehaviour {
	
	public string message = string.Empty;
	
	// Use this for initialization
	void OnEnable () {
		// Runs on every enable, not only the first, whenever a method name is set.
		if (message != string.Empty)
		{
			gameObject.SendMessage(message);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
