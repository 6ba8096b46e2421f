/*
 * Drives advert loading through AdvertManager on scenes from TestScene and records every callback
 * as a string in m_outcomes, so each test compares the exact order of events. A scene that has run
 * only one frame is expected to fail requests with REQUEST_FAILURE. LaunchPastStartUpDelay avoids
 * this by backdating the provider's init time. Fyber.NoFillPlacements gives no-fill failures for
 * chosen tags, and Application.internetReachability gives offline failures.
 */
using System;
using System.Collections.Generic;
using FyberPlugin;
using GDPR_Manager;
using IxvoVia.Adverts.AdvertRequests;
using PriraRen.Skeleton.Adverts.Data;
using PriraRen.Skeleton.Adverts.Provider;
using UnityEngine;
using Xunit;

public class AdvertTests
{
	/// <summary>
	/// Filled by both the request's event callback and Load's success and failure callbacks, so
	/// entries follow the order the callbacks fired.
	/// </summary>
	private readonly List< string > m_outcomes = new List< string >();

	private Scene LaunchPastStartUpDelay()
	{
		Scene scene = TestScene.Launch();
		Engine.RunFrame();
		// Moves the provider's init time 11 seconds back so requests get past the start-up wait
		// without real waiting; AdsLoadShowAndHide expects a load straight after launch to fail.
		ExampleScene.Set( scene.AdvertProvider, "m_pluginInitTime", DateTime.Now.AddSeconds( -11 ) );
		return scene;
	}

	private AdvertRequest Request( AdvertTypeEnum a_type, AdvertTagEnum a_tag )
	{
		// The event callback records the event's name, for example BANNER_SHOWN, AD_STARTED or
		// AD_FINISHED.
		return new AdvertRequest( new AdvertZoneConfig { m_advertType = a_type, m_advertTag = a_tag }, a_event => m_outcomes.Add( a_event.ToString() ) );
	}

	private void Load( AdvertManager a_manager, AdvertRequest a_request, bool a_force = false )
	{
		// Success adds "loaded" and failure adds "failed " plus the event, for example "failed
		// NOT_AVAILABLE".
		a_manager.LoadAd( a_request, a_force, null, () => m_outcomes.Add( "loaded" ), a_event => m_outcomes.Add( "failed " + a_event ) );
	}

	[Fact]
	public void AdsLoadShowAndHide()
	{
		Scene scene = TestScene.Launch();
		Engine.RunFrame();
		AdvertManager manager = scene.AdvertManager;
		AdvertRequest banner = Request( AdvertTypeEnum.BANNER, AdvertTagEnum.MAIN_MENU );
		Load( manager, banner );
		Assert.Equal( new[] { "failed REQUEST_FAILURE" }, m_outcomes );
		Assert.False( manager.AdHasBeenRequested( banner ) || manager.AdAvailable( banner ) );

		scene = LaunchPastStartUpDelay();
		manager = scene.AdvertManager;
		m_outcomes.Clear();
		Load( manager, banner );
		Assert.True( manager.AdAvailable( banner ) );
		manager.ShowAd( banner );
		BannerAd shownBanner = SceneParts.Get< BannerAd >( scene.AdvertProvider, "m_activeBanner" );
		Assert.True( shownBanner.IsShown && shownBanner.IsAtBottom );
		manager.HideAd( banner );
		Assert.False( shownBanner.IsShown );
		Load( manager, banner );
		// Loading the banner again is expected to destroy the banner already shown.
		Assert.True( shownBanner.IsDestroyed );

		AdvertRequest interstitial = Request( AdvertTypeEnum.INTERSTITIAL, AdvertTagEnum.LEVEL_COMPLETE );
		Load( manager, interstitial );
		Fyber.NoFillPlacements = new HashSet< string > { "LEVEL_COMPLETE" };
		Load( manager, interstitial );
		// After the no-fill placement is set, the second interstitial load still reports "loaded",
		// because one is already held. The test expects that interstitial to count as unavailable
		// when asked with a 31-minute span.
		Assert.False( manager.AdAvailable( interstitial, TimeSpan.FromMinutes( 31 ) ) );
		manager.ShowAd( interstitial );
		Assert.False( manager.AdAvailable( interstitial ) );
		Assert.Equal( new[] { "loaded", "BANNER_SHOWN", "loaded", "loaded", "loaded", "AD_STARTED", "AD_FINISHED" }, m_outcomes );
		Load( manager, interstitial, true );
		// A forced load with no fill is expected to fail with NOT_AVAILABLE.
		Assert.Equal( "failed NOT_AVAILABLE", m_outcomes[ m_outcomes.Count - 1 ] );
	}

	[Fact]
	public void FailedRequestsEndAndOptOutWithdrawsConsent()
	{
		Scene scene = LaunchPastStartUpDelay();
		AdvertRequest video = Request( AdvertTypeEnum.REWARDED_VIDEO, AdvertTagEnum.CONTINUE );
		Fyber.NoFillPlacements = new HashSet< string > { "CONTINUE" };
		Load( scene.AdvertManager, video );
		// A no-fill failure must not leave the request pending.
		Assert.False( scene.AdvertManager.AdHasBeenRequested( video ) );

		Application.internetReachability = NetworkReachability.NotReachable;
		Load( scene.AdvertManager, video );
		Assert.False( scene.AdvertManager.AdHasBeenRequested( video ) );
		Assert.Equal( new[] { "failed NOT_AVAILABLE", "failed REQUEST_FAILURE" }, m_outcomes );

		Assert.True( User.GdprConsent );
		// Consent starts granted, and opting out is expected to withdraw it.
		GDPRStateManager.SetOptOut();
		Assert.False( User.GdprConsent );
	}
}
