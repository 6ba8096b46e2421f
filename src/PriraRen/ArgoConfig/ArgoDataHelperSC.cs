using UnityEngine;
using PriraRen.ArgoConfig;
using Endemol.SDK.Argo.Models;

namespace PriraRen.ArgoConfig {
	/////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Game specific implementation of data helper functions for Argo cloud data saving.
    /// </summary>
    public class ArgoDataHelperSC : AbstractArgoDataHelper {

		/** Push additional data here for storing in the cloud */
		[SerializeField]
		private AnalyticsHelper m_analyticsHelper;

		/** Copy local data into the Argo user data structure for storing on the cloud */
		public override void LoadLocalDataIntoUserObject( UserV3 a_user )
		{
			Debug.Log( "LOAD LOCAL DATA INTO ARGO USER OBJECT" );

			// Create new UserData
			a_user.userData = new UserData();

			// The cast throws InvalidCastException if Instance is a different manager subclass; a
			// null Instance casts to null, which the checks below handle.
			SimonsCatGameConfigManager t_gameConfig = (SimonsCatGameConfigManager)GCGameConfigManagerBase.Instance;

			// Create new GameData
			a_user.gameData = new GameData();

			// User Profile Manager: Add all information in there
            if( t_gameConfig != null && t_gameConfig.UserDataManager != null )
			{
				// Each part is cloned so the cloud record does not share objects with live local
				// state; a missing source gets an empty default rather than null.
				a_user.gameData.m_userProfileData = t_gameConfig.UserDataManager.UserData.Clone< UserProfileData >();
			}
            else
            {
                a_user.gameData.m_userProfileData = new UserProfileData();
            }
				

			// Items Config: Add all information in there
            if( GCGameConfigManagerBase.Instance != null && GCGameConfigManagerBase.Instance.GameItemConfig != null && GCGameConfigManagerBase.Instance.GameItemConfig.GetData() != null )
			{
				a_user.gameData.m_itemsData = GCGameConfigManagerBase.Instance.GameItemConfig.GetData().Clone<UserItemsData>();
			}
            else
            {
                a_user.gameData.m_itemsData = new UserItemsData();
            }
				

			// Missions Config: Add all information in there
			if( GCGameConfigManagerBase.Instance != null && GCGameConfigManagerBase.Instance.MissionsConfig != null && GCGameConfigManagerBase.Instance.MissionsConfig.GetData() != null )
			{
				a_user.gameData.m_missionsData = GCGameConfigManagerBase.Instance.MissionsConfig.GetData().Clone<UserMissionsData>();
			}
            else
            {
                a_user.gameData.m_missionsData = new UserMissionsData();
            }
				
            // Analytics Helper: Add data
			if( m_analyticsHelper != null && m_analyticsHelper.GetData() != null )
			{
				a_user.gameData.m_analyticsHelperData = m_analyticsHelper.GetData().Clone<AnalyticsHelperData>();
			}
            else
            {
                a_user.gameData.m_analyticsHelperData = new AnalyticsHelperData();
            }

			// Logs the whole record as indented JSON through the error channel, so it shows even
			// in builds that filter ordinary logs.
			Debug.LogError ("LoadLocalDataIntoUserObject \n" + JsonUtility.ToJson (a_user, true));
		}

		/** Set local data with the Argo user data structure coming from the cloud */
		public override void SetDataFromCloud( UserV3 a_user )
		{
			// Parts are applied one by one in a fixed order: profile, items, missions, analytics.
			// A missing target only logs a warning, so earlier parts stay applied.
			Debug.Log( "SET LOCAL DATA FROM ARGO USER OBJECT" );

			// Cast to inherited class type for easier access
			SimonsCatGameConfigManager t_gameConfig = (SimonsCatGameConfigManager)GCGameConfigManagerBase.Instance;

			// User Profile Manager: Add all information in there
            if( t_gameConfig != null && t_gameConfig.UserDataManager != null )
			{
                // Assumes a_user.gameData and each part are non-null; the per-part Clone calls
                // below make the same assumption.
                t_gameConfig.UserDataManager.SetData( a_user.gameData.m_userProfileData.Clone<UserProfileData>() );
                // Save( false ) runs right after SetData so the restored part is written locally
                // before the next part is applied.
                t_gameConfig.UserDataManager.Save( false );
            }
            else
            {
                Debug.LogWarning( "SetDataFromCloud() UserDataManager is null!" );
            }
				

			// Items Config: Add all information in there
			if( GCGameConfigManagerBase.Instance != null && GCGameConfigManagerBase.Instance.GameItemConfig != null )
			{
				// Unlike the upload path, GetData() is not checked here, because this side
				// replaces local data instead of reading it.
				GCGameConfigManagerBase.Instance.GameItemConfig.SetData( a_user.gameData.m_itemsData.Clone<UserItemsData>() );
                GCGameConfigManagerBase.Instance.GameItemConfig.Save( false );
            }
            else
            {
                Debug.LogWarning("SetDataFromCloud() GCGameConfigManagerBase.Instance or GCGameConfigManagerBase.Instance.GameItemConfig is null!");
            }
				

			// Missions Config: Add all information in there
			if( GCGameConfigManagerBase.Instance != null && GCGameConfigManagerBase.Instance.MissionsConfig != null )
			{
				GCGameConfigManagerBase.Instance.MissionsConfig.SetData( a_user.gameData.m_missionsData.Clone<UserMissionsData>() );
                GCGameConfigManagerBase.Instance.MissionsConfig.Save( false );
            }
            else
            {
                Debug.LogWarning("SetDataFromCloud() GCGameConfigManagerBase.Instance or GCGameConfigManagerBase.Instance.MissionsConfig is null!");
            }
				
            // Analytics Helper: Add data 
			if( m_analyticsHelper != null )
			{
				// Analytics data is restored last and is skipped if no helper is assigned on this
				// component.
				m_analyticsHelper.SetData( a_user.gameData.m_analyticsHelperData.Clone<AnalyticsHelperData>() );
				m_analyticsHelper.Save( false );
			}
            else
            {
                Debug.LogWarning("SetDataFromCloud() m_analyticsHelper is null!");
            }
				
		}
    }
}
