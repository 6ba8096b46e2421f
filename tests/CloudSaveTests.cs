/*
 * Checks the Argo-backed features. The version check picks the update popups, ArgoDataHelper
 * copies local data into a cloud user object and applies cloud data back, and the save conflict
 * panel shows both saves and applies the player's choice. ArgoService static fields set before the
 * first frame stand in for server answers, and relaunching with the same persistent data path
 * shows what was saved. SceneParts reads labels and presses buttons on the scene's popups and
 * panels.
 */
using System.Collections.Generic;
using Endemol.SDK.Argo;
using Endemol.SDK.Argo.Models;
using IxvoVia.PopupManager;
using UnityEngine;
using Xunit;

public class CloudSaveTests
{
	[Fact]
	public void UpdatePromptsFollowTheVersionCheck()
	{
		Scene scene = TestScene.Launch();
		// A minimum version above the app's 1.0.0 is expected to bring up the forced update popup.
		// The outside and close buttons must not dismiss it, and the first button opens the store
		// page but leaves it up.
		ArgoService.MinimumVersion = "2.0";
		Engine.RunFrame();
		PopUpDressing force = scene.Dressings[ PopupDressingType.APP_UPDATE_POPUP ];
		Assert.Equal( "Update required", SceneParts.Text( force, "m_titleText" ) );
		SceneParts.Press( force, "m_outsideButton" );
		SceneParts.Press( force, "m_closeButton" );
		Assert.True( force.gameObject.activeSelf );
		SceneParts.Press( force, "m_firstButton" );
		// The store address is built from Application.identifier.
		Assert.Equal( "market://details?id=com.studio.game", Application.LastOpenedURL );
		Assert.True( force.gameObject.activeSelf );

		scene = TestScene.Launch();
		// A newer version with no minimum above the app's gives the optional popup and keeps the
		// forced one hidden.
		ArgoService.LatestVersion = "1.5";
		Engine.RunFrame();
		Assert.Equal( "Update available", SceneParts.Text( scene.Dressings[ PopupDressingType.GENERIC_SMALL_POPUP ], "m_titleText" ) );
		SceneParts.Press( scene.Dressings[ PopupDressingType.GENERIC_SMALL_POPUP ], "m_firstButton" );
		Assert.Equal( "market://details?id=com.studio.game", Application.LastOpenedURL );
		Assert.False( scene.Dressings[ PopupDressingType.APP_UPDATE_POPUP ].gameObject.activeSelf );

		scene = TestScene.Launch();
		// A version that cannot be read as a number is expected to bring up the forced popup.
		Application.version = "one";
		Engine.RunFrame();
		Assert.True( scene.Dressings[ PopupDressingType.APP_UPDATE_POPUP ].gameObject.activeSelf );
	}

	[Fact]
	public void DataHelperCopiesLocalDataAndAppliesCloudData()
	{
		Scene scene = TestScene.Launch();
		string persistentDataPath = Application.persistentDataPath;
		scene.GameConfigManager.UserDataManager.UserData.m_highScore = 10;
		scene.GameConfigManager.GameItemConfig.GiveItem( "butterfly", 3, null );
		UserV3 user = new UserV3();

		scene.ArgoDataHelper.LoadLocalDataIntoUserObject( user );
		Assert.Equal( 10, user.gameData.m_userProfileData.m_highScore );
		// The copied profile must be a separate object, so later edits to the cloud user do not
		// touch local data.
		Assert.NotSame( scene.GameConfigManager.UserDataManager.UserData, user.gameData.m_userProfileData );
		Assert.Equal( 3, user.gameData.m_itemsData.GetQuantity( "butterfly" ) );

		user.gameData.m_userProfileData.m_highScore = 99;
		user.gameData.m_itemsData.SetQuantity( "lives", 5 );
		user.gameData.m_missionsData.m_completedMissionIDs.Add( "first_run" );
		user.gameData.m_analyticsHelperData.m_sessionCount = 7;
		scene.ArgoDataHelper.SetDataFromCloud( user );

		// The relaunch shows that SetDataFromCloud saved each part: profile, items, missions and
		// analytics data.
		scene = TestScene.Launch( persistentDataPath );
		Assert.Equal( 99, scene.GameConfigManager.UserDataManager.UserData.m_highScore );
		Assert.Equal( 5, scene.GameConfigManager.GameItemConfig.GetData().GetQuantity( "lives" ) );
		Assert.Equal( "first_run", scene.GameConfigManager.MissionsConfig.GetData().m_completedMissionIDs[ 0 ] );
		Assert.Equal( 7, SceneParts.Get< AnalyticsHelper >( scene.ArgoDataHelper, "m_analyticsHelper" ).GetData().m_sessionCount );
	}

