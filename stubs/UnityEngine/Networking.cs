// Stand-in for the game engine's web requests and asset bundles. Plain paths and file:// are read
// from the file system, http(s):// with HttpClient. A bundle file here is text, one asset name a
// line.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;
using UnityEngine.U2D;

namespace UnityEngine
{
	/// <summary>
	/// One read of an address; a file read ends before the constructor returns.
	/// </summary>
	internal sealed class WebFetch
	{
		private static readonly HttpClient s_client = new HttpClient();
		public string m_text = string.Empty;
		public string m_error;
		public bool m_isHttpError;
		public readonly Task m_task;

		public WebFetch( string a_url, int a_timeoutSeconds )
		{
			if( a_url.StartsWith( "http://" ) || a_url.StartsWith( "https://" ) )
			{
				m_task = Task.Run( () => ReadHttp( a_url, a_timeoutSeconds ) );
				return;
			}
			string path = a_url.StartsWith( "file://" ) ? a_url.Substring( "file://".Length ) : a_url;
			if( File.Exists( path ) )
			{
				m_text = File.ReadAllText( path );
			}
			else
			{
				m_error = "Cannot connect to destination host";
			}
			m_task = Task.CompletedTask;
		}

		private async Task ReadHttp( string a_url, int a_timeoutSeconds )
		{
			try
			{
				// A timeout of 0 or less becomes 100 seconds here, unlike Unity, where 0 means no
				// timeout.
				using( var cancel = new System.Threading.CancellationTokenSource( TimeSpan.FromSeconds( a_timeoutSeconds > 0 ? a_timeoutSeconds : 100 ) ) )
				using( HttpResponseMessage response = await s_client.GetAsync( a_url, cancel.Token ) )
				{
					m_text = await response.Content.ReadAsStringAsync();
					if( !response.IsSuccessStatusCode )
					{
						m_isHttpError = true;
						m_error = "HTTP/1.1 " + ( int )response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch( Exception exception )
			{
				m_error = exception.Message;
			}
		}
	}

	public class WWW
	{
		private readonly WebFetch m_fetch;

		public WWW( string a_url )
		{
			m_fetch = new WebFetch( a_url, 0 );
		}

		public bool isDone { get { return m_fetch.m_task.IsCompleted; } }

		public string text { get { return isDone ? m_fetch.m_text : string.Empty; } }

		public string error { get { return isDone ? m_fetch.m_error : null; } }
	}

	public struct Hash128
	{
		private string m_value;

		public static Hash128 Parse( string a_hashString )
		{
			return new Hash128 { m_value = a_hashString };
		}
	}

	public class AssetBundle : Object
	{
		private readonly string[] m_assetNames;

		internal AssetBundle( string a_name, string a_text )
		{
			name = a_name;
			m_assetNames = a_text.Split( '\n' ).Select( line => line.Trim() ).Where( line => line.Length > 0 ).ToArray();
		}

		public bool Contains( string a_name )
		{
			return m_assetNames.Contains( a_name );
		}

		public T LoadAsset< T >( string a_name ) where T : Object
		{
			if( !Contains( a_name ) )
			{
				return null;
			}
			T asset = ( T )Activator.CreateInstance( typeof( T ) );
			asset.name = a_name;
			return asset;
		}
	}

	public class Sprite : Object
	{
	}
}

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
	}

	public static class SpriteAtlasManager
	{
		public static event Action< string, Action< SpriteAtlas > > atlasRequested;

		/// <summary>
		/// Stand-in only: what the engine does when a sprite asks for a late-bound atlas.
		/// </summary>
		public static void RequestAtlas( string a_tag, Action< SpriteAtlas > a_callback )
		{
			atlasRequested?.Invoke( a_tag, a_callback );
		}
	}
}

namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		private readonly UnityWebRequest m_request;

		internal UnityWebRequestAsyncOperation( UnityWebRequest a_request )
		{
			m_request = a_request;
		}

		public override bool isDone { get { return m_request.isDone; } }
	}

	public class DownloadHandler
	{
		internal WebFetch m_fetch;

		public string text { get { return m_fetch == null ? string.Empty : m_fetch.m_text; } }
	}

	public class DownloadHandlerAssetBundle : DownloadHandler
	{
		public static AssetBundle GetContent( UnityWebRequest a_request )
		{
			if( !a_request.isDone || a_request.error != null )
			{
				return null;
			}
			return new AssetBundle( Path.GetFileName( a_request.url ), a_request.downloadHandler.text );
		}
	}

	public class UnityWebRequest : IDisposable
	{
		public readonly string url;
		public int timeout;
		public DownloadHandler downloadHandler;
		private WebFetch m_fetch;

		private UnityWebRequest( string a_url, DownloadHandler a_downloadHandler )
		{
			url = a_url;
			downloadHandler = a_downloadHandler;
		}

		public static UnityWebRequest Get( string a_url )
		{
			return new UnityWebRequest( a_url, new DownloadHandler() );
		}

		public static UnityWebRequest GetAssetBundle( string a_url, Hash128 a_hash, uint a_crc )
		{
			// The hash and crc are ignored, unlike Unity, which uses them to cache the bundle and
			// to check what was downloaded.
			return new UnityWebRequest( a_url, new DownloadHandlerAssetBundle() );
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			m_fetch = new WebFetch( url, timeout );
			downloadHandler.m_fetch = m_fetch;
			return new UnityWebRequestAsyncOperation( this );
		}

		public bool isDone { get { return m_fetch != null && m_fetch.m_task.IsCompleted; } }

		public string error { get { return isDone ? m_fetch.m_error : null; } }

		public bool isHttpError { get { return isDone && m_fetch.m_isHttpError; } }

		public bool isNetworkError { get { return error != null && !isHttpError; } }

		/// <summary>
		/// Only 0 or 1, unlike Unity, which reports partial progress while a download runs.
		/// </summary>
		public float downloadProgress { get { return isDone && error == null ? 1f : 0f; } }

		public void Dispose()
		{
		}
	}
}
