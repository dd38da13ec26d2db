using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the mailbox and the missions popup as the lobby and stage scenes hold them, hidden until shown: the panel with
/// its open and close tweens, tabs, markers and widgets, its lists (a scroll view holding the wrap content and its rows)
/// and its popups; and the reward popups the mailbox opens.
/// </summary>
public static class MailPanels
{
	public static Panel_MailBox MailBox( string name = "Panel_MailBox" )
	{
		var go = new GameObject( name );
		go.SetActive( false );
		go.AddComponent<UIPanel>();
		var box = go.AddComponent<Panel_MailBox>();
		Tweens( go, box, "FinishTweenScale" );
		box.MailBox_Item = Child<MailBoxItem>( box, "MailBoxItem" );
		box.MailBox_Item.gameObject.SetActive( false );
		box.WrapContent_MailBox = List<UIWrapContent_MailBox, MailBoxItem>( box, 8 );
		box.Tap_List = new UIButton[ 4 ];
		box.Sprite_CategoryNewMail = new UISprite[ 4 ];
		for ( int i = 0; i < 4; ++i )
		{
			box.Tap_List[ i ] = Child<UIButton>( box, "Tap" + i );
			box.Sprite_CategoryNewMail[ i ] = Child<UISprite>( box, "New" + i );
		}
		box.RandomBox_Ef = new[] { Child<Transform>( box, "Ef0" ).gameObject, Child<Transform>( box, "Ef1" ).gameObject };
		Fill( box );
		foreach ( GameObject hidden in new[] { box.Popup_RandomBox, box.RandomBox_Ef[ 0 ], box.RandomBox_Ef[ 1 ], box.Popup_ReceiveAll } )
			hidden.SetActive( false );
		Tweens( box.Popup_ReceiveAll, box, "Receive_FinishTweenScale" );
		box.WrapContent_MailAll = List<UIWrapContent_MailAll, MailReceiveAllItem>( box.Popup_ReceiveAll.transform, 4 );
		return box;
	}

	public static void RewardPopups()
	{
		foreach ( System.Type type in new[] { typeof( Popup_RewardDetail ), typeof( Popup_CardPackResult ) } )
		{
			var go = new GameObject( type.Name );
			go.SetActive( false );
			go.AddComponent<UIPanel>();
			Fill( go.AddComponent( type ) );
		}
	}

	public static Panel_AchievementList AchievementList( string name = "Panel_Achievement" )
	{
		var go = new GameObject( name );
		go.SetActive( false );
		go.AddComponent<UIPanel>();
		var popup = go.AddComponent<Panel_AchievementList>();
		Tweens( go, popup, "FinishTweenScale" );
		popup.WrapContent_Achievement = List<UIWrapContent_Achievement, UIWrapContentCell_Achievement>( popup, 2 );
		popup.RadioButton_Category = Child<RadioButton>( popup, "Category" );
		popup.RadioButton_Category.buttons = new[] { Child<UIButton>( popup, "Daily" ), Child<UIButton>( popup, "Weekly" ), Child<UIButton>( popup, "Progress" ) };
		Fill( popup );
		return popup;
	}

	static T Child<T>( Component parent, string name ) where T : Component
	{
		var go = new GameObject( name );
		go.transform.SetParent( parent.transform );
		T component = go.GetComponent<T>() ?? go.AddComponent<T>();
		Fill( component );
		return component;
	}

	/// <summary>Each empty widget, button, table and object field gets a child of its own.</summary>
	static void Fill( Component component )
	{
		foreach ( FieldInfo field in component.GetType().GetFields() )
		{
			if ( field.IsStatic || field.GetValue( component ) != null )
				continue;
			if ( field.FieldType == typeof( GameObject ) )
				field.SetValue( component, Child<Transform>( component, field.Name ).gameObject );
			else if ( typeof( UIWidget ).IsAssignableFrom( field.FieldType ) || field.FieldType == typeof( UIButton ) || field.FieldType == typeof( UITable ) )
			{
				var go = new GameObject( field.Name );
				go.transform.SetParent( component.transform );
				field.SetValue( component, go.AddComponent( field.FieldType ) );
			}
		}
	}

	/// <summary>A list: a scroll view holding the wrap content and its rows, each row with its cell component.</summary>
	static TWrap List<TWrap, TCell>( Component parent, int rows ) where TWrap : UIWrapContent where TCell : Component
	{
		var scroll = Child<UIScrollView>( parent, "ScrollView" );
		var wrap = Child<TWrap>( scroll, "Wrap" );
		for ( int i = 0; i < rows; ++i )
			Child<TCell>( wrap, "Row" + i );
		return wrap;
	}

	/// <summary>The open and close tweens of a popup, the scale one ending in the handler.</summary>
	static void Tweens( GameObject go, MonoBehaviour target, string onScaleFinished )
	{
		go.AddComponent<TweenAlpha>();
		go.AddComponent<TweenScale>().onFinished.Add( new EventDelegate( target, onScaleFinished ) );
	}
}
