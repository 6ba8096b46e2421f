using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

namespace IxvoVia.PopupManager
{
	/// <summary>
	/// A scene part that opens popups of its own; the popup manager inits it on Awake.
	/// </summary>
	public abstract class AbstractPopUpHandlerInstance : MonoBehaviour
	{
		public abstract void Init();
	}

	/// <summary>
	/// The failure and offline popups that other parts share.
	/// </summary>
	public class GenericPopUpHandlerInstance : AbstractPopUpHandlerInstance
	{
		[SerializeField]
		private LocalizedString m_failureTitle;
		[SerializeField]
		private LocalizedString m_failureText;
		[SerializeField]
		private LocalizedString m_offlineTitle;
		[SerializeField]
		private LocalizedString m_offlineText;

		public override void Init()
		{
		}

		public void TriggerGenericFailurePopUp()
		{
			OpenErrorPopUp( m_failureTitle, m_failureText );
		}

		public void TriggerGenericOfflinePopUp()
		{
			OpenErrorPopUp( m_offlineTitle, m_offlineText );
		}

		private void OpenErrorPopUp( string a_title, string a_body )
		{
			PopUpConfig popUpConfig = new PopUpConfig();
			popUpConfig.SetTitleText( a_title );
			popUpConfig.SetBodyText( a_body );
			popUpConfig.m_priority = PopUpPriority.LOW;
			popUpConfig.m_dressingType = PopupDressingType.ERROR;
			popUpConfig.m_closingOptions = PopUpClosingOption.TAP_CLOSE_BUTTON | PopUpClosingOption.TAP_OUTSIDE_POPUP;
			PopUpManager.Instance.OpenPopUp( popUpConfig, null );
		}
	}

	/// <summary>
	/// Shows one popup at a time in the dressing of its type; the others wait, higher priority
	/// first, then in the order they were opened.
	/// </summary>
	public class PopUpManager : MonoBehaviour
	{
		[SerializeField]
		private List< AbstractPopUpHandlerInstance > m_popUpHandlers = new List< AbstractPopUpHandlerInstance >();
		[SerializeField]
		private List< PopUpDressing > m_dressings = new List< PopUpDressing >();

		private readonly List< KeyValuePair< PopUpConfig, Action > > m_queue = new List< KeyValuePair< PopUpConfig, Action > >();
		private KeyValuePair< PopUpConfig, Action > m_shown;
		private PopUpDressing m_shownDressing;

		public static PopUpManager Instance { get; private set; }

		private void Awake()
		{
			Instance = this;
			foreach( AbstractPopUpHandlerInstance popUpHandler in m_popUpHandlers )
			{
				popUpHandler.Init();
			}
		}

		public void OpenPopUp( PopUpConfig a_config, Action a_onClosed )
		{
			var entry = new KeyValuePair< PopUpConfig, Action >( a_config, a_onClosed );
			if( m_shown.Key == null )
			{
				Show( entry );
				return;
			}
			int index = m_queue.FindIndex( queued => queued.Key.m_priority < a_config.m_priority );
			m_queue.Insert( index < 0 ? m_queue.Count : index, entry );
		}

		/// <summary>
		/// Null closes the popup shown; a queued popup is dropped from the queue.
		/// </summary>
		public void ClosePopUp( PopUpConfig a_config )
		{
			PopUpConfig config = a_config ?? m_shown.Key;
			if( config == null || config != m_shown.Key )
			{
				m_queue.RemoveAll( queued => queued.Key == config );
				return;
			}
			Action onClosed = m_shown.Value;
			m_shown = default( KeyValuePair< PopUpConfig, Action > );
			m_shownDressing.gameObject.SetActive( false );
			onClosed?.Invoke();
			if( m_shown.Key == null && m_queue.Count > 0 )
			{
				var next = m_queue[ 0 ];
				m_queue.RemoveAt( 0 );
				Show( next );
			}
		}

		private void Show( KeyValuePair< PopUpConfig, Action > a_entry )
		{
			m_shown = a_entry;
			m_shownDressing = m_dressings.Find( dressing => dressing.DressingType == a_entry.Key.m_dressingType );
			m_shownDressing.gameObject.SetActive( true );
			m_shownDressing.PopulateContent( a_entry.Key );
		}
	}
}
