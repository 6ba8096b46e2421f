/*
 * Exercises the sign-in features: Facebook login and logout, the login prompt after a purchase,
 * and the game-service button. Results are read from the titles shown in each popup dressing.
 * Time-based behaviour is checked with ExampleScene.RunUntil. Judging by the assertions, it
 * returns whether the condition became true within the given seconds. Relaunching with a saved
 * persistent data path checks what carries over between sessions.
 */
using Facebook.Unity;
using IxvoVia.PopupManager;
using PriraRen.Skeleton;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SignInTests
{
	/// <summary>
	/// Returns null when the dressing is hidden, so callers can tell no popup from any title.
	/// </summary>
	private static string ShownTitle( Scene a_scene, PopupDressingType a_dressingType )
	{
		PopUpDressing dressing = a_scene.Dressings[ a_dressingType ];
		return dressing.gameObject.activeSelf ? SceneParts.Text( dressing, "m_titleText" ) : null;
	}

	[Fact]
	public void FacebookLoginAndLogoutPopUps()
	{
		Scene scene = TestScene.Launch();
		scene.FacebookManager.LogIn();
		Assert.Equal( "Logged in", ShownTitle( scene, PopupDressingType.POSITIVE_LARGE_POPUP ) );
		scene.PopUpManager.ClosePopUp( null );

		scene.FacebookManager.RequestLogOut();
		PopUpDressing request = scene.Dressings[ PopupDressingType.GENERIC_LARGE_POPUP ];
		// Logging out is confirmed with the request's second button. The request closes and a
		// separate small popup reports the logout.
		SceneParts.Press( request, "m_secondButton" );
		Assert.False( FB.IsLoggedIn );
		Assert.False( request.gameObject.activeSelf );
		Assert.Equal( "Logged out", ShownTitle( scene, PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP ) );
		scene.PopUpManager.ClosePopUp( null );

		// A cancelled login shows the generic error title. Having no connectivity shows a
		// different one.
		FB.UserCancelsLogin = true;
		scene.FacebookManager.LogIn();
		Assert.Equal( "Something went wrong", ShownTitle( scene, PopupDressingType.ERROR ) );
		scene.PopUpManager.ClosePopUp( null );

		Application.internetReachability = NetworkReachability.NotReachable;
		scene.FacebookManager.LogIn();
		Assert.Equal( "No connection", ShownTitle( scene, PopupDressingType.ERROR ) );
	}

	[Fact]
	public void SkinBoughtWithSoftCurrencyPromptsLoginOnce()
	{
		Scene scene = TestScene.Launch();
		GameItemsConfig items = scene.GameConfigManager.GameItemConfig;
		System.Func< bool > prompted = () => ShownTitle( scene, PopupDressingType.FB_LOGIN_PROMPT_POPUP ) == "Save your progress";

		items.GiveItem( "skin_ginger", 1, new ItemCostData { CurrencyType = GameItemsConfig.CurrencyType.HARD_CURRENCY } );
		// A skin bought with hard currency never brings up the login prompt.
		Assert.False( ExampleScene.RunUntil( prompted, 1.3f ) );

		items.GiveItem( "skin_tabby", 1, new ItemCostData { CurrencyType = GameItemsConfig.CurrencyType.SOFT_CURRENCY } );
		// After a soft-currency purchase the prompt is delayed, not immediate, but it appears
		// within three seconds.
		Assert.False( prompted() );
		Assert.True( ExampleScene.RunUntil( prompted, 3f ) );
		scene.PopUpManager.ClosePopUp( null );

		// Resetting the quantity to zero and buying again does not prompt a second time, so the
		// prompt is shown only once.
		items.GetData().SetQuantity( "skin_tabby", 0 );
		items.GiveItem( "skin_tabby", 1, new ItemCostData { CurrencyType = GameItemsConfig.CurrencyType.SOFT_CURRENCY } );
		Assert.False( ExampleScene.RunUntil( prompted, 1.3f ) );
	}

	[Fact]
	public void GameServiceButtonSignsInAndOut()
	{
		Scene scene = TestScene.Launch();
		string persistentDataPath = Application.persistentDataPath;
		Button button = scene.GoogleLoginButton.GetComponent< Button >();
		button.onClick.Invoke();
		Assert.Equal( "Sign out", SceneParts.Text( scene.GoogleLoginButton, "m_ButtonText" ) );
		Assert.Equal( "Signed in", ShownTitle( scene, PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP ) );
		scene.PopUpManager.ClosePopUp( null );

		button.onClick.Invoke();
		Assert.Equal( "Sign in", SceneParts.Text( scene.GoogleLoginButton, "m_ButtonText" ) );
		Assert.Equal( "Signed out", ShownTitle( scene, PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP ) );
		// Signing out stores -1 under the auto-login key.
		Assert.Equal( -1, PlayerPrefs.GetInt( SocialManager.AUTO_LOGIN_PLAYER_PREFS_KEY ) );

		// With the key set to 1, the relaunched scene signs in silently: the button reads "Sign
		// out" and no popup is shown.
		PlayerPrefs.SetInt( SocialManager.AUTO_LOGIN_PLAYER_PREFS_KEY, 1 );
		scene = TestScene.Launch( persistentDataPath );
		Engine.RunFrame();
		Assert.Equal( "Sign out", SceneParts.Text( scene.GoogleLoginButton, "m_ButtonText" ) );
		Assert.Null( ShownTitle( scene, PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP ) );

		scene = TestScene.Launch();
		Application.internetReachability = NetworkReachability.NotReachable;
		scene.GoogleLoginButton.GetComponent< Button >().onClick.Invoke();
		// Pressing the button while offline shows an offline error instead of signing in.
		Assert.Equal( "You are offline", ShownTitle( scene, PopupDressingType.ERROR ) );
		scene = ExampleScene.Build();
		scene.GoogleLoginButton.GetComponent< Button >().onClick.Invoke();
		scene.PopUpManager.ClosePopUp( null );
		Assert.Null( ShownTitle( scene, PopupDressingType.ERROR ) );

		Application.platform = RuntimePlatform.IPhonePlayer;
		scene = ExampleScene.Build();
		// On iPhone the game-service button is hidden.
		Assert.False( scene.GoogleLoginButton.gameObject.activeSelf );
	}
}
