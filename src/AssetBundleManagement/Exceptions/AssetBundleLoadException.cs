/*
 * Exceptions raised when bundles fail to load, when a bundle is missing from a group, or when an
 * asset is missing from the loaded bundles. Each one builds its message once in the base
 * constructor call.
 */
using System;
using System.Collections.Generic;

namespace AssetBundleManagement.Exceptions
{
	public class AssetBundleLoadException : Exception
	{
		public AssetBundleLoadException( List<string> a_assetbundleNames ) 
			: base( FormatMessage( a_assetbundleNames ) )
		{
		}

		private static string FormatMessage( List<string> a_assetbundleNames )
		{
			// A null list gives an empty name list, for example "Asset Bundles ''." instead of
			// failing inside string.Join.
			string bundleNames = string.Join( ", ", a_assetbundleNames ?? new List<string>() );
			return $"Asset Bundles '{bundleNames}'.  Make sure the AssetBundle exists in the streaming assets folder and in the cloud if remote and is configured and named correctly in the AssetBundleGroupConfig.";
		}
	}

	public class AssetBundleNotFoundException : Exception
	{
		public AssetBundleNotFoundException( string a_assetbundleName, string a_groupName) 
			: base( FormatMessage( a_assetbundleName, a_groupName ) )
		{
		}

		private static string FormatMessage( string a_assetBundleName, string a_groupName )
		{
			return $"Asset Bundles '{a_assetBundleName}' not loaded '{a_groupName}'.  Make sure the AssetBundle exists and is configured and named correctly in the AssetBundleGroupConfig.";
		}
	}

	public class AssetNotFoundException : Exception
	{
		public AssetNotFoundException( string a_assetName, Type a_assetType) 
			: base( FormatMessage( a_assetName, a_assetType ) )
		{
		}

		private static string FormatMessage( string a_assetName, Type a_assetType )
		{
			// Thrown when no loaded bundle holds the asset, which is why the message asks for the
			// bundle to be loaded first.
			return $"Asset '{a_assetName}' of type ({a_assetType}) not found.  The AssetBundle that contains the requested asset must be loaded before calling Get.";
		}
	}
}
