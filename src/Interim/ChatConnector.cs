// Interim, issue 6: only what SceneChanger calls of src/ChatConnector.cs, which the build leaves out yet. Delete this file when ChatConnector.cs comes in.
using UnityEngine;

public class ChatConnector : MonoBehaviour
{
	private static ChatConnector _instance = null;

	public bool PendingProcessPacket = false;
	public bool m_Connect = false;


	public static ChatConnector Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ChatConnector>();
				if (_instance == null)
					_instance = new GameObject("ChatConnector").AddComponent<ChatConnector>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public void Disconnect()
	{
		m_Connect = false;
	}

	public void Reset()
	{
		PendingProcessPacket = false;

	}

}
