/*
 * Downloads one asset bundle in a coroutine and reports the result through callbacks passed to
 * LoadBundle. The callbacks report progress, the ready bundle, errors and completion. The request
 * carries the bundle's Hash128 version and CRC so that Unity's asset bundle cache and integrity
 * check apply. On success the ready callback gets the bundle, and the bundle's name, hash and CRC
 * are recorded in AssetBundleLoadedConfig. On a network, HTTP or null-bundle failure only the
 * error callback fires.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.Networking;
using AssetBundleManagement.ConfigData;

namespace AssetBundleManagement
{
	public class AssetWebLoaderModule : MonoBehaviour
	{
		private const int TIMEOUT_SECONDS = 10;
		private event System.Action< bool > m_completeHandler;
		private event System.Action< string, string > m_downloadErrorHandler;
		private event System.Action< float, string > m_downloadProgressHandler;
		private event System.Action< AssetBundle, AssetLoadType > m_bundleReadyHandler;

		// Starts downloading the bundle
		public void LoadBundle( string a_path, string a_bundleName, string a_fileHash, uint a_crc, System.Action< AssetBundle, AssetLoadType > a_bundleReady, System.Action< bool > a_completeEvent = null, System.Action< string, string > a_downloadErrorEvent = null, System.Action< float, string > a_downloadProgress = null, AssetLoadType a_assetLoadType = AssetLoadType.REMOTE )
		{
			// The handlers live in fields that every coroutine on this component shares, so each
			// call replaces the ones stored by the call before.
			m_completeHandler = a_completeEvent;
			m_downloadErrorHandler = a_downloadErrorEvent;
			m_downloadProgressHandler = a_downloadProgress;
			m_bundleReadyHandler = a_bundleReady;
			StartCoroutine( DownloadBundle( a_path, a_bundleName, a_fileHash, a_crc, a_assetLoadType ) );
		}

		// Request the bundle to the server
		private IEnumerator DownloadBundle( string a_path, string a_bundleName, string a_fileHash, uint a_crc, AssetLoadType a_assetLoadType )
		{
			string pathFilename = Path.Combine( a_path, a_bundleName );
			Debug.Log( "Try to load pathFilename: " + pathFilename + " filehash: " + a_fileHash + " crc: " + a_crc + " assetLoadType : " + a_assetLoadType );
			// a_fileHash must be a valid Hash128 string. The using block disposes the request on
			// every exit, including the yield break below.
			using( UnityWebRequest www = UnityWebRequest.GetAssetBundle( pathFilename, Hash128.Parse( a_fileHash ), a_crc ) )
			{
				if( m_downloadProgressHandler != null )
				{
					// Reported before the send and again when the download ends.
					m_downloadProgressHandler( www.downloadProgress, a_bundleName );
				}

				// A request still running after 10 seconds is aborted and then reaches the error
				// branch.
				www.timeout = TIMEOUT_SECONDS;
				yield return www.SendWebRequest();

				if( m_downloadProgressHandler != null )
				{
					// After the yield the request has finished, so this usually reports the final
					// progress for the bundle.
					m_downloadProgressHandler( www.downloadProgress, a_bundleName );
				}

				if( www.isNetworkError || www.isHttpError )
				{
					if( m_downloadErrorHandler != null ){
						Debug.LogError( "downloadErrorHandler: " + www.error + " bundleName: " + a_bundleName);
						m_downloadErrorHandler( www.error, a_bundleName );
					}
				}
				else
				{
					AssetBundle downloadedBundle = DownloadHandlerAssetBundle.GetContent( www );
					if( downloadedBundle == null)
					{
						if ( m_downloadErrorHandler != null)
						{
							Debug.LogError("downloadErrorHandler: null bundle");
							m_downloadErrorHandler( "null bundle", a_bundleName );
						}
							
						// This exits without calling the ready or complete handlers, so the caller
						// counts the bundle only as an error.
						yield break;
					}

					if( m_bundleReadyHandler != null )
					{
						Debug.Log( "bundleReadyHandler downloadedBundle : " + downloadedBundle + " assetLoadType: " + a_assetLoadType );
						m_bundleReadyHandler( downloadedBundle, a_assetLoadType );
					}

					if( m_completeHandler != null )
					{
						Debug.Log( "completeHandler bundleName: " + a_bundleName + " fileHash: " + a_fileHash + " crc: " + a_crc );
						// AddNewLoadedConfig replaces any earlier record with the same bundle
						// name.
						AssetBundleLoadedConfig.AddNewLoadedConfig( new AssetBundleConfig() { Name = a_bundleName, Hash = a_fileHash, Crc = a_crc } );
						m_completeHandler( true );
					}
				}
			}
		}
	}
}
