/*
 * Boots the asset service by loading three configs in sequence and then downloading the initial
 * bundle groups. The local, remote and cached configs are loaded in that order, each through one
 * OnLoadComplete subscription, and are stored on the AssetLoader. Each bundle reports success,
 * error or progress back here, and the counters decide when a pass is over. If any bundle fails,
 * the whole set of groups is loaded again: once more from REMOTE, then from CACHED, then from
 * LOCAL. After the last failed pass an exception is thrown. Full success marks the boot finished
 * and resolves any sprite atlases that were requested early.
 */
using System.Collections.Generic;
using AssetBundleManagement;
using AssetBundleManagement.ConfigData;
using AssetBundleManagement.Exceptions;
using PriraRen.Skeleton;
using UnityEngine;

public class AssetServiceBootInstance : AbstractBootInstance
{
	[SerializeField]
	public AssetBundleGroupConfig m_assetBundleGroupConfig;
	[SerializeField]
	public AssetBundleConfigFileUtility m_assetBundleConfigFileUtility;
	[SerializeField]
	public AbstractAssetService m_assetService;
	public AssetLoader m_assetLoader;
	private AssetVendor m_assetVendor;
	public List<AssetBundleGroup> InitialGroupsToLoad;
	private int m_numOfBundles;
	private int m_numSuccess;
	private int m_numFail;
	private Dictionary<string, float> m_totalProgress;
	private List<string> m_failedBundleNames;

	private bool m_isBundleHashPairsReady = false;
	private int m_remoteRetryAttempts = 1;
	private int m_cachedAttempts = 1;
	private int m_localAttempts = 1;

	public override void Init()
	{
		m_assetLoader = m_assetService.GetAssetLoader();
		m_assetVendor = m_assetService.GetAssetVendor();

		m_assetLoader.LocalConfig = new AssetBundleConfigFile();
		m_assetLoader.RemoteConfig = new AssetBundleConfigFile();
		m_assetLoader.CachedConfig = new AssetBundleConfigFile();

		m_assetBundleConfigFileUtility.OnLoadComplete += LocalFileLoad;
		m_assetBundleConfigFileUtility.LoadLocalConfig();
	}

	private void LocalFileLoad(AssetBundleConfigFile a_assetBundleConfigFile)
	{
		// Each handler unsubscribes itself before subscribing the next, so each event reaches
		// exactly one stage of the chain.
		m_assetBundleConfigFileUtility.OnLoadComplete -= LocalFileLoad;
		m_assetLoader.LocalConfig = a_assetBundleConfigFile;
		m_assetBundleConfigFileUtility.OnLoadComplete += RemoteFileLoad;
		m_assetBundleConfigFileUtility.LoadRemoteConfig();
	}

	private void RemoteFileLoad(AssetBundleConfigFile a_assetBundleConfigFile)
	{
		m_assetBundleConfigFileUtility.OnLoadComplete -= RemoteFileLoad;
		m_assetLoader.RemoteConfig = a_assetBundleConfigFile;
		m_assetBundleConfigFileUtility.OnLoadComplete += CachedFileLoad;
		m_assetBundleConfigFileUtility.LoadCachedRemoteConfig();
	}

	private void CachedFileLoad(AssetBundleConfigFile a_assetBundleConfigFile)
	{
		m_assetBundleConfigFileUtility.OnLoadComplete -= CachedFileLoad;
		m_assetLoader.CachedConfig = a_assetBundleConfigFile;
		LoadGroups(AssetLoadType.REMOTE);
	}

	private void LoadGroups(AssetLoadType a_assetLoadType = AssetLoadType.REMOTE)
	{
		// Each pass starts from zero, so counts and failed names cover only the current pass.
		Reset();
		foreach (var assetBundleGroup in InitialGroupsToLoad)
		{
			var assetBundleDefinitions = m_assetBundleGroupConfig.GetAssetBundleDefinitions(assetBundleGroup.Name);
			PopulateProgress(assetBundleDefinitions);
			// The total is summed over all groups, and CheckComplete compares it with the success
			// and fail counts.
			m_numOfBundles += assetBundleDefinitions.Count;

			m_assetLoader.LoadGroup(assetBundleGroup.Name, DownloadComplete, DownloadError, DownloadProgress, a_assetLoadType);
		}
	}

	public float GetProgress()
	{
		float progress = 0;
		foreach (var item in m_totalProgress)
		{
			progress += item.Value;
		}
		if (progress > 0)
		{
			// The result is the average over all bundles. For example, progresses of 1, 1, 0.5 and
			// 0 over 4 bundles give 2.5 / 4 = 0.625.
			return progress /m_numOfBundles;
		}
		else
		{
			return 0;
		}
	}

	private void Reset()
	{
		m_numOfBundles = 0;
		m_totalProgress = new Dictionary<string, float>();
		m_failedBundleNames = new List<string>();
		m_numSuccess = 0;
		m_numFail = 0;
	}

	private void DownloadComplete(bool a_success)
	{
		// a_success is not read, so every call counts as one success.
		m_numSuccess++;
		CheckComplete();
	}

	private void DownloadProgress (float a_progress, string a_bundleName)
	{
		m_totalProgress[a_bundleName] = a_progress;
	}

	private void DownloadError(string a_errorMessage, string a_bundleName)
	{
		Debug.LogError("AssetBundleServiceBootInstance - DownloadError - " + a_errorMessage);
		m_failedBundleNames.Add(a_bundleName);
		m_numFail++;
		CheckComplete();
	}

	private void CheckComplete()
	{
		// For example, with 3 bundles, 3 successes finish the boot, while 2 successes and 1
		// failure end the pass and start the next retry.
		if (m_numSuccess == m_numOfBundles)
		{
			IsBootFinished = true;
			m_assetVendor.ResolveLateBoundAtlases();
		}
		else if (m_numFail + m_numSuccess == m_numOfBundles)
		{
			// Each attempt counter starts at 1, so there are at most four passes: REMOTE, REMOTE
			// again, CACHED, then LOCAL.
			if (m_remoteRetryAttempts > 0)
			{
				m_remoteRetryAttempts--;
				Debug.Log("LoadGroups remoteRetryAttempt");
				LoadGroups(AssetLoadType.REMOTE);
			}
			else if (m_cachedAttempts > 0)
			{
				m_cachedAttempts--;
				Debug.Log("LoadGroups cachedAttempt");
				LoadGroups(AssetLoadType.CACHED);
			}
			else if (m_localAttempts > 0)
			{
				m_localAttempts--;
				Debug.Log("LoadGroups localAttempt");
				LoadGroups(AssetLoadType.LOCAL);
			}
			else
			{
				// Lists only the bundles that failed in the last pass, since Reset clears the
				// list.
				throw new AssetBundleLoadException(m_failedBundleNames);
			}
		}
	}

	private void PopulateProgress(List<AssetBundleDefinition> a_assetBundleDefinitions)
	{
		foreach (var bundleDef in a_assetBundleDefinitions)
		{
			// Dictionary.Add throws if the same bundle name appears twice within a pass.
			m_totalProgress.Add(bundleDef.BundleName, 0);
		}
	}
}
