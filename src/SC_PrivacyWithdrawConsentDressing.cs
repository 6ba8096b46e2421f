/*
 * Handles the buttons of a privacy popup: opening the privacy policy page in the browser, and a
 * two-step consent withdrawal. The withdrawal path builds a confirmation popup from localisation
 * tags, closes the current popup and opens the confirmation. The confirmation's confirm button
 * records the opt-out and loads a separate scene, while its cancel button only closes the popup.
 * The confirmation config is a single instance held in a field and refilled on each open.
 */
using IxvoVia.PopupManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class SC_PrivacyWithdrawConsentDressing : SCPopUpDressing
{
    [Header("Privacy Withdraw Gonsent Dressing")]
    [SerializeField]
    private string m_gdprWithdrawTitleText = "privacy_popup/gdpr_withdraw_title";
    [SerializeField]
    private string m_gdprWithdrawBodyText = "privacy_popup/gdpr_withdraw_body";
    [SerializeField]
    private string m_gdprWithdrawConfirmTextTag = "privacy_popup/gdpr_withdraw_confirm";
    [SerializeField]
    private string m_gdprWithdrawCancelTextTag = "privacy_popup/gdpr_withdraw_cancel";

    /// <summary>
    /// One instance is reused, and each open rewrites its buttons, texts and options before showing
    /// it.
    /// </summary>
    private PopUpConfig m_optOutConfirmationConfig = new PopUpConfig();

    public void PrivacyPolicy()
    {
        Debug.Log("PRIVACY POLICY");
        UIAudioManager.s_Instance.PlayGenericPositiveButtonSound();
        Application.OpenURL("https://www.studio.example/privacy-policy/");
    }

    public void ConsentWithdrawalOpenConfirmationPopup()
    {
        Debug.Log("Optout Clicked");
        UIAudioManager.s_Instance.PlayGenericPositiveButtonSound();
        // Confirm (red) calls ConsentWithdrawalConfirm and cancel (green) calls
        // ConsentWithdrawalCancel, with the tags translated at open time rather than cached.
        m_optOutConfirmationConfig.m_firstButton = new PopUpButtonConfig(
            LocalisationWrapper.GetTranslation(m_gdprWithdrawConfirmTextTag),
            ConsentWithdrawalConfirm, PopUpButtonColor.RED);
        m_optOutConfirmationConfig.m_secondButton = new PopUpButtonConfig(
            LocalisationWrapper.GetTranslation(m_gdprWithdrawCancelTextTag),
            ConsentWithdrawalCancel, PopUpButtonColor.GREEN);
        m_optOutConfirmationConfig.SetTitleText(
            LocalisationWrapper.GetTranslation(m_gdprWithdrawTitleText));
        m_optOutConfirmationConfig.SetBodyText(
            LocalisationWrapper.GetTranslation(m_gdprWithdrawBodyText));
        m_optOutConfirmationConfig.m_priority = PopUpPriority.HIGH;
        m_optOutConfirmationConfig.m_dressingType = PopupDressingType.GENERIC_LARGE_POPUP;
        m_optOutConfirmationConfig.m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_OUTSIDE_POPUP | PopUpClosingOption.TAP_DECISION_BUTTONS;
        // Closes the current popup first, then opens the confirmation in its place.
        PopUpManager.Instance.ClosePopUp(null);
        PopUpManager.Instance.OpenPopUp(m_optOutConfirmationConfig, null);
    }
    
    public void ConsentWithdrawalConfirm()
    {
        Debug.Log("Consent Withdrawal Confirmed");
        UIAudioManager.s_Instance.PlayGenericNegativeButtonSound();
        // The opt-out is recorded before the scene load, which replaces the current scene.
        GDPR_Manager.GDPRStateManager.SetOptOut();
        SceneManager.LoadScene("GDPR Consent Withdrawn");
    }

    public void ConsentWithdrawalCancel()
    {
        Debug.Log("Consent Withdrawal Cancelled");
        UIAudioManager.s_Instance.PlayGenericPositiveButtonSound();
        PopUpManager.Instance.ClosePopUp(null);
    }

}
