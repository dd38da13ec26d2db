// Interim, issue 7: only what SceneChanger calls of src/PVPConnector.cs, which the build leaves out yet. Delete this file when PVPConnector.cs comes in.
using UnityEngine;

public class PVPConnector : MonoBehaviour
{
	private static PVPConnector _instance = null;

	public bool PendingProcessPacket = false;
	public bool m_Connect = false;
	public bool m_RoomCreate = false;

	public static PVPConnector Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<PVPConnector>();
				if (_instance == null)
					_instance = new GameObject("PVPConnector").AddComponent<PVPConnector>();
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
		m_RoomCreate = false;
	}

	public void SendLeaveRoom()
	{
		m_RoomCreate = false;
	}
}
