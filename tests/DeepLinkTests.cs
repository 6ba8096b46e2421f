/*
 * Drives the game's deep-link handling through its three entry points and checks the result on the
 * panels, the item quantities and the reward popup. Firebase push messages, OneSignal
 * notifications and dynamic links are each delivered after a freshly launched scene has run one
 * frame. A redirect happens only when the message or notification was opened by the user. The last
 * test calls the query decoder directly, without a scene.
 */
using System;
using System.Collections.Generic;
using Firebase.DynamicLinks;
using Firebase.Messaging;
using IxvoVia.DeepLinking;
using UnityEngine;
using Xunit;

public class DeepLinkTests
{
	/// <summary>
	/// Builds a message from alternating key and value strings, so a_data needs an even length; an
	/// odd length throws IndexOutOfRangeException on a_data[i + 1].
	/// </summary>
	private static FirebaseMessage Push( bool a_opened, params string[] a_data )
	{
		FirebaseMessage message = new FirebaseMessage { NotificationOpened = a_opened };
		for( int i = 0; i < a_data.Length; i += 2 )
		{
			message.Data[ a_data[ i ] ] = a_data[ i + 1 ];
		}
		return message;
	}

	[Fact]
	public void PushMessagesAndNotificationsRedirect()
	{
		Scene scene = TestScene.Launch();
		Engine.RunFrame();
		PanelsManager panels = scene.UIManager.PanelsManager;
		GameItemsConfig items = scene.GameConfigManager.GameItemConfig;

		// Not opened by the user, so no panel opens.
		FirebaseMessaging.DeliverMessage( Push( false, "rdir", "STORE" ) );
		Assert.Null( panels.CurrentPanelID );

		FirebaseMessaging.DeliverMessage( Push( true, "rdir", "STORE", "rwrd", "daily_gift" ) );
		Assert.Equal( UIPanelNames.STORE, panels.CurrentPanelID );
		// Opening with "daily_gift" as the reward leaves the butterfly quantity at zero.
		Assert.Equal( 0, items.GetData().GetQuantity( "butterfly" ) );

		FirebaseMessage local = Push( true, "LOCAL_NOTIFICATION", "1", "id", "daily_gift", "rdir", "MISSIONS" );
		FirebaseMessaging.DeliverMessage( local );
		// Delivering a local notification strips its "LOCAL_NOTIFICATION" and "id" entries from
		// Data, leaving only "rdir".
		Assert.Equal( new[] { "rdir" }, local.Data.Keys );
		Assert.Equal( UIPanelNames.MISSIONS, panels.CurrentPanelID );

		OSNotification notification = new OSNotification();
		notification.payload.additionalData[ "rdir" ] = "LEADERBOARD";
		OneSignal.DeliverNotification( notification, false );
		// An unopened OneSignal notification leaves the Missions panel showing.
		Assert.Equal( UIPanelNames.MISSIONS, panels.CurrentPanelID );
		notification.payload.additionalData[ "campaign" ] = 7L;
		OneSignal.DeliverNotification( notification, true );
		Assert.Equal( UIPanelNames.LEADERBOARD, panels.CurrentPanelID );
		// With a null payload the delivery must not throw, and the last panel stays.
		notification.payload.additionalData = null;
		OneSignal.DeliverNotification( notification, true );
		Assert.Equal( UIPanelNames.LEADERBOARD, panels.CurrentPanelID );
	}

	[Fact]
	public void DynamicLinkRewardShowsItsItems()
	{
		Scene scene = TestScene.Launch();
		Engine.RunFrame();

		DynamicLinks.DeliverLink( new Uri( "https://game.example/open?rwrd=welcome_pack" ) );

		// "welcome_pack" grants ten common treats and unlocks the ginger skin.
		Assert.Equal( 10, scene.GameConfigManager.GameItemConfig.GetData().GetQuantity( "common_treat" ) );
		Assert.True( scene.Items[ "skin_ginger" ] is GCNonConsumableGameItem skin && skin.IsUnlocked() );
		Assert.Equal( "A gift for you!", SceneParts.Text( scene.RewardDressing, "m_titleText" ) );
		List< IxvoVia.PlayerRewards.PlayerRewardUIItem > slots = SceneParts.Get< List< IxvoVia.PlayerRewards.PlayerRewardUIItem > >( scene.RewardDressing, "m_rewardItems" );
		Assert.Equal( "Ginger skin", SceneParts.Text( slots[ 0 ], "m_itemNameText" ) );
		Assert.Equal( "x10", SceneParts.Text( slots[ 1 ], "m_quantityText" ) );
		Assert.Equal( "Common treat", SceneParts.Text( slots[ 1 ], "m_itemNameText" ) );
		// The pack has two items, so the third reward slot stays hidden.
		Assert.False( slots[ 2 ].gameObject.activeSelf );
	}

	[Fact]
	public void QueryParametersAreDecoded()
	{
		Dictionary< string, string > query = FirebaseDeepLinkingMediator.DecodeQueryParameters( new Uri( "https://game.example/open?a=b=c&x=1&x=2&flag" ) );

		// Each pair is split only at its first '=', so "a=b=c" keeps "b=c" as the value.
		Assert.Equal( "b=c", query[ "a" ] );
		// Repeated keys are joined with commas, in query order.
		Assert.Equal( "1,2", query[ "x" ] );
		Assert.Equal( "", query[ "flag" ] );
		// A URI with no query yields an empty dictionary rather than null.
		Assert.Empty( FirebaseDeepLinkingMediator.DecodeQueryParameters( new Uri( "https://game.example/open" ) ) );
	}
}
