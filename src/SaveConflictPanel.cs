/*
 * Panel that lets the player choose between a local and a cloud save. It subscribes to
 * LOAD_CONFLICT_DATA in Init. When that message arrives, it fills two containers, local and cloud,
 * and gives each its own resolve callback. The chosen callback then asks ArgoManager to keep that
 * side.
 */
using PriraRen.Skeleton.Argo;
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SaveConflictPanel : PanelBase
{
#pragma warning disable 0649
	[SerializeField] private SaveConflictDataContainer m_localSave;
	[SerializeField] private SaveConflictDataContainer m_cloudSave;
	[SerializeField] private List<LocalizedTermSaveType> m_localisationLookUp = new List<LocalizedTermSaveType>();
#pragma warning restore 0649
	/// <summary>
	/// Panel ID for this panel
	/// </summary>
	public override string PanelID
	{
		get
		{
			return UIPanelNames.SAVE_CONFLICT;
		}
	}

	public override void Init( UIManager a_uiManager )
	{
		base.Init( a_uiManager );

		// Until Init runs, conflict data messages are not received.
		m_messageManager.Subscribe( UIMessages.LOAD_CONFLICT_DATA, OnLoadConflictData );
	}

	#region private

	private void OnLoadConflictData( params object[] a_data )
	{
		// The sender must pass the local save first and the cloud save second. A null entry is
		// allowed, because the container substitutes blank data.
		GameData localData = ( GameData )a_data[0];
		GameData cloudData = ( GameData )a_data[1];

		// The local side is stamped with the current clock time, not with a stored save time.
		m_localSave.Init( localData, System.DateTime.Now.ToString(), OnResolveToLocalDataSelected, m_localisationLookUp );
		m_cloudSave.Init( cloudData, ArgoManager.Instance.LastCloudDataSaveTime.ToString(), OnResolveToCloudDataSelected, m_localisationLookUp );
	}

	private void OnResolveToLocalDataSelected()
	{
		Debug.LogWarning( "OnResolveToLocalDataSelected" );

		if( ArgoManager.Instance != null )
		{
			ArgoManager.Instance.ResolveConflictToLocal();
		}

		// Only the local choice opens the main menu here.
		m_uiManager.UIMessageManager.Send( UIMessages.UI_OPEN_PANEL, UIPanelNames.MAIN_MENU );
	}

	private void OnResolveToCloudDataSelected()
	{
		Debug.LogWarning( "OnResolveToCloudDataSelected" );

		if( ArgoManager.Instance != null )
		{
			ArgoManager.Instance.ResolveConflictToCloud();
		}
	}

	#endregion private
}
