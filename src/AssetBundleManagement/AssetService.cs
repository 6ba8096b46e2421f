using AssetBundleManagement.ConfigData;
using UnityEngine;

namespace AssetBundleManagement
{
	/// <summary>
	/// Gives the boot and the game the one loader and the vendor over it.
	/// </summary>
	public abstract class AbstractAssetService : MonoBehaviour
	{
		public abstract AssetLoader GetAssetLoader();
		public abstract AssetVendor GetAssetVendor();
	}

	/// <summary>
	/// The asset service the scene holds; the loader and vendor are made on Awake.
	/// </summary>
	public class AssetService : AbstractAssetService
	{
		[SerializeField]
		private AssetBundleGroupConfig m_assetBundleGroupConfig;
		[SerializeField]
		private AssetBundleConfigFileUtility m_assetBundleConfigFileUtility;
		private AssetLoader m_assetLoader;
		private AssetVendor m_assetVendor;

		private void Awake()
		{
			m_assetLoader = new AssetLoader( this, m_assetBundleGroupConfig, m_assetBundleConfigFileUtility );
			m_assetVendor = new AssetVendor( m_assetLoader );
		}

		public override AssetLoader GetAssetLoader()
		{
			return m_assetLoader;
		}

		public override AssetVendor GetAssetVendor()
		{
			return m_assetVendor;
		}
	}
}
