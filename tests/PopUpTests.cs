/*
 * Checks the popup manager's queue, its closing rules and the privacy-consent flow, all through
 * the dressing objects that render popups. Only one popup shows per dressing at a time. Popups
 * opened while another is visible wait their turn, and each carries an optional close callback.
 * The consent test withdraws consent, then relaunches the scene on the same persistent data path
 * to show that the choice outlives the session.
 */
using GDPR_Manager;
using IxvoVia.PopupManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PopUpTests
{
	/// <summary>
	/// Every popup made here uses the small generic dressing and a green "OK" first button that
	/// runs a_firstAction, which may be null.
	/// </summary>
	private static PopUpConfig Config( string a_title, PopUpPriority a_priority, PopUpClosingOption a_closingOptions, System.Action a_firstAction = null )
	{
		PopUpConfig config = new PopUpConfig();
		config.SetTitleText( a_title );
		config.m_priority = a_priority;
		config.m_closingOptions = a_closingOptions;
		config.m_dressingType = PopupDressingType.GENERIC_SMALL_POPUP;
		config.m_firstButton = new PopUpButtonConfig( "OK", a_firstAction, PopUpButtonColor.GREEN );
		return config;
	}

	[Fact]
	public void OnePopUpIsShownAndTheRestWaitByPriority()
	{
		Scene scene = TestScene.Launch();
		PopUpDressing dressing = scene.Dressings[ PopupDressingType.GENERIC_SMALL_POPUP ];
		string closed = "";
		foreach( var popUp in new[] { ( "A", PopUpPriority.LOW ), ( "B", PopUpPriority.LOW ), ( "C", PopUpPriority.HIGH ), ( "D", PopUpPriority.MEDIUM ) } )
		{
			// Copying the title into a local lets each close callback append its own popup's
			// letter.
			string title = popUp.Item1;
			scene.PopUpManager.OpenPopUp( Config( title, popUp.Item2, PopUpClosingOption.TAP_CLOSE_BUTTON ), () => closed += title );
		}

		string shown = "";
		// Pressing close shows the next waiting popup on the same dressing, so the loop ends only
		// when the queue is empty.
		while( dressing.gameObject.activeSelf )
		{
			shown += SceneParts.Text( dressing, "m_titleText" );
			SceneParts.Press( dressing, "m_closeButton" );
		}

		// A opens at once because nothing is showing. Once it closes, the waiting popups follow by
		// priority: C (HIGH), then D (MEDIUM), then B (LOW). Close callbacks fire in the same
		// order.
		Assert.Equal( "ACDB", shown );
		Assert.Equal( "ACDB", closed );
	}

	[Fact]
	public void EachWayOfClosingNeedsItsOption()
	{
		Scene scene = TestScene.Launch();
		PopUpDressing dressing = scene.Dressings[ PopupDressingType.GENERIC_SMALL_POPUP ];
		int actions = 0;

		scene.PopUpManager.OpenPopUp( Config( "close only", PopUpPriority.LOW, PopUpClosingOption.TAP_CLOSE_BUTTON, () => actions++ ), null );
		// With TAP_CLOSE_BUTTON the first button still runs its action, but neither it nor the
		// outside area closes the popup.
		SceneParts.Press( dressing, "m_firstButton" );
		SceneParts.Press( dressing, "m_outsideButton" );
		Assert.True( dressing.gameObject.activeSelf );
		Assert.Equal( 1, actions );
		SceneParts.Press( dressing, "m_closeButton" );
		Assert.False( dressing.gameObject.activeSelf );

		scene.PopUpManager.OpenPopUp( Config( "outside", PopUpPriority.LOW, PopUpClosingOption.TAP_OUTSIDE_POPUP ), null );
		// With only TAP_OUTSIDE_POPUP the close button is hidden.
		Assert.False( SceneParts.Get< Component >( dressing, "m_closeButton" ).gameObject.activeSelf );
		SceneParts.Press( dressing, "m_outsideButton" );
		Assert.False( dressing.gameObject.activeSelf );

		scene.PopUpManager.OpenPopUp( Config( "decision", PopUpPriority.LOW, PopUpClosingOption.TAP_DECISION_BUTTONS, () => actions++ ), null );
		// With TAP_DECISION_BUTTONS the first button runs its action and also closes the popup, so
		// the count goes from 1 to 2.
		SceneParts.Press( dressing, "m_firstButton" );
		Assert.False( dressing.gameObject.activeSelf );
		Assert.Equal( 2, actions );
	}

	[Fact]
	public void PrivacyPolicyAndConsentWithdrawal()
	{
		Scene scene = TestScene.Launch();
		// Saved so the relaunch at the end reads the same stored data.
		string persistentDataPath = Application.persistentDataPath;
		Engine.RunFrame();
		PopUpDressing confirmation = scene.Dressings[ PopupDressingType.GENERIC_LARGE_POPUP ];
		bool optedOut = false;
		GDPRStateManager.AddOptOutAction( () => optedOut = true );

		scene.PrivacyPolicyButton.onClick.Invoke();
		Assert.Equal( "https://www.studio.example/privacy-policy/", Application.LastOpenedURL );

		scene.GenericPopUpHandler.TriggerGenericOfflinePopUp();
		scene.WithdrawConsentButton.onClick.Invoke();
		// Asking to withdraw replaces the pending offline error with the large confirmation popup.
		Assert.False( scene.Dressings[ PopupDressingType.ERROR ].gameObject.activeSelf );
		Assert.Equal( "Withdraw consent?", SceneParts.Text( confirmation, "m_titleText" ) );
		Assert.Equal( "Withdraw", SceneParts.Text( confirmation, "m_firstButtonText" ) );
		Assert.Equal( "Cancel", SceneParts.Text( confirmation, "m_secondButtonText" ) );

		// The second button cancels: the popup closes and no opt-out action runs.
		SceneParts.Press( confirmation, "m_secondButton" );
		Assert.False( confirmation.gameObject.activeSelf );
		Assert.False( optedOut );

		scene.WithdrawConsentButton.onClick.Invoke();
		SceneParts.Press( confirmation, "m_firstButton" );
		Assert.True( optedOut );
		Assert.Equal( "GDPR Consent Withdrawn", SceneManager.LoadedSceneName );
		OSNotification notification = new OSNotification();
		notification.payload.additionalData[ "rdir" ] = "LEADERBOARD";
		OneSignal.DeliverNotification( notification, true );
		// Once consent is withdrawn, an opened notification no longer redirects.
		Assert.NotEqual( UIPanelNames.LEADERBOARD, scene.UIManager.PanelsManager.CurrentPanelID );

		TestScene.Launch( persistentDataPath );
		Engine.RunFrame();
		// After relaunch both third-party consent flags are still off.
		Assert.False( FyberPlugin.User.GdprConsent );
		Assert.False( OneSignal.UserConsent );
	}
}
