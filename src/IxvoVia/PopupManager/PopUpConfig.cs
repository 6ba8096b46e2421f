using System;

namespace IxvoVia.PopupManager
{
	public enum PopupDressingType
	{
		GENERIC_SMALL_POPUP,
		GENERIC_SMALL_ONLY_TITLE_POPUP,
		GENERIC_LARGE_POPUP,
		POSITIVE_LARGE_POPUP,
		APP_UPDATE_POPUP,
		FB_LOGIN_PROMPT_POPUP,
		ERROR,
		PLAYER_REWARD_POPUP
	}

	[Flags]
	public enum PopUpClosingOption
	{
		TAP_CLOSE_BUTTON = 1,
		TAP_OUTSIDE_POPUP = 2,
		TAP_DECISION_BUTTONS = 4
	}

	public enum PopUpPriority
	{
		LOW,
		MEDIUM,
		HIGH
	}

	public enum PopUpButtonColor
	{
		GREEN,
		RED
	}

	/// <summary>
	/// A decision button: its caption, what it does, and its colour.
	/// </summary>
	public class PopUpButtonConfig
	{
		public string m_text;
		public Action m_action;
		public PopUpButtonColor m_color;

		public PopUpButtonConfig( string a_text, Action a_action, PopUpButtonColor a_color )
		{
			m_text = a_text;
			m_action = a_action;
			m_color = a_color;
		}
	}

	/// <summary>
	/// What a popup shows and how it may be closed; every way of closing is allowed unless set.
	/// </summary>
	public class PopUpConfig
	{
		public PopupDressingType m_dressingType;
		public PopUpClosingOption m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_OUTSIDE_POPUP | PopUpClosingOption.TAP_DECISION_BUTTONS;
		public PopUpPriority m_priority;
		public PopUpButtonConfig m_firstButton;
		public PopUpButtonConfig m_secondButton;

		public string TitleText { get; private set; }
		public string Bodytext { get; private set; }

		public void SetTitleText( string a_text )
		{
			TitleText = a_text;
		}

		public void SetBodyText( string a_text )
		{
			Bodytext = a_text;
		}
	}
}
