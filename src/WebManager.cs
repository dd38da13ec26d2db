using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches web pages one at a time, in the order asked, and hands each page's text to its callback;
/// a page that still fails after its tries goes to the error callback.
/// </summary>
public class WebManager : MonoBehaviour
{
	class WebRequest
	{
		public string url;
		public Action<string> onSuccess;
		public Action<string> onError;
		public int tries;
	}

	static WebManager s_instance;
	readonly Queue<WebRequest> m_queue = new Queue<WebRequest>();
	bool m_running;

	public static void EnqueueWebRequestCallback( string url, Action<string> onSuccess, Action<string> onError, int tries )
	{
		if ( s_instance == null )
		{
			s_instance = new GameObject( "WebManager" ).AddComponent<WebManager>();
			DontDestroyOnLoad( s_instance.gameObject );
		}
		s_instance.m_queue.Enqueue( new WebRequest { url = url, onSuccess = onSuccess, onError = onError, tries = tries } );
		if ( !s_instance.m_running )
			s_instance.StartCoroutine( s_instance.Process() );
	}

	IEnumerator Process()
	{
		m_running = true;
		while ( m_queue.Count > 0 )
		{
			WebRequest request = m_queue.Peek();
			WWW www = null;
			for ( int i = 0; i < Math.Max( 1, request.tries ); i++ )
			{
				www = new WWW( request.url );
				yield return www;
				if ( www.error == null ) break;
			}
			m_queue.Dequeue();
			if ( www.error == null ) request.onSuccess( www.text );
			else if ( request.onError != null ) request.onError( www.error );
		}
		m_running = false;
	}
}
