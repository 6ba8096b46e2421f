/*
 * Writes text that is already translated into a text field and sets the outline width from the
 * style: 0.2 for BLACK_OUTLINE, 0 for NO_OUTLINE. LocalisationWrapper passes a term straight to
 * the I2 LocalizationManager lookup.
 */
using I2.Loc;
using TMPro;

public enum TMP_FONT_STYLE
{
	BLACK_OUTLINE,
	NO_OUTLINE
}

/// <summary>
/// Writes already localised text into a text field with the outline of the style asked for.
/// </summary>
public class TMPLanguageFontDataHelper
{
	private const float c_outlineWidth = 0.2f;
	private static TMPLanguageFontDataHelper s_instance;

	public static TMPLanguageFontDataHelper Instance
	{
		// Created on first access; the class holds no other state.
		get { return s_instance ?? ( s_instance = new TMPLanguageFontDataHelper() ); }
	}

	public void SetTMPLocalisedText( TextMeshProUGUI a_textField, string a_text, TMP_FONT_STYLE a_style )
	{
		SetTMPLocalisedText( a_textField, a_text, a_style == TMP_FONT_STYLE.BLACK_OUTLINE );
	}

	public void SetTMPLocalisedText( TextMeshProUGUI a_textField, string a_text, bool a_outline )
	{
		a_textField.text = a_text;
		// Only the width changes; the outline colour stays as the field has it.
		a_textField.outlineWidth = a_outline ? c_outlineWidth : 0f;
	}
}

public static class LocalisationWrapper
{
	public static string GetTranslation( string a_term )
	{
		return LocalizationManager.GetTranslation( a_term );
	}
}
