/*
 * Decides whether Firebase Remote Config values may be used, with state kept in PlayerPrefs across
 * launches. On the first call of a session it works out two things. The first is the last update
 * time: it is created on the very first launch, otherwise read back. The second is whether the app
 * version changed: if so, remote config is disabled, the version is saved, the callback runs and
 * the update time moves to this launch's start. While remote config is disabled, every call checks
 * whether Firebase's last successful fetch is newer than that update time, and if so enables it
 * and saves the flag.
 */
using UnityEngine;
using AssetBundleManagement;
using AssetBundleManagement.ConfigData;
using Firebase.RemoteConfig;
using System;
using System.Globalization;

public class RemoteConfigVersioningHelper
{
	private const string c_lastVersionSaveKey = "AssetBundleVersioningHelper_AppLastVersion";
	private const string c_lastUpdateDateTimeSaveKey = "AssetBundleVersioningHelper_AppLastUpdateDateTime";
	private const string c_canUseRemoteConfigSaveKey = "AssetBundleVersioningHelper_CanUseRemoteConfig";

	static private bool s_firstLoad = false;
	static private DateTime s_lastUpdateDateTime;
	static private bool s_canUseRemoteConfig;
	static private bool s_init;
 
	static public bool CanUseRemoteConfig(Action a_onNewAppVersion)
	{
		if ( !s_init )
		{
			// No saved update time is taken to mean this is the very first launch.
			s_firstLoad = !PlayerPrefs.HasKey( c_lastUpdateDateTimeSaveKey );
			Debug.Log($"AssetBundleVersioningHelper - s_firstLoad ={s_firstLoad}");

			LoadLastAppUpdateTime();
			CheckForAppUpdate( a_onNewAppVersion );
			s_init = true;
		}

		if ( !s_canUseRemoteConfig )
		{
			CheckForUpdatedFireBaseConfig();
		}

		Debug.Log( "Can use Remote Config = " + s_canUseRemoteConfig );

		return s_canUseRemoteConfig;
	}

	static private void LoadLastAppUpdateTime()
	{
		Debug.Log( "AssetBundleVersioningHelper - run LoadLastAppUpdateTime" );
		if ( s_firstLoad )
		{
			s_lastUpdateDateTime = GetAppStartTime();
			PlayerPrefs.SetString( c_lastUpdateDateTimeSaveKey, s_lastUpdateDateTime.ToString( CultureInfo.InvariantCulture ) );
			Debug.Log( "AssetBundleVersioningHelper - LoadLastAppUpdateTime - last update created" );
		}
		else
		{
			string loadTimeString = PlayerPrefs.GetString(c_lastUpdateDateTimeSaveKey);
			// If parsing fails, s_lastUpdateDateTime is left at DateTime.MinValue, so any
			// successful fetch time compares as newer.
			if ( DateTime.TryParse( loadTimeString, CultureInfo.InvariantCulture, DateTimeStyles.None, out s_lastUpdateDateTime ) )
			{
				Debug.Log( "AssetBundleVersioningHelper - LoadLastAppUpdateTime - last update exist" );
			}
			else
			{
				Debug.LogError( "AssetBundleVersioningHelper - Unable to parse datetime correctly with value - " + loadTimeString );
			}
		}
	}

	static private DateTime GetAppStartTime()
	{
		// For example, a UtcNow of 12:00:30 with 30 seconds since startup gives 12:00:00.
		return DateTime.UtcNow.AddSeconds( -Time.realtimeSinceStartup );
	}

	private static void CheckForAppUpdate(Action a_onNewAppVersion)
	{
		Debug.Log( "AssetBundleVersioningHelper - run CheckForAppUpdate" );
		if ( s_firstLoad )
		{
			VersionUpdated( a_onNewAppVersion );
			Debug.Log( "AssetBundleVersioningHelper - CheckForAppUpdate - first load" );
			return;
		}

		var versionString = PlayerPrefs.GetString(c_lastVersionSaveKey);

		if ( versionString == Application.version )
		{
			// The flag is stored as the text "True" or "False" by SetCanUseRemoteConfig, which
			// VersionUpdated calls whenever it saves the version.
			s_canUseRemoteConfig = bool.Parse( PlayerPrefs.GetString( c_canUseRemoteConfigSaveKey ) );
			Debug.Log( "AssetBundleVersioningHelper - CheckForAppUpdate - matching version" );
		}
		else
		{
			VersionUpdated( a_onNewAppVersion );
			// Moving the update time to this launch means only a fetch made after the new version
			// started can enable remote config.
			s_lastUpdateDateTime = GetAppStartTime();
			PlayerPrefs.SetString( c_lastUpdateDateTimeSaveKey, s_lastUpdateDateTime.ToString( CultureInfo.InvariantCulture ) );
			Debug.Log( "AssetBundleVersioningHelper - CheckForAppUpdate - non matching version" );
		}
	}

	private static void VersionUpdated(Action a_onNewAppVersion)
	{
		PlayerPrefs.SetString( c_lastVersionSaveKey, Application.version );
		SetCanUseRemoteConfig( false );
		a_onNewAppVersion();
	}

	private static void CheckForUpdatedFireBaseConfig()
	{
		Debug.Log( "AssetBundleVersioningHelper - run CheckForUpdatedFireBaseConfig" );
		
		if ( FirebaseRemoteConfig.Info.LastFetchStatus == LastFetchStatus.Success )
		{
			DateTime fireFetchTime;
			try
			{
				fireFetchTime = FirebaseRemoteConfig.Info.FetchTime;
			}
			catch ( Exception )
			{
				Debug.Log( "AssetBundleVersioningHelper - CheckForUpdatedFireBaseConfig - no saved fetch time" );
				return;
			}

			Debug.Log(
				"AssetBundleVersioningHelper - CheckForUpdatedFireBaseConfig - last update time = " + s_lastUpdateDateTime.ToString() + " - fetchtime = " + fireFetchTime.ToString() );
			
			// DateTime.Compare compares ticks only. The fetch must be strictly later than the
			// saved update time.
			if ( DateTime.Compare( fireFetchTime, s_lastUpdateDateTime ) > 0 )
			{
				SetCanUseRemoteConfig( true );
				Debug.Log( "AssetBundleVersioningHelper - CheckForUpdatedFireBaseConfig - set firebase use enabled" );
			}
		}
	}

	private static void SetCanUseRemoteConfig( bool a_canUse )
	{
		Debug.Log( "AssetBundleVersioningHelper - run SetCanUseRemoteConfig - a_canUse = " + a_canUse );
		PlayerPrefs.SetString( c_canUseRemoteConfigSaveKey, a_canUse.ToString() );
		s_canUseRemoteConfig = a_canUse;
	}
}
