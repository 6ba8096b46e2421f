using System;
using System.Collections.Generic;
using I2.Loc;
using IxvoVia.PopupManager;
using TMPro;
using UnityEngine;

namespace IxvoVia.PlayerRewards
{
	[Serializable]
	public class PlayerReward
	{
		public string m_rewardID;
		public List< GCGameItemBase.BundledItemData > m_items = new List< GCGameItemBase.BundledItemData >();
	}

	/// <summary>
	/// A reward popup: the items it shows.
	/// </summary>
	public class PlayerRewardPopUpConfig : PopUpConfig
	{
		public List< GCGameItemBase.BundledItemData > m_items;
	}

	/// <summary>
	/// Gives the rewards of the scene by ID: adds their items and shows them in a reward popup.
	/// </summary>
	public class PlayerRewardsManager : MonoBehaviour
	{
		[SerializeField]
		private List< PlayerReward > m_rewards = new List< PlayerReward >();
		[SerializeField]
		private LocalizedString m_rewardTitle;
		[SerializeField]
		private LocalizedString m_rewardText;

		public static PlayerRewardsManager Instance { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		public void GiveReward( string a_rewardID )
		{
			PlayerReward reward = m_rewards.Find( entry => entry.m_rewardID == a_rewardID );
			if( reward == null )
			{
				Debug.LogWarning( "No player reward with ID " + a_rewardID );
				return;
			}
			// A reward is not bought with soft currency, so it never brings the soft-currency login
			// prompt.
			ItemCostData costData = new ItemCostData { CurrencyType = GameItemsConfig.CurrencyType.HARD_CURRENCY };
			foreach( GCGameItemBase.BundledItemData item in reward.m_items )
			{
				GameManager.Instance.GameItemConfig.GiveItem( item.ItemID, item.Quantity, costData );
			}
			PlayerRewardPopUpConfig popUpConfig = new PlayerRewardPopUpConfig { m_items = reward.m_items };
			popUpConfig.SetTitleText( m_rewardTitle );
			popUpConfig.SetBodyText( m_rewardText );
			popUpConfig.m_dressingType = PopupDressingType.PLAYER_REWARD_POPUP;
			popUpConfig.m_priority = PopUpPriority.MEDIUM;
			PopUpManager.Instance.OpenPopUp( popUpConfig, null );
		}
	}

	/// <summary>
	/// Shows the reward's items in its slots and hides the slots left over.
	/// </summary>
	public class PlayerRewardPopupDressing : PopUpDressing
	{
		[SerializeField]
		private List< PlayerRewardUIItem > m_rewardItems = new List< PlayerRewardUIItem >();

		public override void PopulateContent( PopUpConfig a_config )
		{
			base.PopulateContent( a_config );
			List< GCGameItemBase.BundledItemData > items = ( ( PlayerRewardPopUpConfig )a_config ).m_items;
			for( int i = 0; i < m_rewardItems.Count; i++ )
			{
				m_rewardItems[ i ].gameObject.SetActive( i < items.Count );
				if( i < items.Count )
				{
					m_rewardItems[ i ].SetContent( items[ i ] );
				}
			}
		}
	}

	/// <summary>
	/// One item of a reward popup.
	/// </summary>
	public class PlayerRewardUIItem : MonoBehaviour
	{
		[SerializeField]
		protected TextMeshProUGUI m_itemNameText;
		[SerializeField]
		private TextMeshProUGUI m_quantityText;

		public virtual void SetContent( GCGameItemBase.BundledItemData a_itemData )
		{
			m_quantityText.text = "x" + a_itemData.Quantity;
		}
	}
}
