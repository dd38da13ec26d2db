/*
 * Counts down to an end time on the server clock. Each frame it refreshes a localized hh:mm:ss
 * label until the end time passes, then fires the optional callback once.
 */
using UnityEngine;
using System;

public class Slot_RemainTime : MonoBehaviour {

	public UILabel Text_RemainTime;
	private System.Action callback_endtime = null;
	
	/// <summary>
	/// Defaults to the server time when the component is created, so if SetRemainTime is never
	/// called, a set callback fires on the first Update.
	/// </summary>
	DateTime m_endTime = Time_Handler.ServerTime;
	
	private void Update () 
	{
		if ( m_endTime.CompareTo( Time_Handler.ServerTime ) > 0 )
		{
			UpdateRemainTime();
		}
		else if ( callback_endtime != null)
		{
			callback_endtime();
			// Cleared after firing so the callback runs once per SetCallback.
			callback_endtime = null;
		}
	}
	
	private void UpdateRemainTime()
	{
		if ( Text_RemainTime == null ) return;
		
		TimeSpan remainTime = m_endTime - Time_Handler.ServerTime;		
		string timeValue = string.Format( "[FFF000]{0:D2} : {1:D2} : {2:D2}[-]" , remainTime.Hours, remainTime.Minutes, remainTime.Seconds );
		Text_RemainTime.text = string.Format( Localization.Get( "CHALLENGE_REMAIN_TIME" ), timeValue );
	}
	
    public void SetRemainTime( DateTime endTime )
	{
		m_endTime = endTime;		
	}
	
	public void SetCallback( System.Action callback )
	{
		callback_endtime = callback;		
	}
}
