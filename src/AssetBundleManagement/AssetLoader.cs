/*
 * Loads the bundles of one group by adding a separate AssetWebLoaderModule component per bundle to
 * the host object. The load type picks both the config that supplies each bundle's hash and CRC
 * and the path to load from. A counter shared by the handler closures tracks bundles still
 * outstanding; when the last REMOTE bundle ends with no failure, the loaded config and the address
 * are cached for later CACHED loads. LocalConfig, RemoteConfig and CachedConfig must be set before
 * LoadGroup reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundleManagement.ConfigData;
using PriraRen.Skeleton.Analytics.Managers;
using UnityEngine;

namespace AssetBundleManagement
{
	/// <summary>
	/// Loads the bundles of a group from the address of the load type, with the hash and CRC that
	/// type's config holds, and keeps every bundle loaded so far.
	/// </summary>
	public class AssetLoader
	{
		/// <summary>
		/// Remote config key for the bundle address, with an empty default.
		/// </summary>
		private static readonly RemoteConfigValueManager.RemoteConfigValue s_remoteUrlValue = new RemoteConfigValueManager.RemoteConfigValue( "asset_bundle_url", string.Empty );

		public AssetBundleConfigFile LocalConfig;
		public AssetBundleConfigFile RemoteConfig;
		public AssetBundleConfigFile CachedConfig;

		private readonly MonoBehaviour m_host;
		private readonly AssetBundleGroupConfig m_assetBundleGroupConfig;
		private readonly AssetBundleConfigFileUtility m_assetBundleConfigFileUtility;
		private readonly Dictionary< string, AssetBundle > m_loadedBundles = new Dictionary< string, AssetBundle >();

		public AssetLoader( MonoBehaviour a_host, AssetBundleGroupConfig a_assetBundleGroupConfig, AssetBundleConfigFileUtility a_assetBundleConfigFileUtility )
		{
			m_host = a_host;
			m_assetBundleGroupConfig = a_assetBundleGroupConfig;
			m_assetBundleConfigFileUtility = a_assetBundleConfigFileUtility;
		}

		public Dictionary< string, AssetBundle > GetCurrentLoadedAssetBundles()
		{
			// Returns the live dictionary, so callers see bundles added by loads still in
			// progress.
			return m_loadedBundles;
		}

		/// <summary>
		/// Every handler runs after this returns; a bundle the config does not list fails with its
		/// name. A REMOTE load whose bundles are all ready caches the loaded configs and address.
		/// </summary>
		public void LoadGroup( string a_groupName, Action< bool > a_completeEvent, Action< string, string > a_downloadErrorEvent, Action< float, string > a_downloadProgress, AssetLoadType a_assetLoadType )
		{
			AssetBundleGroup group = m_assetBundleGroupConfig.AssetBundleGroupMap[ a_groupName ];
			// Any load type other than LOCAL or REMOTE uses CachedConfig.
			AssetBundleConfigFile config = a_assetLoadType == AssetLoadType.LOCAL ? LocalConfig : a_assetLoadType == AssetLoadType.REMOTE ? RemoteConfig : CachedConfig;
			string path = GetLoadPath( group, a_assetLoadType );
			// Counts down once per bundle on success or error. A group with no definitions runs no
			// handler and caches nothing.
			int remaining = group.AssetBundleDefinitions.Count;
			int failed = 0;

			Action bundleEnded = () =>
			{
				// The decrement runs on every call, since it is the first operand. With ui
				// succeeding and sounds failing, remaining goes 2, 1, 0 with failed at 1, so
				// nothing is cached.
				if( --remaining == 0 && failed == 0 && a_assetLoadType == AssetLoadType.REMOTE )
				{
					m_assetBundleConfigFileUtility.CacheRemoteConfig( AssetBundleLoadedConfig.LoadedConfigFile );
					m_assetBundleConfigFileUtility.CacheRemoteConfigUrl( path );
				}
			};
			Action< bool > complete = a_success =>
			{
				bundleEnded();
				a_completeEvent?.Invoke( a_success );
			};
			Action< string, string > error = ( a_error, a_bundleName ) =>
			{
				failed++;
				bundleEnded();
				a_downloadErrorEvent?.Invoke( a_error, a_bundleName );
			};

			foreach( AssetBundleDefinition definition in group.AssetBundleDefinitions )
			{
				AssetBundleConfig bundleConfig = config.m_assetBundleConfigs.Find( entry => entry.Name == definition.BundleName );
				if( bundleConfig == null )
				{
					// The coroutine waits one frame before calling error, so an unlisted bundle
					// counts as a failed one and blocks the REMOTE cache step.
					m_host.StartCoroutine( ReportUnlistedBundle( definition.BundleName, error ) );
					continue;
				}
				// A new module is added per bundle on each call. The loaded callback stores the
				// bundle under its name, replacing any bundle loaded earlier under that name.
				m_host.gameObject.AddComponent< AssetWebLoaderModule >().LoadBundle( path, definition.BundleName, bundleConfig.Hash, bundleConfig.Crc,
					( a_bundle, a_loadType ) => m_loadedBundles[ definition.BundleName ] = a_bundle, complete, error, a_downloadProgress, a_assetLoadType );
			}
		}

		private string GetLoadPath( AssetBundleGroup a_group, AssetLoadType a_assetLoadType )
		{
			// LOCAL loads, and groups that are not remote hosted, always use the local bundle
			// path, even when the load type is REMOTE.
			if( a_assetLoadType == AssetLoadType.LOCAL || !a_group.IsRemoteHosted )
			{
				return AssetBundleGroupConfig.AssetBundleLoadPath;
			}
			if( a_assetLoadType == AssetLoadType.CACHED )
			{
				return m_assetBundleConfigFileUtility.LoadCachedRemoteConfigUrl();
			}
			// If the remote config lacks the key, the URL stays empty and so does the load path.
			string url = string.Empty;
			RemoteConfigManager.Instance.TryGetConfigValue( s_remoteUrlValue, ref url );
			return url;
		}

		private IEnumerator ReportUnlistedBundle( string a_bundleName, Action< string, string > a_error )
		{
			yield return null;
			a_error( "bundle not listed in the config", a_bundleName );
		}
	}
}
