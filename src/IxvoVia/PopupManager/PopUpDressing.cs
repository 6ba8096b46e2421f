/*
 * Fills one popup dressing from a PopUpConfig and closes it through PopUpManager.Instance. Awake
 * wires the four buttons to handlers that read m_config when clicked, so PopulateContent must run
 * before any click; until then m_config is null. Closing options are bit flags tested with a
 * bitwise and.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxvoVia.PopupManager
{
	/// <summary>
	/// Shows the popups of one dressing type: their text and decision buttons. A decision button
	/// runs its action, then closes the popup when its config allows; the close button and a tap
	/// outside close it when theirs do.
	/// </summary>
	public class PopUpDressing : MonoBehaviour
	{
		[SerializeField]
		private PopupDressingType m_dressingType;
		[SerializeField]
		protected TextMeshProUGUI m_titleText;
		[SerializeField]
		protected TextMeshProUGUI m_bodyText;
		[SerializeField]
		private Button m_firstButton;
		[SerializeField]
		private TextMeshProUGUI m_firstButtonText;
		[SerializeField]
		private Button m_secondButton;
		[SerializeField]
		private TextMeshProUGUI m_secondButtonText;
		[SerializeField]
		private Button m_closeButton;
		[SerializeField]
		private Button m_outsideButton;

		private PopUpConfig m_config;

		public PopupDressingType DressingType
		{
			get { return m_dressingType; }
		}

		private void Awake()
		{
			// The lambdas read m_config at click time, so calling PopulateContent again changes
			// what the same listeners do.
			m_firstButton.onClick.AddListener( () => OnDecision( m_config.m_firstButton ) );
			m_secondButton.onClick.AddListener( () => OnDecision( m_config.m_secondButton ) );
			m_closeButton.onClick.AddListener( () => CloseIfAllowed( PopUpClosingOption.TAP_CLOSE_BUTTON ) );
			m_outsideButton.onClick.AddListener( () => CloseIfAllowed( PopUpClosingOption.TAP_OUTSIDE_POPUP ) );
		}

		public virtual void PopulateContent( PopUpConfig a_config )
		{
			m_config = a_config;
			SetText( a_config.TitleText, a_config.Bodytext );
			SetButton( m_firstButton, m_firstButtonText, a_config.m_firstButton );
			SetButton( m_secondButton, m_secondButtonText, a_config.m_secondButton );
			// Only the close button's visibility follows the flags; the outside button stays
			// active, and CloseIfAllowed checks its flag when it is tapped.
			m_closeButton.gameObject.SetActive( ( a_config.m_closingOptions & PopUpClosingOption.TAP_CLOSE_BUTTON ) != 0 );
		}

		public virtual void SetText( string a_title, string a_body )
		{
			m_titleText.text = a_title;
			m_bodyText.text = a_body;
		}

		private void SetButton( Button a_button, TextMeshProUGUI a_caption, PopUpButtonConfig a_buttonConfig )
		{
			// A null button config hides the button and clears its caption.
			a_button.gameObject.SetActive( a_buttonConfig != null );
			a_caption.text = a_buttonConfig != null ? a_buttonConfig.m_text : string.Empty;
		}

		private void OnDecision( PopUpButtonConfig a_buttonConfig )
		{
			// The config is copied first because the action may call PopulateContent with another
			// popup. The close then still targets the popup that was clicked.
			PopUpConfig config = m_config;
			a_buttonConfig?.m_action?.Invoke();
			// For example, options holding only TAP_DECISION_BUTTONS close the popup on a
			// decision, hide the close button and ignore outside taps.
			if( ( config.m_closingOptions & PopUpClosingOption.TAP_DECISION_BUTTONS ) != 0 )
			{
				PopUpManager.Instance.ClosePopUp( config );
			}
		}

		private void CloseIfAllowed( PopUpClosingOption a_option )
		{
			if( ( m_config.m_closingOptions & a_option ) != 0 )
			{
				PopUpManager.Instance.ClosePopUp( m_config );
			}
		}
	}
}
