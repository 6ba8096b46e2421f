/*
 * Serializable config list types, used for the JSON exchanged between the config loaders. A static
 * registry keeps the config of each bundle as it finishes loading.
 */
using System;
using System.Collections.Generic;

namespace AssetBundleManagement.ConfigData
{
	[Serializable]
	public class AssetBundleConfigFile
	{
		public List< AssetBundleConfig > m_assetBundleConfigs;

		public AssetBundleConfigFile()
		{
			m_assetBundleConfigs = new List< AssetBundleConfig >();
		}
	}

	[Serializable]
	public class AssetBundleConfig
	{
		public string Name;
		public string Hash;
		public uint Crc;
	}
}

namespace AssetBundleManagement.ConfigData
{
	/// <summary>
	/// The configs of the bundles loaded so far, one per bundle name.
	/// </summary>
	public static class AssetBundleLoadedConfig
	{
		private static AssetBundleConfigFile s_loadedConfigFile;

		public static AssetBundleConfigFile LoadedConfigFile
		{
			get
			{
				// Created on first access, so callers never see null.
				return s_loadedConfigFile ?? ( s_loadedConfigFile = new AssetBundleConfigFile() );
			}
		}

		public static void AddNewLoadedConfig( AssetBundleConfig a_assetBundleConfig )
		{
			// Removing by name before adding keeps at most one entry per bundle name, and the
			// newest load wins.
			LoadedConfigFile.m_assetBundleConfigs.RemoveAll( config => config.Name == a_assetBundleConfig.Name );
			LoadedConfigFile.m_assetBundleConfigs.Add( a_assetBundleConfig );
		}
	}
}
