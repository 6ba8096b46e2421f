/*
 * Builds in memory the scene a game session runs in, doing the work of the engine's scene loader.
 * Add puts each component on its own new inactive game object and fills its serialized fields by
 * name through Set. Later calls receive the components made earlier, so Build creates them in
 * dependency order. Only when every object exists and is wired does Build activate them all, and
 * then it hides the popup dressings again. A caller then drives the scene with RunUntil, which
 * runs frames until a condition holds or real time runs out. s_objects is the only state these
 * helpers share, and each Build replaces it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AssetBundleManagement;
using AssetBundleManagement.ConfigData;
using I2.Loc;
using IxvoVia.PopupManager;
using PriraRen.ArgoConfig;
using IxvoVia.Adverts.Provider;
using IxvoVia.DeepLinking;
using IxvoVia.PlayerRewards;
using PriraRen.Skeleton;
using PriraRen.Skeleton.Adverts.Provider;
using PriraRen.Skeleton.Argo;
using PriraRen.Skeleton.Argo.Service;
using PriraRen.Skeleton.Analytics.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects of the game's scene, as the engine's loader makes them.
/// </summary>
public class Scene
{
	public BootManager BootManager;
	public AssetServiceBootInstance AssetServiceBootInstance;
	public AssetService AssetService;
	public AssetBundleConfigFileUtility AssetBundleConfigFileUtility;
	public RemoteConfigManager RemoteConfigManager;
	public PopUpManager PopUpManager;
	/// <summary>
	/// Build fills this with one dressing per PopupDressingType value: the reward type maps to
	/// RewardDressing, and every other type maps to its own SCPopUpDressing.
	/// </summary>
	public Dictionary< PopupDressingType, PopUpDressing > Dressings = new Dictionary< PopupDressingType, PopUpDressing >();
	public GenericPopUpHandlerInstance GenericPopUpHandler;
	public UIManager UIManager;
	public GameManager GameManager;
	/// <summary>
	/// A second GENERIC_SMALL_POPUP dressing that is neither in Dressings nor given to
	/// PopUpManager, so Build leaves it active; the two privacy buttons call its methods directly.
	/// </summary>
	public SC_PrivacyWithdrawConsentDressing PrivacyDressing;
	public Button PrivacyPolicyButton;
	public Button WithdrawConsentButton;
	public SimonsCatGameConfigManager GameConfigManager;
	/// <summary>
	/// Keyed by item ID and written by Item, so a repeated ID would replace the earlier item here
	/// while both stay in the items config's StaticItemData.
	/// </summary>
	public Dictionary< string, GCGameItemBase > Items = new Dictionary< string, GCGameItemBase >();
	public ArgoManager ArgoManager;
	public ArgoDataHelperSC ArgoDataHelper;
	public SaveConflictPanel SaveConflictPanel;
	public FacebookManager FacebookManager;
	public GoogleLoginButton GoogleLoginButton;
	public AdvertManager AdvertManager;
	public FyberAdvertProvider AdvertProvider;
	public SCPlayerRewardPopupDressing RewardDressing;
}

/// <summary>
/// Does the engine's part: builds the scene, with the serialized fields and assets the game's
/// scene holds, and runs frames.
/// </summary>
public static class ExampleScene
{
	/// <summary>
	/// Every game object Add has made since the last Build, in creation order; Build activates
	/// exactly these, so objects from an earlier Build are not touched again.
	/// </summary>
	private static List< GameObject > s_objects;

	public static Scene Build()
	{
		Engine.Reset();
		s_objects = new List< GameObject >();
		Scene scene = new Scene();

		// The only asset bundle group, named initial, holding the bundles ui and sounds. Because
		// it is remote hosted, AssetLoader fetches it from the remote or cached address for REMOTE
		// and CACHED loads instead of the local bundle path.
		AssetBundleGroup initialGroup = ScriptableObject.CreateInstance< AssetBundleGroup >();
		initialGroup.Name = "initial";
		initialGroup.IsRemoteHosted = true;
		initialGroup.AssetBundleDefinitions = new List< AssetBundleDefinition >
		{
			new AssetBundleDefinition { BundleName = "ui" },
			new AssetBundleDefinition { BundleName = "sounds" }
		};
		AssetBundleGroupConfig groupConfig = ScriptableObject.CreateInstance< AssetBundleGroupConfig >();
		// Set reaches the field by name at any access level, the way the loader fills serialized
		// fields.
		Set( groupConfig, "AssetBundleGroups", new List< AssetBundleGroup > { initialGroup } );

		scene.RemoteConfigManager = Add< RemoteConfigManager >( "RemoteConfigManager" );
		scene.AssetBundleConfigFileUtility = Add< AssetBundleConfigFileUtility >( "AssetBundleConfigFileUtility" );
		// The service and its boot instance share one group config and one file utility object, so
		// both see the same groups and the same cached config.
		scene.AssetService = Add< AssetService >( "AssetService",
			"m_assetBundleGroupConfig", groupConfig,
			"m_assetBundleConfigFileUtility", scene.AssetBundleConfigFileUtility );
		// The boot instance is told to load only the initial group.
		scene.AssetServiceBootInstance = Add< AssetServiceBootInstance >( "AssetServiceBootInstance",
			"m_assetBundleGroupConfig", groupConfig,
			"m_assetBundleConfigFileUtility", scene.AssetBundleConfigFileUtility,
			"m_assetService", scene.AssetService,
			"InitialGroupsToLoad", new List< AssetBundleGroup > { initialGroup } );
		scene.UIManager = Add< UIManager >( "UIManager" );
		// ArgoManager later reaches UIManager through GameManager.Instance.UIManager, so this
		// reference is what carries its panel messages.
		scene.GameManager = Add< GameManager >( "GameManager", "m_uiManager", scene.UIManager );
		// The audio source sits on its own object, and the two clips are made with names only.
		Add< UIAudioManager >( "UIAudioManager",
			"m_audioSource", Add< AudioSource >( "UIAudioSource" ),
			"m_positiveButtonSound", new AudioClip { name = "positive_click" },
			"m_negativeButtonSound", new AudioClip { name = "negative_click" } );
		// Each cast turns a term key such as popups/failure_title into a LocalizedString; the keys
		// name localisation terms and are not display text.
		scene.GenericPopUpHandler = Add< GenericPopUpHandlerInstance >( "GenericPopUpHandler",
			"m_failureTitle", ( LocalizedString )"popups/failure_title",
			"m_failureText", ( LocalizedString )"popups/failure_text",
			"m_offlineTitle", ( LocalizedString )"popups/offline_title",
			"m_offlineText", ( LocalizedString )"popups/offline_text" );
		// Item registers each item both in this config's StaticItemData and in scene.Items; the
		// two skins share one class under distinct IDs.
		GameItemsConfig itemsConfig = ScriptableObject.CreateInstance< GameItemsConfig >();
		Item< ButterflyItem >( scene, itemsConfig, "butterfly" );
		Item< LegendaryCatTreatItem >( scene, itemsConfig, "legendary_treat" );
		Item< RareCatTreatItem >( scene, itemsConfig, "rare_treat" );
		Item< CommonCatTreatItem >( scene, itemsConfig, "common_treat" );
		Item< LivesItem >( scene, itemsConfig, "lives" );
		Item< CharacterSkinItem >( scene, itemsConfig, "skin_ginger" );
		Item< CharacterSkinItem >( scene, itemsConfig, "skin_tabby" );
		Item< CharacterTrailItem >( scene, itemsConfig, "trail_stars" );
		// Kept so that the game config data below can point at this exact item as its login prompt
		// tutorial item.
		GCNonConsumableGameItem tutorialItem = Item< GCNonConsumableGameItem >( scene, itemsConfig, "fb_login_prompt_tutorial" );
		// The missions config and the user data manager are fresh, empty instances.
		scene.GameConfigManager = Add< SimonsCatGameConfigManager >( "GameConfigManager",
			"m_gameItemConfig", itemsConfig,
			"m_missionsConfig", ScriptableObject.CreateInstance< MissionsConfig >(),
			"m_userDataManager", ScriptableObject.CreateInstance< UserDataManager >(),
			"m_gameConfigData", new GameConfigData { m_fbLoginPromptTutorialItem = tutorialItem } );
		// The data helper is made before ArgoManager, which holds it in a field and uses it to
		// read the local save when it starts.
		scene.ArgoDataHelper = Add< ArgoDataHelperSC >( "ArgoDataHelper", "m_analyticsHelper", ScriptableObject.CreateInstance< AnalyticsHelper >() );
		scene.ArgoManager = Add< ArgoManager >( "ArgoManager", "m_argoDataHelper", scene.ArgoDataHelper );
		ProjectConfig projectConfig = ScriptableObject.CreateInstance< ProjectConfig >();
		projectConfig.IOSAppID = "1234567890";
		// The handler is given the ArgoManager. Force update offers one button and soft update
		// offers two, and both use the store_button term.
		ArgoPopUpHandler argoPopUpHandler = Add< ArgoPopUpHandler >( "ArgoPopUpHandler",
			"m_projectConfig", projectConfig,
			"m_argoManager", scene.ArgoManager,
			"m_forceUpdateTitle", ( LocalizedString )"update/force_title",
			"m_forceUpdateText", ( LocalizedString )"update/force_text",
			"m_forceUpdateFirstButton", ( LocalizedString )"update/store_button",
			"m_softUpdateTitle", ( LocalizedString )"update/soft_title",
			"m_softUpdateText", ( LocalizedString )"update/soft_text",
			"m_softUpdateFirstButton", ( LocalizedString )"update/store_button",
			"m_softUpdateSecondButton", ( LocalizedString )"update/later_button" );
		scene.FacebookManager = Add< FacebookManager >( "FacebookManager" );
		// Reuses the game config manager and the generic popup handler made above, so those calls
		// must come first.
		FacebookPopUpHandlerInstance facebookPopUpHandler = Add< FacebookPopUpHandlerInstance >( "FacebookPopUpHandler",
			"m_facebookManager", scene.FacebookManager,
			"m_gameConfigManager", scene.GameConfigManager,
			"m_genericPopUpHandlerInstance", scene.GenericPopUpHandler,
			"m_loginTitle", ( LocalizedString )"fb/login_title",
			"m_loginText", ( LocalizedString )"fb/login_text",
			"m_logoutRequestTitle", ( LocalizedString )"fb/logout_request_title",
			"m_logoutRequestText", ( LocalizedString )"fb/logout_request_text",
			"m_logoutTitle", ( LocalizedString )"fb/logout_title",
			"m_logoutText", ( LocalizedString )"fb/logout_text",
			"m_firstLogoutButtonText", ( LocalizedString )"fb/logout_cancel",
			"m_secondLogoutButtonText", ( LocalizedString )"fb/logout_confirm",
			"m_loginPromptTitle", ( LocalizedString )"fb/prompt_title",
			"m_loginPromptText", ( LocalizedString )"fb/prompt_text" );
		Add< SocialManager >( "SocialManager" );
		// Set matches field names exactly, so spellings such as m_logoutPoupText and
		// m_offlinePoupText must stay as the component declares them, or Set throws
		// MissingFieldException.
		scene.GoogleLoginButton = Add< GoogleLoginButton >( "GoogleLoginButton",
			"m_ButtonText", Add< TextMeshProUGUI >( "GoogleLoginButtonText" ),
			"m_LoginTerm", ( LocalizedString )"signin/login",
			"m_LogoutTerm", ( LocalizedString )"signin/logout",
			"m_loginPopupTitle", ( LocalizedString )"signin/login_title",
			"m_loginPopupText", ( LocalizedString )"signin/login_text",
			"m_logoutPopupTitle", ( LocalizedString )"signin/logout_title",
			"m_logoutPoupText", ( LocalizedString )"signin/logout_text",
			"m_offlinePopupTitle", ( LocalizedString )"signin/offline_title",
			"m_offlinePoupText", ( LocalizedString )"signin/offline_text" );
		// One label term is made per save data type except TRAILS, formed as conflict/ plus the
		// lowercased enum name; TRAILS would have given conflict/trails. SaveContainer still makes
		// rows for every type, TRAILS included, so those rows have no label here.
		List< LocalizedTermSaveType > conflictLabels = new List< LocalizedTermSaveType >();
		foreach( SaveDataType saveDataType in Enum.GetValues( typeof( SaveDataType ) ) )
		{
			if( saveDataType != SaveDataType.TRAILS )
			{
				conflictLabels.Add( new LocalizedTermSaveType { m_localisedTerm = "conflict/" + saveDataType.ToString().ToLower(), m_saveDataType = saveDataType } );
			}
		}
		scene.SaveConflictPanel = Add< SaveConflictPanel >( "SaveConflictPanel",
			"m_localSave", SaveContainer( "LocalSave" ),
			"m_cloudSave", SaveContainer( "CloudSave" ),
			"m_localisationLookUp", conflictLabels );
		// The save conflict panel is the only panel UIManager is given.
		Set( scene.UIManager, "m_panels", new List< PanelBase > { scene.SaveConflictPanel } );

		foreach( PopupDressingType dressingType in Enum.GetValues( typeof( PopupDressingType ) ) )
		{
			// Assigning by key keeps exactly one dressing per type. PLAYER_REWARD_POPUP is skipped
			// here and filled with the reward dressing once its slots are set.
			if( dressingType != PopupDressingType.PLAYER_REWARD_POPUP )
			{
				scene.Dressings[ dressingType ] = Dressing< SCPopUpDressing >( dressingType );
			}
		}
		scene.RewardDressing = Dressing< SCPlayerRewardPopupDressing >( PopupDressingType.PLAYER_REWARD_POPUP );
		List< PlayerRewardUIItem > rewardSlots = new List< PlayerRewardUIItem >();
		// Three reward slots, each with its own name and quantity text, while each reward defined
		// below bundles two items.
		for( int i = 0; i < 3; i++ )
		{
			rewardSlots.Add( Add< SCPlayerRewardUIItem >( "RewardSlot" + i,
				"m_itemNameText", Add< TextMeshProUGUI >( "RewardSlotName" + i ),
				"m_quantityText", Add< TextMeshProUGUI >( "RewardSlotQuantity" + i ) ) );
		}
		Set( scene.RewardDressing, "m_rewardItems", rewardSlots );
		scene.Dressings[ PopupDressingType.PLAYER_REWARD_POPUP ] = scene.RewardDressing;
		// Each Reward lists pairs of item ID and quantity that name items registered above, so
		// daily_gift gives 5 butterfly and 1 lives.
		Add< PlayerRewardsManager >( "PlayerRewardsManager",
			"m_rewardTitle", ( LocalizedString )"reward/title",
			"m_rewardText", ( LocalizedString )"reward/text",
			"m_rewards", new List< PlayerReward >
			{
				Reward( "daily_gift", "butterfly", 5, "lives", 1 ),
				Reward( "welcome_pack", "skin_ginger", 1, "common_treat", 10 )
			} );
		Add< FirebaseDeepLinkingMediator >( "FirebaseDeepLinkingMediator" );
		Add< OneSignalMediator >( "OneSignalMediator", "m_appIdDev", "onesignal-dev-app", "m_appIdProd", "onesignal-app" );
		// The dressing list is a copy of Dressings.Values taken at this point, so PrivacyDressing,
		// made afterwards, is not in it.
		scene.PopUpManager = Add< PopUpManager >( "PopUpManager",
			"m_popUpHandlers", new List< AbstractPopUpHandlerInstance > { scene.GenericPopUpHandler, argoPopUpHandler, facebookPopUpHandler },
			"m_dressings", new List< PopUpDressing >( scene.Dressings.Values ) );
		scene.PrivacyDressing = Dressing< SC_PrivacyWithdrawConsentDressing >( PopupDressingType.GENERIC_SMALL_POPUP );
		scene.PrivacyPolicyButton = Add< Button >( "PrivacyPolicyButton" );
		// The listeners are added in code, so the buttons call the privacy dressing from the
		// moment they exist.
		scene.PrivacyPolicyButton.onClick.AddListener( scene.PrivacyDressing.PrivacyPolicy );
		scene.WithdrawConsentButton = Add< Button >( "WithdrawConsentButton" );
		scene.WithdrawConsentButton.onClick.AddListener( scene.PrivacyDressing.ConsentWithdrawalOpenConfirmationPopup );

		// The Android app ID and security token are written straight into the settings asset that
		// AppConfigManager is given.
		GlobalAppSettings appSettings = ScriptableObject.CreateInstance< GlobalAppSettings >();
		appSettings.fyber.m_androidFyberAppID = "112233";
		appSettings.fyber.m_androidFyberSecurityToken = "0f1e2d3c4b5a69788796a5b4c3d2e1f0";
		Add< AppConfigManager >( "AppConfigManager", "m_globalAppSettings", appSettings );
		scene.AdvertProvider = Add< FyberAdvertProvider >( "FyberAdvertProvider" );
		// AdvertManager starts this provider from its own Start and forwards every request to it;
		// the three flags are only exposed through its properties.
		scene.AdvertManager = Add< AdvertManager >( "AdvertManager",
			"m_advertProvider", scene.AdvertProvider,
			"m_isOfferWallAutoClosed", true,
			"m_isUserNotifiedOnVideoComplete", true,
			"m_isBannerPlacedAtBottom", true );

		// BootManager boots only the asset service boot instance.
		scene.BootManager = Add< BootManager >( "BootManager",
			"m_bootInstances", new List< AbstractBootInstance > { scene.AssetServiceBootInstance } );

		// Activating only now means no component wakes while another component's fields are still
		// unset.
		foreach( GameObject gameObject in s_objects )
		{
			gameObject.SetActive( true );
		}
		// Dressings are active once before being hidden, because PopUpDressing wires its buttons
		// in Awake, which Unity runs on first activation; hiding them afterwards keeps those
		// listeners. PrivacyDressing is not in Dressings and stays active.
		foreach( PopUpDressing dressing in scene.Dressings.Values )
		{
			dressing.gameObject.SetActive( false );
		}
		return scene;
	}

	/// <summary>
	/// Runs frames until the condition holds; false when it does not within the given seconds.
	/// </summary>
	public static bool RunUntil( Func< bool > a_condition, float a_seconds = 15f )
	{
		// Uses real time rather than game time, so the limit holds however fast frames run; with
		// the default of 15, the end is 15 seconds after the call.
		float end = Time.realtimeSinceStartup + a_seconds;
		// The condition is tested before each frame. A condition already true returns true without
		// running a frame, and one that turns true on the last frame before the limit still
		// counts.
		while( !a_condition() )
		{
			if( Time.realtimeSinceStartup > end )
			{
				return false;
			}
			Engine.RunFrame();
			// Sleeps one millisecond between frames, so real time advances even when frames cost
			// nothing.
			System.Threading.Thread.Sleep( 1 );
		}
		return true;
	}

	/// <summary>
	/// A component on a new inactive game object, its serialized fields set from name and value
	/// pairs; Build activates every object once the scene is whole.
	/// </summary>
	private static T Add< T >( string a_name, params object[] a_fields ) where T : Component
	{
		GameObject gameObject = new GameObject( a_name );
		// Deactivated before AddComponent so the component does not wake with its fields unset;
		// Build activates the object later.
		gameObject.SetActive( false );
		s_objects.Add( gameObject );
		T component = gameObject.AddComponent< T >();
		// a_fields is read as name and value pairs. An odd count throws IndexOutOfRangeException
		// at the last name, and a name that is not a string fails the cast.
		for( int i = 0; i < a_fields.Length; i += 2 )
		{
			Set( component, ( string )a_fields[ i ], a_fields[ i + 1 ] );
		}
		return component;
	}

	/// <summary>
	/// A dressing with its title, body, decision, close and outside-tap parts.
	/// </summary>
	private static T Dressing< T >( PopupDressingType a_dressingType ) where T : PopUpDressing
	{
		// The name joins the enum value and the class name, for example
		// PLAYER_REWARD_POPUP_SCPlayerRewardPopupDressing. Each part is a separate object named
		// from it with a suffix such as Title.
		string name = a_dressingType + "_" + typeof( T ).Name;
		return Add< T >( name,
			"m_dressingType", a_dressingType,
			"m_titleText", Add< TextMeshProUGUI >( name + "Title" ),
			"m_bodyText", Add< TextMeshProUGUI >( name + "Body" ),
			"m_firstButton", Add< Button >( name + "FirstButton" ),
			"m_firstButtonText", Add< TextMeshProUGUI >( name + "FirstButtonText" ),
			"m_secondButton", Add< Button >( name + "SecondButton" ),
			"m_secondButtonText", Add< TextMeshProUGUI >( name + "SecondButtonText" ),
			"m_closeButton", Add< Button >( name + "CloseButton" ),
			"m_outsideButton", Add< Button >( name + "OutsideButton" ) );
	}

	private static T Item< T >( Scene a_scene, GameItemsConfig a_itemsConfig, string a_itemID ) where T : GCGameItemBase, new()
	{
		T item = ScriptableObject.CreateInstance< T >();
		Set( item, "m_itemID", a_itemID );
		// The display name is a term built from the ID, so butterfly gets items/butterfly.
		Set( item, "m_name", ( LocalizedString )( "items/" + a_itemID ) );
		a_itemsConfig.StaticItemData.Add( item );
		a_scene.Items[ a_itemID ] = item;
		return item;
	}

	/// <summary>
	/// One side of the save conflict screen, with a row for each save data type.
	/// </summary>
	private static SaveConflictDataContainer SaveContainer( string a_name )
	{
		List< SaveConflictDetailItem > rows = new List< SaveConflictDetailItem >();
		foreach( SaveDataType saveDataType in Enum.GetValues( typeof( SaveDataType ) ) )
		{
			// Row names join the side and the type, such as LocalSaveTRAILS, so rows of the two
			// sides never share a name.
			string name = a_name + saveDataType;
			rows.Add( Add< SaveConflictDetailItem >( name,
				"m_name", Add< TextMeshProUGUI >( name + "Name" ),
				"m_quantity", Add< TextMeshProUGUI >( name + "Quantity" ),
				"m_saveDataType", saveDataType ) );
		}
		return Add< SaveConflictDataContainer >( a_name,
			"m_confirmButton", Add< Button >( a_name + "ConfirmButton" ),
			"m_timestamp", Add< TextMeshProUGUI >( a_name + "Timestamp" ),
			"m_saveDetailItems", rows );
	}

	private static PlayerReward Reward( string a_rewardID, params object[] a_items )
	{
		PlayerReward reward = new PlayerReward { m_rewardID = a_rewardID };
		// a_items alternates item ID and quantity. A quantity not boxed as int fails the unboxing
		// cast, and an odd count throws at the last ID.
		for( int i = 0; i < a_items.Length; i += 2 )
		{
			reward.m_items.Add( new GCGameItemBase.BundledItemData { ItemID = ( string )a_items[ i ], Quantity = ( int )a_items[ i + 1 ] } );
		}
		return reward;
	}

	/// <summary>
	/// Walks from the object's own type up through its base types, asking each level only for the
	/// fields it declares, so private fields of a base class are found too: for an SCPopUpDressing,
	/// m_firstButton is found on PopUpDressing. The most derived match wins, and no match throws
	/// MissingFieldException with the type name.
	/// </summary>
	public static void Set( object a_target, string a_field, object a_value )
	{
		for( Type type = a_target.GetType(); type != null; type = type.BaseType )
		{
			FieldInfo field = type.GetField( a_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			if( field != null )
			{
				field.SetValue( a_target, a_value );
				return;
			}
		}
		throw new MissingFieldException( a_target.GetType().Name, a_field );
	}
}
