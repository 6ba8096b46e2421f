using IxvoVia.PopupManager;

/// <summary>
/// The game's popup dressing: text goes through the language font helper.
/// </summary>
public class SCPopUpDressing : PopUpDressing
{
	public override void SetText( string a_title, string a_body )
	{
		TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText( m_titleText, a_title, true );
		TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText( m_bodyText, a_body, true );
	}
}
