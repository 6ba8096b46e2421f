/*
 * Serializable entry naming one bundle and whether it has variants.
 */
using System;

namespace AssetBundleManagement.ConfigData
{
	[Serializable]
	public class AssetBundleDefinition
	{
		public string BundleName;
		public bool HasVariant;
	}
}
