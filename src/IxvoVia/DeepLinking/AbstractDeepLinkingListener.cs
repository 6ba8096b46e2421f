using System.Collections.Generic;
using IxvoVia.PlayerRewards;
using UnityEngine;

namespace IxvoVia.DeepLinking
{
	public enum DeepLinkType
	{
		LOCAL_NOTIFICATION,
		PUSH_NOTIFICATION,
		DYNAMIC_LINK
	}

	/// <summary>
	/// Listens to a push or link service from Start and acts on what it brings: "rdir" opens the
	/// panel of that UIPanelNames name, "rwrd" gives the reward of that ID.
	/// </summary>
	public abstract class AbstractDeepLinkingListener : MonoBehaviour
	{
		private void Start()
		{
			InitListeners();
		}

		protected abstract void InitListeners();

		protected void DoParseUserData( IDictionary< string, string > a_userData, DeepLinkType a_deepLinkType )
		{
			Debug.Log( "Deep link data from " + a_deepLinkType + ": " + string.Join( ", ", a_userData ) );
			string value;
			if( a_userData.TryGetValue( "rdir", out value ) && typeof( UIPanelNames ).GetField( value ) != null )
			{
				GameManager.Instance.UIManager.UIMessageManager.Send( UIMessages.UI_OPEN_PANEL, ( string )typeof( UIPanelNames ).GetField( value ).GetValue( null ) );
			}
			if( a_userData.TryGetValue( "rwrd", out value ) )
			{
				PlayerRewardsManager.Instance.GiveReward( value );
			}
		}
	}
}
