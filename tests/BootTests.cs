/*
 * Boots scenes from TestScene and steps frames with ExampleScene.RunUntil until BootManager
 * reports the boot finished, reading the captured log to see which bundle sources were tried. With
 * no remote config, boot goes from the remote retry to the cache and then to the local bundles
 * under streamingAssetsPath. Other tests cover every source failing, atlas requests made before
 * boot, a remote load reused as a cache on the next launch, and remote config values gated by app
 * version.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AssetBundleManagement.Exceptions;
using Firebase.RemoteConfig;
using PriraRen.Skeleton.Analytics.Managers;
using UnityEngine;
using UnityEngine.U2D;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootFallsBackToLocalBundles()
	{
		Scene scene = TestScene.Launch();

		string log = TestScene.Output( () => Assert.True( ExampleScene.RunUntil( () => scene.BootManager.IsBootFinished ) ) );

		int remote = log.IndexOf( "LoadGroups remoteRetryAttempt" );
		int cached = log.IndexOf( "LoadGroups cachedAttempt" );
		int local = log.IndexOf( "LoadGroups localAttempt" );
		// IndexOf gives -1 for a missing line, so 0 < remote also checks that the remote attempt
		// was logged; the log is passed as the failure message.
		Assert.True( 0 < remote && remote < cached && cached < local, log );
		Assert.Equal( 1f, scene.AssetServiceBootInstance.GetProgress() );
		// Expects exactly the ui and sounds bundles, in that order.
		Assert.Equal( new[] { "ui", "sounds" }, scene.AssetService.GetAssetLoader().GetCurrentLoadedAssetBundles().Keys );
	}

	[Fact]
	public void BootNamesTheBundlesWhenEverySourceFails()
	{
		Scene scene = TestScene.Launch();
		// Points the local source at an empty temporary folder, so every source fails and the
		// exception must name both bundles.
		Application.streamingAssetsPath = Directory.CreateTempSubdirectory().FullName;

		AssetBundleLoadException exception = Assert.Throws< AssetBundleLoadException >( () => ExampleScene.RunUntil( () => scene.BootManager.IsBootFinished ) );

		Assert.Contains( "'ui, sounds'", exception.Message );
		Assert.False( scene.BootManager.IsBootFinished );
	}

	[Fact]
	public void VendorGivesBundledAssetsAndLateBoundAtlases()
	{
		Scene scene = TestScene.Launch();
		SpriteAtlas atlas = null;
		// Asked before boot; the test expects the callback to have received the atlas once boot
		// finishes.
		SpriteAtlasManager.RequestAtlas( "ui_atlas", a_atlas => atlas = a_atlas );

		Assert.True( ExampleScene.RunUntil( () => scene.BootManager.IsBootFinished ) );

		Assert.Equal( "ui_atlas", atlas.name );
		Assert.Equal( "play_button", scene.AssetService.GetAssetVendor().Get< Sprite >( "play_button" ).name );
		// A name that no loaded bundle lists is expected to throw AssetNotFoundException.
		Assert.Throws< AssetNotFoundException >( () => scene.AssetService.GetAssetVendor().Get< Sprite >( "shop_banner" ) );
	}

	[Fact]
	public void RemoteLoadIsCachedForALaterCachedLoad()
	{
		string remoteFolder = Directory.CreateTempSubdirectory().FullName;
		// Written in the stub's bundle format, one asset name per line; remote_badge marks the
		// remote copy of ui.
		File.WriteAllText( Path.Combine( remoteFolder, "ui" ), "ui_atlas\nremote_badge\n" );
		File.WriteAllText( Path.Combine( remoteFolder, "sounds" ), "button_click\n" );
		Scene scene = TestScene.Launch();
		string persistentDataPath = Application.persistentDataPath;
		FirebaseRemoteConfig.ServerValues = new Dictionary< string, string >
		{
			{ "asset_bundle_config", File.ReadAllText( Path.Combine( Application.streamingAssetsPath, "AssetBundles", "firebaseJson.txt" ) ) },
			{ "asset_bundle_url", "file://" + remoteFolder }
		};
		string firstBoot = TestScene.Output( () => Assert.True( ExampleScene.RunUntil( () => scene.BootManager.IsBootFinished ) ) );
		Assert.DoesNotContain( "remoteRetryAttempt", firstBoot );

		// Relaunches with the same persistent data path, so the second boot sees the cache and
		// PlayerPrefs left by the first.
		scene = TestScene.Launch( persistentDataPath );
		string secondBoot = TestScene.Output( () => Assert.True( ExampleScene.RunUntil( () => scene.BootManager.IsBootFinished ) ) );

		Assert.Contains( "assetLoadType : CACHED", secondBoot );
		Assert.DoesNotContain( "localAttempt", secondBoot );
		Assert.NotNull( scene.AssetService.GetAssetVendor().Get< Sprite >( "remote_badge" ) );
	}

	[Fact]
	public void RemoteConfigIsGatedByAppVersion()
	{
		RemoteConfigValueManager.RemoteConfigValue value = new RemoteConfigValueManager.RemoteConfigValue( "greeting", "default" );
		string result = null;
		Scene scene = TestScene.Launch();
		string persistentDataPath = Application.persistentDataPath;
		Application.internetReachability = NetworkReachability.NotReachable;
		Engine.RunFrame();
		// Offline with nothing fetched yet, the lookup fails and result is set to the default.
		Assert.False( scene.RemoteConfigManager.TryGetConfigValue( value, ref result ) );
		Assert.Equal( "default", result );

		scene = TestScene.Launch( persistentDataPath );
		FirebaseRemoteConfig.ServerValues = new Dictionary< string, string > { { "greeting", "hello" } };
		Engine.RunFrame();
		Assert.True( scene.RemoteConfigManager.TryGetConfigValue( value, ref result ) );
		Assert.Equal( "hello", result );

		scene = TestScene.Launch( persistentDataPath );
		Application.internetReachability = NetworkReachability.NotReachable;
		Engine.RunFrame();
		// Offline again, the value fetched on the previous launch is expected to still be served.
		Assert.True( scene.RemoteConfigManager.TryGetConfigValue( value, ref result ) );

		scene = TestScene.Launch( persistentDataPath );
		Application.version = "1.1.0";
		Application.internetReachability = NetworkReachability.NotReachable;
		// A fetch that the SDK kept from the earlier version, made after that version's baseline.
		PlayerPrefs.SetString( "AssetBundleVersioningHelper_AppLastUpdateDateTime", DateTime.UtcNow.AddDays( -2 ).ToString( CultureInfo.InvariantCulture ) );
		Engine.RunFrame();
		// Set by reflection after the frame, so the manager sees a successful fetch from a day
		// ago. After the version change, the test still expects the value to be refused and the
		// default given.
		typeof( ConfigInfo ).GetProperty( "LastFetchStatus" ).SetValue( FirebaseRemoteConfig.Info, LastFetchStatus.Success );
		typeof( ConfigInfo ).GetProperty( "FetchTime" ).SetValue( FirebaseRemoteConfig.Info, DateTime.UtcNow.AddDays( -1 ) );
		Assert.False( scene.RemoteConfigManager.TryGetConfigValue( value, ref result ) );
		Assert.Equal( "default", result );
	}
}
