/*
 * Popup that shows a localized update notice. OK opens the stored update link without closing the
 * popup; closing either quits the application for a forced update or runs the caller's callback.
 */
using System;
using UnityEngine;

public class Panel_Notice : PopupAnimation
{
	public UILabel Text_Contents;

	private string		update_url;
	private bool		isForceUpdate;
	private System.Action		callback;

	public void SetContents( string contents, string update_url, bool is_force_update, Action _callback )
	{
		string t_strContents = string.Format(Localization.Get("LOGIN_UPDATE_NOTICE_FORMAT"), Localization.Get(contents));
		Text_Contents.text			= t_strContents;
		this.isForceUpdate			= is_force_update;
		this.update_url				= update_url;
		this.callback = _callback;
	}
	


	public void OnBtn_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Application.OpenURL( update_url );
	}

	/// <summary>
	/// Declared with new, so it hides the base method rather than overriding it; calls made through
	/// a PopupAnimation reference skip the quit and callback logic.
	/// </summary>
	public new void OnBtn_Close()
	{
		base.OnBtn_Close();
		if( this.isForceUpdate )
		{
			UnityEngine.Application.Quit();
		}
		else if(this.callback != null)
		{
			this.callback();
		}
	}
}
