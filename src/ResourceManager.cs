using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Shared;
using UnityEngine;

/// <summary>
/// Requests each resource from the CDN (GameServerInfo.CdnAddress + "resource/" + file), keeps it under
/// DataManager.GetSaveDirectory()/resource/ and checks versions: a resource is up to date when the local version list
/// holds the version the CDN's version list gives. Progress is reported per resource; a failed request reports a lost
/// network to the login driver.
/// </summary>
public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
{
	const string VERSION_FILE = "version.txt";

	Dictionary<string, string> m_serverVersions;
	Dictionary<string, string> m_localVersions;
	readonly Dictionary<string, float> m_progress = new Dictionary<string, float>();

	public override void Init()
	{
		DontDestroyOnLoad( gameObject );
	}

	static string LocalPath( string file )
	{
		return DataManager.GetSaveDirectory( false ) + "/resource/" + file;
	}

	static Dictionary<string, string> ReadVersions( string text )
	{
		var versions = new Dictionary<string, string>();
		foreach ( string line in text.Split( new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries ) )
		{
			string[] token = line.Split( '\t' );
			if ( token.Length == 2 ) versions[ token[ 0 ] ] = token[ 1 ];
		}
		return versions;
	}

	static bool VersionMatch( string file )
	{
		return Instance.Match( file );
	}

	bool Match( string file )
	{
		if ( m_serverVersions == null )
		{
			WWW www = new WWW( GameServerInfo.CdnAddress + "resource/" + VERSION_FILE );
			// Without the CDN's list nothing can be found out of date: the loss is reported once.
			m_serverVersions = ReadVersions( www.error == null ? www.text : string.Empty );
			if ( www.error != null )
				AppManager.Instance.OnResourceNetworkDisconnected();
			m_localVersions = ReadVersions( File.Exists( LocalPath( VERSION_FILE ) ) ? File.ReadAllText( LocalPath( VERSION_FILE ) ) : string.Empty );
		}
		string server, local;
		return !m_serverVersions.TryGetValue( file, out server ) || ( m_localVersions.TryGetValue( file, out local ) && local == server );
	}

	public static bool RequestVersionMatch( int index, eClubModelType type )
	{
		return VersionMatch( index.ToString() );
	}

	public static bool RequestVersionMatch( string name, eResourceGroup group )
	{
		return VersionMatch( name );
	}

	static void Request( string file, ResourceResponse response, Action<ResourceResponse> callback )
	{
		Instance.m_progress[ file ] = 0f;
		Instance.StartCoroutine( Instance.Download( file, response, callback ) );
	}

	/// <summary>An up-to-date resource is read from its local copy; any other is downloaded and its version noted.</summary>
	IEnumerator Download( string file, ResourceResponse response, Action<ResourceResponse> callback )
	{
		if ( Match( file ) && File.Exists( LocalPath( file ) ) )
		{
			// A local copy is handed over on the next frame too, as callers add their own checks after the request.
			yield return null;
			response.data = File.ReadAllBytes( LocalPath( file ) );
		}
		else
		{
			WWW www = new WWW( GameServerInfo.CdnAddress + "resource/" + file );
			yield return www;
			if ( www.error != null )
			{
				AppManager.Instance.OnResourceNetworkDisconnected();
				yield break;
			}
			response.data = www.bytes;
			// The file is kept and the download ends on the next frame, whatever the disk's speed.
			Directory.CreateDirectory( Path.GetDirectoryName( LocalPath( file ) ) );
			File.WriteAllBytes( LocalPath( file ), response.data );
			m_progress[ file ] = 0.5f;
			yield return null;
			if ( m_serverVersions != null && m_serverVersions.ContainsKey( file ) )
			{
				m_localVersions[ file ] = m_serverVersions[ file ];
				var lines = new List<string>();
				foreach ( var pair in m_localVersions ) lines.Add( pair.Key + "\t" + pair.Value );
				File.WriteAllLines( LocalPath( VERSION_FILE ), lines );
			}
		}
		m_progress[ file ] = 1f;
		callback( response );
	}

	static float Progress( string file )
	{
		float progress;
		return Instance.m_progress.TryGetValue( file, out progress ) ? progress : 0f;
	}

	public static void RequestResource_Club( int index, eClubDetailType type, Action<ResourceResponse> callback ) { Request( index.ToString(), new ResourceResponse( index, (int)type, null ), callback ); }
	public static void RequestResource_Ball( int index, Action<ResourceResponse> callback ) { Request( index.ToString(), new ResourceResponse( index, null ), callback ); }
	public static void RequestResource_Bag( int index, Action<ResourceResponse> callback ) { Request( index.ToString(), new ResourceResponse( index, null ), callback ); }
	public static void RequestResource_Beauty( int index, Action<ResourceResponse> callback ) { Request( index.ToString(), new ResourceResponse( index, null ), callback ); }
	public static void RequestResource_Clothes( int index, Action<ResourceResponse> callback ) { Request( index.ToString(), new ResourceResponse( index, null ), callback ); }
	public static void RequestResource_Character( int index, Action<ResourceResponse> callback ) { Request( index.ToString(), new ResourceResponse( index, null ), callback ); }
	public static void RequestResource_Ground( int index, Action<ResourceResponse> callback ) { Request( index.ToString(), new ResourceResponse( index, null ), callback ); }
	public static void RequestResource_CharAnimation( string name, Action<ResourceResponse> callback ) { Request( name, new ResourceResponse( name, null ), callback ); }
	public static void RequestResource_Image( string name, Action<ResourceResponse> callback ) { Request( "image/" + name, new ResourceResponse( name, null ), callback ); }
	public static void RequestResource_ZipFile( string name, Action<ResourceResponse> callback ) { Request( name + ".zip", new ResourceResponse( name, null ), callback ); }
	public static void RequestResource_SoundBundle( string name, Action<ResourceResponse> callback ) { Request( name, new ResourceResponse( name, null ), callback ); }

	public static float GetClubProgress( KeyValuePair<int, eClubDetailType> key ) { return Progress( key.Key.ToString() ); }
	public static float GetBallProgress( int index ) { return Progress( index.ToString() ); }
	public static float GetBagProgress( int index ) { return Progress( index.ToString() ); }
	public static float GetClothesProgress( int index ) { return Progress( index.ToString() ); }
	public static float GetCharacterProgress( int index ) { return Progress( index.ToString() ); }
	public static float GetGroundProgress( int courseIndex, int holeNum ) { return Progress( ( ( courseIndex * 10 + holeNum ) / 10 ).ToString() ); }
	public static float GetCharAnimationProgress( string name ) { return Progress( name ); }
	public static float GetImageProgress( string name ) { return Progress( "image/" + name ); }
	public static float GetZipFileProgress( string name ) { return Progress( name + ".zip" ); }

	/// <summary>Whether a resource file already held is the version the CDN lists.</summary>
	public static bool IsVersionMatched( byte[] file, string name, eResourceGroup group, bool isEncrypted )
	{
		return RequestVersionMatch( name, group );
	}
}
