/*
 * Subscribes to the version-check events of the assigned manager and answers each with an update
 * popup through the shared PopUpManager. The invalid-version and force-update events both open a
 * popup that closes only through its single button, which opens the store page and then reopens
 * the same popup. The update-available event opens a popup that can be dismissed, with a store
 * button and a second button that runs no action. Init must run before the manager raises these
 * events, or the handlers are not called.
 */
using UnityEngine;
using PriraRen.Skeleton.Argo;
using IxvoVia.PopupManager;
using I2.Loc;

/// <summary>
/// Argo popup handler.
/// </summary>
public class ArgoPopUpHandler : AbstractPopUpHandlerInstance
{
    #region INSPECTOR_VARIABLES
    [SerializeField]
    private ProjectConfig m_projectConfig;

    [SerializeField]
    private ArgoManager m_argoManager;

    [SerializeField]
    private LocalizedString m_forceUpdateTitle;

    [SerializeField]
    private LocalizedString m_forceUpdateText;

    [SerializeField]
    private LocalizedString m_forceUpdateFirstButton;

    [SerializeField]
    private LocalizedString m_softUpdateTitle;

    [SerializeField]
    private LocalizedString m_softUpdateText;

    [SerializeField]
    private LocalizedString m_softUpdateFirstButton;

    [SerializeField]
    private LocalizedString m_softUpdateSecondButton;
    #endregion

    #region FUNCTIONS
    /// <summary>
    /// Init this instance.
    /// </summary>
    public override void Init()
    {
        // Invalid version and force update share one handler, so both show the same blocking
        // popup.
        m_argoManager.m_onInvalidVersion += OpenForceUpdatePopup;
        m_argoManager.m_onForceUpdate += OpenForceUpdatePopup;
        m_argoManager.m_onUpdateAvailable += OpenSoftUpdatePopup;
    }

    /// <summary>
    /// Opens the force update popup.
    /// </summary>
    private void OpenForceUpdatePopup()
    {
        PopUpConfig popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_forceUpdateTitle);
        popUpConfig.SetBodyText(m_forceUpdateText);
        popUpConfig.m_dressingType = PopupDressingType.APP_UPDATE_POPUP;
        // With one decision button and no close or outside-tap option, the player cannot dismiss
        // this popup without going to the store.
        popUpConfig.m_closingOptions = PopUpClosingOption.TAP_DECISION_BUTTONS;
        popUpConfig.m_priority = PopUpPriority.HIGH;
        // The forced popup is reopened after leaving for the store, so returning to the game still
        // shows the update prompt.
        popUpConfig.m_firstButton = new PopUpButtonConfig(m_forceUpdateFirstButton, () => { OpenAppStorePage(); OpenForceUpdatePopup(); }, PopUpButtonColor.GREEN);
        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    /// <summary>
    /// Opens the soft update popup.
    /// </summary>
    private void OpenSoftUpdatePopup()
    {
        PopUpConfig popUpConfig = new PopUpConfig();
        popUpConfig.SetTitleText(m_softUpdateTitle);
        popUpConfig.SetBodyText(m_softUpdateText);
        popUpConfig.m_dressingType = PopupDressingType.GENERIC_SMALL_POPUP;
        // The flags are combined, so any of the three taps closes the soft popup.
        popUpConfig.m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_OUTSIDE_POPUP | PopUpClosingOption.TAP_DECISION_BUTTONS;
        popUpConfig.m_priority = PopUpPriority.HIGH;
        popUpConfig.m_firstButton = new PopUpButtonConfig(m_softUpdateFirstButton, OpenAppStorePage, PopUpButtonColor.GREEN);
        // With a null action, tapping this button only closes the popup through
        // TAP_DECISION_BUTTONS.
        popUpConfig.m_secondButton = new PopUpButtonConfig(m_softUpdateSecondButton, null, PopUpButtonColor.GREEN);
        PopUpManager.Instance.OpenPopUp(popUpConfig, null);
    }

    /// <summary>
    /// Opens the app store page.
    /// </summary>
    private void OpenAppStorePage()
    {
        // The iOS app ID comes from the project config, and Application.identifier is the running
        // app's bundle identifier.
        AppStoreInteractions.OpenAppStorePage(m_projectConfig.IOSAppID, Application.identifier);
    }
    #endregion
}
