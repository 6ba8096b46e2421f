using UnityEngine;

/// <summary>
/// The game's entry point to its managers.
/// </summary>
public class GameManager : MonoBehaviour
{
	[SerializeField]
	private UIManager m_uiManager;

	public static GameManager Instance { get; private set; }

	public UIManager UIManager
	{
		get { return m_uiManager; }
	}

	public GameItemsConfig GameItemConfig
	{
		get { return GCGameConfigManagerBase.Instance.GameItemConfig; }
	}

	private void Awake()
	{
		Instance = this;
	}
}
