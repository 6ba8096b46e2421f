using UnityEngine;
using System.Collections;
using IxvoVia.PopupManager;
using I2.Loc;
using PriraRen.Skeleton.Argo.Service;

/// <summary>
/// Facebook popups.
/// </summary>
public class FacebookPopUpHandlerInstance : AbstractPopUpHandlerInstance
{
    #region INSPECTOR_VARIABLES
    [SerializeField]
    private FacebookManager m_facebookManager;

    [SerializeField]
    private SimonsCatGameConfigManager m_gameConfigManager;

    [SerializeField]
    private GenericPopUpHandlerInstance m_genericPopUpHandlerInstance;

    [SerializeField]
    private LocalizedString m_loginTitle;

    [SerializeField]
    private LocalizedString m_loginText;

    [SerializeField]
    private LocalizedString m_logoutRequestTitle;

    [SerializeField]
    private LocalizedString m_logoutRequestText;

    [SerializeField]
    private LocalizedString m_logoutTitle;

    [SerializeField]
    private LocalizedString m_logoutText;

    [SerializeField]
    private LocalizedString m_firstLogoutButtonText;

    [SerializeField]
    private LocalizedString m_secondLogoutButtonText;

    [SerializeField]
    private LocalizedString m_loginPromptTitle;

    [SerializeField]
    private LocalizedString m_loginPromptText;
    #endregion

    #region FUNCTIONS
    /// <summary>
    /// Init this instance.
    /// </summary>
    public override void Init()
    {
        FacebookManager.OnLoginSuccess += OnLoginSuccess;
        FacebookManager.OnLoginFail += OnLoginFail;
        FacebookManager.OnLogoutRequested += OnLogoutRequested;
        FacebookManager.OnLogoutSuccess += OnLogoutSuccess;
        FacebookManager.OnNoInternetAvailable += OnNoInternetAvailable;
        // Only skin unlocks are watched; other item types never trigger the login prompt.
        m_gameConfigManager.GameItemConfig.RegisterOnNewItemOwnedCallback<CharacterSkinItem>(OnCharacterSkinUnlocked);
    }

    /// <summary>
    /// Raises the logout success event.
    /// </summary>
    /// <param name="a_response">A response.</param>
    private void OnLogoutSuccess(string a_response)
    {
        PopUpConfig popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_logoutTitle);
        popUpConfig.SetBodyText(m_logoutText);
        // Login and logout results use low priority, below the update prompts.
        popUpConfig.m_priority = PopUpPriority.LOW;
        popUpConfig.m_dressingType = PopupDressingType.GENERIC_SMALL_ONLY_TITLE_POPUP;
        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    /// <summary>
    /// Raises the logout requested event.
    /// </summary>
    private void OnLogoutRequested()
    {
        PopUpConfig popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_logoutRequestTitle);
        popUpConfig.SetBodyText(m_logoutRequestText);
        popUpConfig.m_priority = PopUpPriority.LOW;
        popUpConfig.m_dressingType = PopupDressingType.GENERIC_LARGE_POPUP;
        popUpConfig.m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_DECISION_BUTTONS;
        // The first button only closes the popup; logout happens only through the second button.
        popUpConfig.m_firstButton = new PopUpButtonConfig(m_firstLogoutButtonText, null, PopUpButtonColor.RED);
        popUpConfig.m_secondButton = new PopUpButtonConfig(m_secondLogoutButtonText, m_facebookManager.LogOut, PopUpButtonColor.GREEN);
        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    /// <summary>
    /// Raises the login success event.
    /// </summary>
    /// <param name="a_response">A response.</param>
    private void OnLoginSuccess(string a_response)
    {
        PopUpConfig popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_loginTitle);
        popUpConfig.SetBodyText(m_loginText);
        popUpConfig.m_priority = PopUpPriority.LOW;
        popUpConfig.m_dressingType = PopupDressingType.POSITIVE_LARGE_POPUP;
        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    /// <summary>
    /// Raises the login fail event.
    /// </summary>
    /// <param name="a_response">Response.</param>
    private void OnLoginFail(string a_response)
    {
        m_genericPopUpHandlerInstance.TriggerGenericFailurePopUp();
    }

    /// <summary>
    /// Raises the no internet available event.
    /// </summary>
    private void OnNoInternetAvailable()
    {
        m_genericPopUpHandlerInstance.TriggerGenericOfflinePopUp();
    }

    /// <summary>
    /// Raises the character skin unlocked event.
    /// </summary>
    /// <param name="a_item">A item.</param>
    /// <param name="a_itemCostData">A item cost data.</param>
    private void OnCharacterSkinUnlocked(GCNonConsumableGameItem a_item, ItemCostData a_itemCostData)
    {
        // The callback can fire before the game or UI managers exist, so it logs and skips the
        // prompt instead of throwing.
        if (GameManager.Instance == null)
        {
            Debug.LogError("Game Manager not ready");
            return;
        }
        if (GameManager.Instance.UIManager == null)
        {
            Debug.LogError("UI Manager not ready");
            return;
        }
        // The prompt shows only once, for players not logged in who bought a skin with soft
        // currency outside the cat garden panel.
        if (!m_facebookManager.IsLoggedIn &&
            !m_gameConfigManager.GameConfigData.m_fbLoginPromptTutorialItem.IsUnlocked() &&
            a_itemCostData.CurrencyType == GameItemsConfig.CurrencyType.SOFT_CURRENCY &&
            GameManager.Instance.UIManager.PanelsManager.CurrentPanelID != UIPanelNames.CAT_GARDEN)
        {
            // The one second delay lets the unlock feedback show before the prompt.
            StartCoroutine(ShowFacebookPromptPopup(1.0f));
        }
    }

    /// <summary>
    /// Shows the facebook prompt popup after certain delay.
    /// </summary>
    /// <returns>The facebook prompt popup.</returns>
    /// <param name="a_delay">A delay.</param>
    IEnumerator ShowFacebookPromptPopup(float a_delay)
    {
        // The tutorial item is unlocked before the delay, so the check above blocks later prompts,
        // also those of a second skin unlock during the delay.
        m_gameConfigManager.GameConfigData.m_fbLoginPromptTutorialItem.UnlockItem();
        yield return new WaitForSeconds(a_delay);
        PopUpConfig popupConfig = new PopUpConfig();
        popupConfig.SetTitleText(m_loginPromptTitle);
        popupConfig.SetBodyText(m_loginPromptText);
        popupConfig.m_priority = PopUpPriority.MEDIUM;
        popupConfig.m_dressingType = PopupDressingType.FB_LOGIN_PROMPT_POPUP;
        PopUpManager.Instance.OpenPopUp(popupConfig, null);
    }
    #endregion
}
