using IxvoVia;
using IxvoVia.PlayerRewards;
using IxvoVia.PopupManager;

/// <summary>
/// Player reward popup dressing.
/// </summary>
public class SCPlayerRewardPopupDressing : PlayerRewardPopupDressing
{
    /// <summary>
    /// Populates the content.
    /// </summary>
    /// <param name="a_config">A config.</param>
    public override void PopulateContent(PopUpConfig a_config)
    {
        // Title and body go through the localisation font helper first so the right font is
        // applied before the base class fills in the rest of the popup.
        TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText(m_titleText, a_config.TitleText, true);
        TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText(m_bodyText, a_config.Bodytext, true);
        base.PopulateContent(a_config);
    }

    /// <summary>
    /// Sets the text.
    /// </summary>
    /// <param name="a_title">A title.</param>
    /// <param name="a_body">A body.</param>
    public override void SetText(string a_title, string a_body)
    {
        // Same helper as PopulateContent so text set later keeps the language font; nothing here
        // calls the base implementation.
        TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText(m_titleText, a_title, true);
        TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText(m_bodyText, a_body, true);
    }
}
