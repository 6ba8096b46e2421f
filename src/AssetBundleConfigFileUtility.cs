/*
 * Loads an AssetBundleConfigFile from one of three sources and passes it to OnLoadComplete
 * listeners. The first source is a JSON text file in the streaming assets bundle folder, fetched
 * with WWW and polled in Update. The second is a string value from the remote config manager. The
 * third is a JSON file in the persistent data path. LoadRemoteConfig and LoadCachedRemoteConfig
 * raise the event before they return, but LoadLocalConfig raises it from a later Update, so
 * listeners must subscribe before calling a load. CacheRemoteConfig and CacheRemoteConfigUrl write
 * the files that the cached loaders read back.
 */
using System;
using System.IO;
using AssetBundleManagement;
using AssetBundleManagement.ConfigData;
using PriraRen.Skeleton;
using PriraRen.Skeleton.Analytics.Managers;
using UnityEngine;
using UnityEngine.Networking;

[ExecuteInEditMode]
public class AssetBundleConfigFileUtility : MonoBehaviour
{
	private string m_assetBundleDataPath;
	/// <summary>
	/// File name of the local config, read from AssetBundleGroupConfig.AssetBundleLoadPath by
	/// LoadLocalConfig.
	/// </summary>
	private const string c_fileName = "firebaseJson.txt";
	private const string c_bundleConfigFilename = "AssetBundleConfig.gc";
	private const string c_bundleConfigUrlFilename = "AssetBundleConfigUrl.gc";
	public event Action< AssetBundleConfigFile > OnLoadComplete;
	private WWW m_www;
	private bool m_isDownloadActive = false;
	/// <summary>
	/// Remote config key "asset_bundle_config", with an empty default. Being static, it is shared
	/// by every instance.
	/// </summary>
	private static readonly RemoteConfigValueManager.RemoteConfigValue m_remoteConfigValue = new RemoteConfigValueManager.RemoteConfigValue( "asset_bundle_config", string.Empty );

	private void Awake()
	{
		m_assetBundleDataPath = Path.Combine( Application.dataPath, "Editor/AssetBundleData/FireBase/" );
	}

	public void CacheRemoteConfig( AssetBundleConfigFile a_assetBundleConfigFile )
	{
		// Writes the same file that LoadCachedRemoteConfig reads, replacing any earlier contents.
		string filePath = Path.Combine( Application.persistentDataPath, c_bundleConfigFilename );
		File.WriteAllText( filePath, JsonUtility.ToJson( a_assetBundleConfigFile ) );
	}

	public void CacheRemoteConfigUrl( string a_url )
	{
		string filePath = Path.Combine( Application.persistentDataPath, c_bundleConfigUrlFilename );
		File.WriteAllText( filePath, a_url );
	}

	public void LoadCachedRemoteConfig()
	{
		string dir = Path.Combine(Application.persistentDataPath, c_bundleConfigFilename);
		FixLoadPath( ref dir );
		// The request reads a local file URI, and the empty loop blocks the calling thread until
		// it finishes, so the event fires before this method returns.
		using var www = UnityWebRequest.Get( dir );
		www.SendWebRequest();

		while( !www.isDone )
		{
		}

		if( www.isNetworkError || www.isHttpError )
		{
			Debug.LogWarning( string.Format( "Network error: {0}", www.error ) );
			DownloadComplete( new AssetBundleConfigFile() );
			return;
		}

		// A null parse result becomes an empty config, so listeners never receive null.
		AssetBundleConfigFile assetBundleConfigFile = JsonUtility.FromJson< AssetBundleConfigFile >( www.downloadHandler.text ) ?? new AssetBundleConfigFile();
		DownloadComplete( assetBundleConfigFile );
	}

	public string LoadCachedRemoteConfigUrl()
	{
		string dir = Path.Combine(Application.persistentDataPath, c_bundleConfigUrlFilename);
		FixLoadPath( ref dir );
		using var www = UnityWebRequest.Get( dir );
		www.SendWebRequest();

		while( !www.isDone )
		{
		}

		if( www.isNetworkError || www.isHttpError )
		{
			Debug.LogError( string.Format( "Network error: {0}", www.error ) );
			return string.Empty;
		}

		return www.downloadHandler.text;
	}

	public void LoadLocalConfig()
	{
		string dir = Path.Combine( AssetBundleGroupConfig.AssetBundleLoadPath, c_fileName );
		m_www = new WWW( dir );
		// Turns on polling in Update, which raises OnLoadComplete once the request is done.
		m_isDownloadActive = true;
	}

	public void LoadRemoteConfig()
	{
		string configFile = string.Empty;
		// configFile starts empty, so it still has a value if the lookup leaves it untouched.
		RemoteConfigManager.Instance.TryGetConfigValue( m_remoteConfigValue, ref configFile );
		AssetBundleConfigFile assetBundleConfigFile = JsonUtility.FromJson< AssetBundleConfigFile >( configFile ) ?? new AssetBundleConfigFile();
		DownloadComplete( assetBundleConfigFile );
	}

	private void Update()
	{
		if( !m_isDownloadActive )
		{
			return;
		}

		// DownloadComplete clears m_isDownloadActive, so the result is delivered only once per
		// LoadLocalConfig call.
		if( m_www.isDone )
		{
			AssetBundleConfigFile assetBundleConfigFile = JsonUtility.FromJson< AssetBundleConfigFile >( m_www.text ) ?? new AssetBundleConfigFile();
			DownloadComplete( assetBundleConfigFile );
		}

		// This only logs and does not stop or clear the request.
		if ( m_www.error != null )
		{
			Debug.LogError( "AssetBundleConfigFileUtility download ERROR" );
		}
	}

	private void DownloadComplete( AssetBundleConfigFile a_assetBundleConfigFile )
	{
		m_isDownloadActive = false;
		if ( OnLoadComplete != null )
		{
			OnLoadComplete( a_assetBundleConfigFile );
		}
	}

	private void FixLoadPath(ref string a_path)
	{
		a_path = "file://" + a_path;
	}
}
