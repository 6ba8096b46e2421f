using System.Collections.Generic;
using UnityEngine;

public class UIMessages
{
	public static readonly string LOAD_CONFLICT_DATA = "LOAD_CONFLICT_DATA";
	public static readonly string UI_OPEN_PANEL = "UI_OPEN_PANEL";
}

public delegate void UIMessageHandler( params object[] a_data );

/// <summary>
/// Passes named messages with their data to every subscriber of the name.
/// </summary>
public class UIMessageManager
{
	private readonly Dictionary< string, UIMessageHandler > m_handlers = new Dictionary< string, UIMessageHandler >();

	public void Subscribe( string a_message, UIMessageHandler a_handler )
	{
		m_handlers.TryGetValue( a_message, out UIMessageHandler handlers );
		m_handlers[ a_message ] = handlers + a_handler;
	}

	public void Send( string a_message, params object[] a_data )
	{
		if( m_handlers.TryGetValue( a_message, out UIMessageHandler handlers ) )
		{
			handlers( a_data );
		}
	}
}

/// <summary>
/// A screen of the UI, shown by its panel ID.
/// </summary>
public abstract class PanelBase : MonoBehaviour
{
	protected UIManager m_uiManager;
	protected UIMessageManager m_messageManager;

	public abstract string PanelID { get; }

	public virtual void Init( UIManager a_uiManager )
	{
		m_uiManager = a_uiManager;
		m_messageManager = a_uiManager.UIMessageManager;
	}
}

/// <summary>
/// On UI_OPEN_PANEL shows that panel and hides the one before.
/// </summary>
public class PanelsManager
{
	private readonly List< PanelBase > m_panels;

	public string CurrentPanelID { get; private set; }

	public PanelsManager( UIMessageManager a_messageManager, List< PanelBase > a_panels )
	{
		m_panels = a_panels;
		a_messageManager.Subscribe( UIMessages.UI_OPEN_PANEL, OnOpenPanel );
	}

	private void OnOpenPanel( params object[] a_data )
	{
		string panelID = ( string )a_data[ 0 ];
		foreach( PanelBase panel in m_panels )
		{
			panel.gameObject.SetActive( panel.PanelID == panelID );
		}
		CurrentPanelID = panelID;
	}
}

/// <summary>
/// Owns the UI messages and panels; its serialized panels are inited on Awake.
/// </summary>
public class UIManager : MonoBehaviour
{
	[SerializeField]
	private List< PanelBase > m_panels = new List< PanelBase >();

	public UIMessageManager UIMessageManager { get; private set; }
	public PanelsManager PanelsManager { get; private set; }

	private void Awake()
	{
		UIMessageManager = new UIMessageManager();
		PanelsManager = new PanelsManager( UIMessageManager, m_panels );
		foreach( PanelBase panel in m_panels )
		{
			panel.Init( this );
		}
	}
}
