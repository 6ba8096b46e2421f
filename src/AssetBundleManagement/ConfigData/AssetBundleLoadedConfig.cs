using System;
using System.Collections.Generic;

namespace AssetBundleManagement.ConfigData
{
	/// <summary>
	/// Bundle name, hash and CRC list, serialized with JsonUtility for the local, remote and cached
	/// configs.
	/// </summary>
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
		/// <summary>
		/// Passed as the CRC check when the bundle is requested.
		/// </summary>
		public uint Crc;
	}
}
