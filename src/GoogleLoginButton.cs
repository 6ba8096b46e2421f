/*
 * Shows an Android-only button that signs the player in or out through SocialManager and reports
 * the result. Awake registers the sign-in, sign-out and offline callbacks plus the click handler,
 * and OnDestroy removes the callbacks. A click flips a flag, starts sign-in or sign-out and stores
 * the player's choice in PlayerPrefs. The callbacks relabel the button and show a popup only when
 * the flag shows this button started the change.
 */
using PriraRen.Skeleton;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GoogleLoginButton : MonoBehaviour
{
	/// <summary>
	/// Set only on Android, where Awake fetches it; RequireComponent makes sure the Button exists.
	/// </summary>
	private Button                m_Button;
	[SerializeField] private TextMeshProUGUI m_ButtonText;
	[SerializeField] private LocalizedString m_LoginTerm;
	[SerializeField] private LocalizedString m_LogoutTerm;
	[SerializeField] private LocalizedString m_loginPopupTitle;
	[SerializeField] private LocalizedString m_loginPopupText;
	[SerializeField] private LocalizedString m_logoutPopupTitle;
	[SerializeField] private LocalizedString m_logoutPoupText;
	[SerializeField] private LocalizedString m_offlinePopupTitle;
	[SerializeField] private LocalizedString m_offlinePoupText;

	
	/// <summary>
	/// Set by a click and cleared by whichever callback answers it, so sign-in changes this button
	/// did not start relabel it but show no popup.
	/// </summary>
	private bool m_pressedLoginButton;

	private void Awake()
	{
		// On other platforms the object is switched off before any callback or click listener is
		// registered.
		if (Application.platform != RuntimePlatform.Android)
		{
            gameObject.SetActive(false);
		}
		else
		{
			m_Button = GetComponent<Button>();
			AddListeners();
		}
	}

	private void AddListeners()
	{
		SocialManager.AddOnAuthenticateCallback(OnLoggedIn);
		SocialManager.AddOnLoggedOutCallback(OnLoggedOut);
		SocialManager.AddOnNoInternetAvailableCallback(OnOfflinePopUp);

		m_Button.onClick.AddListener(OnClick);
	}

	/// <summary>
	/// The sign-in service outlives this button, so its callbacks are removed when the button goes.
	/// </summary>
	private void OnDestroy()
	{
		SocialManager.RemoveOnAuthenticateCallback(OnLoggedIn);
		SocialManager.RemoveOnLoggedOutCallback(OnLoggedOut);
		SocialManager.RemoveOnNoInternetAvailableCallback(OnOfflinePopUp);
	}

	private void OnLoggedIn()
	{
		// While signed in the label shows the logout term, so the button always names the action a
		// click will take.
		TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText(m_ButtonText, m_LogoutTerm, TMP_FONT_STYLE.BLACK_OUTLINE);
		
		if (m_pressedLoginButton)
		{
			OnLoginSuccessPopUp();
			m_pressedLoginButton = false;
		}

		Debug.Log("Logged into Google Play Services");
	}

	private void OnLoggedOut()
	{
		TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText(m_ButtonText, m_LoginTerm, TMP_FONT_STYLE.BLACK_OUTLINE);
		
		if (m_pressedLoginButton)
		{
			OnLogoutSuccessPopUp();
			m_pressedLoginButton = false;
		}

		Debug.Log("Logged out of Google Play Services");
	}

	private void OnClick()
	{
		m_pressedLoginButton = true;
		// Clearing and re-adding leaves OnClick as the only runtime click listener, so it never
		// stacks.
		m_Button.onClick.RemoveAllListeners();

		// The current sign-in state picks the action: signed in means sign out, otherwise sign in.
		if (Social.localUser.authenticated)
		{
			Debug.Log("Attempt to logout of Google Play Services");
			AttemptToLogOut();
		}
		else
		{
			Debug.Log("Attempt to login to Google Play Services");
			AttemptToLogin();
		}

		m_Button.onClick.AddListener(OnClick);
	}

	private void AttemptToLogin()
	{
		SocialManager.TryToAuthenticate();
		// Stores 1 under the auto-login key; sign-out stores -1, so the key keeps the player's
		// latest choice.
		PlayerPrefs.SetInt(SocialManager.AUTO_LOGIN_PLAYER_PREFS_KEY, 1);
	}

	private void AttemptToLogOut()
	{
		SocialManager.SignOut();
		PlayerPrefs.SetInt(SocialManager.AUTO_LOGIN_PLAYER_PREFS_KEY, -1);
	}

	private void OnLogoutSuccessPopUp()
	{
		IxvoVia.PopupManager.PopUpConfig popUpConfig = new IxvoVia.PopupManager.PopUpConfig();
		popUpConfig.SetTitleText(m_logoutPopupTitle);
		popUpConfig.SetBodyText(m_logoutPoupText);
		popUpConfig.m_priority      = IxvoVia.PopupManager.PopUpPriority.LOW;
		popUpConfig.m_dressingType  = IxvoVia.PopupManager.PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP;

		IxvoVia.PopupManager.PopUpManager.Instance.OpenPopUp(popUpConfig, null);
	}

	private void OnLoginSuccessPopUp()
	{
		IxvoVia.PopupManager.PopUpConfig popUpConfig = new IxvoVia.PopupManager.PopUpConfig();
		popUpConfig.SetTitleText(m_loginPopupTitle);
		popUpConfig.SetBodyText(m_loginPopupText);
		popUpConfig.m_priority      = IxvoVia.PopupManager.PopUpPriority.LOW;
		popUpConfig.m_dressingType  = IxvoVia.PopupManager.PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP;

		IxvoVia.PopupManager.PopUpManager.Instance.OpenPopUp(popUpConfig, null);
	}
	
	private void OnOfflinePopUp()
	{
		// The sign-in did not happen, so a later automatic one stays silent.
		m_pressedLoginButton = false;
		IxvoVia.PopupManager.PopUpConfig popUpConfig = new IxvoVia.PopupManager.PopUpConfig();
		popUpConfig.SetTitleText(m_offlinePopupTitle);
		popUpConfig.SetBodyText(m_offlinePoupText);
		popUpConfig.m_priority      = IxvoVia.PopupManager.PopUpPriority.LOW;
		// Error dressing; the player closes it with the close button or by tapping outside the
		// popup.
		popUpConfig.m_dressingType  = IxvoVia.PopupManager.PopupDressingType.ERROR;
		popUpConfig.m_closingOptions = IxvoVia.PopupManager.PopUpClosingOption.TAP_CLOSE_BUTTON | IxvoVia.PopupManager.PopUpClosingOption.TAP_OUTSIDE_POPUP;

		IxvoVia.PopupManager.PopUpManager.Instance.OpenPopUp(popUpConfig, null);
	}
}
