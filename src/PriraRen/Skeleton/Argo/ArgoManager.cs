/*
 * Runs the app's cloud steps once on Start. It checks the app version with ArgoService, then loads
 * the cloud user saved under this device's identifier and compares its game data with the local
 * save that the data helper supplies. A missing or equal cloud save is overwritten by the local
 * one. A differing save opens the save conflict panel with both sets of data, and the player's
 * choice ends in ResolveConflictToLocal or ResolveConflictToCloud.
 */
using System;
using Endemol.SDK.Argo;
using Endemol.SDK.Argo.Models;
using PriraRen.ArgoConfig;
using UnityEngine;

namespace PriraRen.Skeleton.Argo
{
	/// <summary>
	/// Checks the app version with the cloud service, then loads this device's cloud save: one that
	/// differs from the local save opens the conflict screen, else the local save is uploaded.
	/// </summary>
	public class ArgoManager : MonoBehaviour
	{
		[SerializeField]
		private AbstractArgoDataHelper m_argoDataHelper;

		/// <summary>
		/// Raised only from Start, so handlers must subscribe before this component's Start runs.
		/// </summary>
		public event Action m_onUpdateAvailable;
		public event Action m_onForceUpdate;
		public event Action m_onInvalidVersion;

		private UserV3 m_cloudUser;

		public static ArgoManager Instance { get; private set; }

		public DateTime LastCloudDataSaveTime { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			// Any other status raises no event, and none of these stops the save steps that
			// follow.
			switch( ArgoService.CheckVersion( Application.version ) )
			{
				case ArgoVersionStatus.UPDATE_AVAILABLE:
					m_onUpdateAvailable?.Invoke();
					break;
				case ArgoVersionStatus.FORCE_UPDATE:
					m_onForceUpdate?.Invoke();
					break;
				case ArgoVersionStatus.INVALID:
					m_onInvalidVersion?.Invoke();
					break;
			}

			DateTime saveTime;
			m_cloudUser = ArgoService.LoadUser( SystemInfo.deviceUniqueIdentifier, out saveTime );
			UserV3 localUser = new UserV3();
			m_argoDataHelper.LoadLocalDataIntoUserObject( localUser );
			// The two saves are compared as JSON text, so equal values give equal text; a null
			// cloud user counts as no conflict.
			if( m_cloudUser == null || JsonUtility.ToJson( m_cloudUser.gameData ) == JsonUtility.ToJson( localUser.gameData ) )
			{
				UploadLocalData();
				return;
			}
			// Holds the cloud save time only while a conflict is open; UploadLocalData replaces it
			// with the time SaveUser returns.
			LastCloudDataSaveTime = saveTime;
			UIMessageManager messageManager = GameManager.Instance.UIManager.UIMessageManager;
			messageManager.Send( UIMessages.UI_OPEN_PANEL, UIPanelNames.SAVE_CONFLICT );
			messageManager.Send( UIMessages.LOAD_CONFLICT_DATA, localUser.gameData, m_cloudUser.gameData );
		}

		public void UploadLocalData()
		{
			UserV3 user = new UserV3();
			m_argoDataHelper.LoadLocalDataIntoUserObject( user );
			LastCloudDataSaveTime = ArgoService.SaveUser( SystemInfo.deviceUniqueIdentifier, user );
		}

		public void ResolveConflictToLocal()
		{
			UploadLocalData();
		}

		/// <summary>
		/// Uses the cloud user loaded in Start, so it only has data after a conflict was found. It
		/// neither uploads nor updates LastCloudDataSaveTime.
		/// </summary>
		public void ResolveConflictToCloud()
		{
			m_argoDataHelper.SetDataFromCloud( m_cloudUser );
			GameManager.Instance.UIManager.UIMessageManager.Send( UIMessages.UI_OPEN_PANEL, UIPanelNames.MAIN_MENU );
		}
	}
}
