using System;
using UnityEngine;

/// <summary>
/// Gives the game its item and mission configs.
/// </summary>
public class GCGameConfigManagerBase : MonoBehaviour
{
	[SerializeField]
	private GameItemsConfig m_gameItemConfig;
	[SerializeField]
	private MissionsConfig m_missionsConfig;

	public static GCGameConfigManagerBase Instance { get; private set; }

	public GameItemsConfig GameItemConfig
	{
		get { return m_gameItemConfig; }
	}

	public MissionsConfig MissionsConfig
	{
		get { return m_missionsConfig; }
	}

	private void Awake()
	{
		Instance = this;
	}
}

[Serializable]
public class GameConfigData
{
	public GCNonConsumableGameItem m_fbLoginPromptTutorialItem;
}

/// <summary>
/// The game's config manager: adds the user profile and the game's settings.
/// </summary>
public class SimonsCatGameConfigManager : GCGameConfigManagerBase
{
	[SerializeField]
	private UserDataManager m_userDataManager;
	[SerializeField]
	private GameConfigData m_gameConfigData;

	public UserDataManager UserDataManager
	{
		get { return m_userDataManager; }
	}

	public GameConfigData GameConfigData
	{
		get { return m_gameConfigData; }
	}
}
