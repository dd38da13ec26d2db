using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fetches web pages one at a time, in the order asked, and hands each page's text to its callback;
/// a page that still fails after its tries goes to the error callback.
/// </summary>
public class WebManager : SingletonMonoBehaviour<WebManager>
{
	class WebRequest
	{
		public string url;
		public Action<string> onSuccess;
		public Action<string> onError;
		public int tries;
	}

	readonly Queue<WebRequest> m_queue = new Queue<WebRequest>();
	bool m_running;

	public static void EnqueueWebRequestCallback( string url, Action<string> onSuccess, Action<string> onError, int tries )
	{
		WebManager manager = Instance;
		manager.m_queue.Enqueue( new WebRequest { url = url, onSuccess = onSuccess, onError = onError, tries = tries } );
		if ( !manager.m_running )
			manager.StartCoroutine( manager.Process() );
	}

	public override void Init()
	{
		DontDestroyOnLoad( gameObject );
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