	/// <summary>
	/// Stores a cloud save under this device's identifier (the machine name in the stub). It has a
	/// high score of 500 plus one skin and one trail. The local score is set to 10, and one frame
	/// is run so the launch finds the two saves in conflict.
	/// </summary>
	private static Scene LaunchWithConflict()
	{
		Scene scene = TestScene.Launch();
		GameData cloud = new GameData { m_userProfileData = new UserProfileData { m_highScore = 500 }, m_itemsData = new UserItemsData(), m_missionsData = new UserMissionsData(), m_analyticsHelperData = new AnalyticsHelperData() };
		cloud.m_itemsData.SetQuantity( "skin_ginger", 1 );
		cloud.m_itemsData.SetQuantity( "trail_stars", 1 );
		ArgoService.SaveUser( SystemInfo.deviceUniqueIdentifier, new UserV3 { gameData = cloud } );
		scene.GameConfigManager.UserDataManager.UserData.m_highScore = 10;
		Engine.RunFrame();
		return scene;
	}

	/// <summary>
	/// a_side is the container field, "m_localSave" or "m_cloudSave"; gives the row for one data
	/// type, or null if there is none.
	/// </summary>
	private static SaveConflictDetailItem Row( Scene a_scene, string a_side, SaveDataType a_saveDataType )
	{
		SaveConflictDataContainer container = SceneParts.Get< SaveConflictDataContainer >( a_scene.SaveConflictPanel, a_side );
		return SceneParts.Get< List< SaveConflictDetailItem > >( container, "m_saveDetailItems" ).Find( row => row.SaveDataType == a_saveDataType );
	}

	[Fact]
	public void ConflictScreenShowsBothSavesAndAppliesTheChoice()
	{
		Scene scene = LaunchWithConflict();
		Assert.Equal( UIPanelNames.SAVE_CONFLICT, scene.UIManager.PanelsManager.CurrentPanelID );
		Assert.Equal( "High score", SceneParts.Text( Row( scene, "m_localSave", SaveDataType.HIGHSCORE ), "m_name" ) );
		Assert.Equal( "10", SceneParts.Text( Row( scene, "m_localSave", SaveDataType.HIGHSCORE ), "m_quantity" ) );
		Assert.Equal( "500", SceneParts.Text( Row( scene, "m_cloudSave", SaveDataType.HIGHSCORE ), "m_quantity" ) );
		Assert.Equal( "1", SceneParts.Text( Row( scene, "m_cloudSave", SaveDataType.SKINS ), "m_quantity" ) );
		// The TRAILS row on the cloud side is expected to show "..." as its name.
		Assert.Equal( "...", SceneParts.Text( Row( scene, "m_cloudSave", SaveDataType.TRAILS ), "m_name" ) );

		SaveConflictDataContainer cloudSave = SceneParts.Get< SaveConflictDataContainer >( scene.SaveConflictPanel, "m_cloudSave" );
		SceneParts.Press( cloudSave, "m_confirmButton" );
		Assert.Equal( 500, scene.GameConfigManager.UserDataManager.UserData.m_highScore );
		Assert.Equal( UIPanelNames.MAIN_MENU, scene.UIManager.PanelsManager.CurrentPanelID );
		scene.GameConfigManager.UserDataManager.UserData.m_highScore = 1;
		SceneParts.Press( cloudSave, "m_confirmButton" );
		// A second press after the score is changed must change nothing, so a choice is applied
		// only once.
		Assert.Equal( 1, scene.GameConfigManager.UserDataManager.UserData.m_highScore );

		scene = LaunchWithConflict();
		SceneParts.Press( SceneParts.Get< SaveConflictDataContainer >( scene.SaveConflictPanel, "m_localSave" ), "m_confirmButton" );
		System.DateTime saveTime;
		// Keeping the local save is expected to write its score of 10 back to Argo under the
		// device identifier.
		Assert.Equal( 10, ArgoService.LoadUser( SystemInfo.deviceUniqueIdentifier, out saveTime ).gameData.m_userProfileData.m_highScore );
		Assert.Equal( UIPanelNames.MAIN_MENU, scene.UIManager.PanelsManager.CurrentPanelID );
	}
}
