/*
 * Fills one side of a save-conflict screen. Init takes one save's GameData, shows the given
 * timestamp, and gives each detail row a number read from that save's profile or items. It then
 * wires the confirm button so that the caller's callback runs first and OnButtonClick runs after
 * it. OnButtonClick locks the button and strips its listeners, so one container reports a choice
 * only once.
 */
using PriraRen.Skeleton.Argo;
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SaveConflictDataContainer : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField] private Button m_confirmButton;
	[SerializeField] private TextMeshProUGUI m_timestamp;
	/// <summary>
	/// Rows set up in the editor; each is filled according to its own SaveDataType, so the order of
	/// the list does not matter.
	/// </summary>
	[SerializeField] private List<SaveConflictDetailItem> m_saveDetailItems = new List<SaveConflictDetailItem>();
#pragma warning restore 0649
	private UserItemsData m_userItemsData;
	private UserProfileData m_userProfileData;

	#region public

	public void Init( GameData a_gameData, string a_timestamp, UnityAction a_callback, List<LocalizedTermSaveType> a_localisationLookUp )
	{
		m_confirmButton.interactable = true;
		m_timestamp.text = a_timestamp;

		// Listeners run in the order they are added, so the caller's callback runs before
		// OnButtonClick removes everything.
		m_confirmButton.onClick.AddListener( a_callback );
		m_confirmButton.onClick.AddListener( OnButtonClick );

		// Null data is replaced by empty profile and item objects, so the rows below still get
		// values instead of throwing.
		if( a_gameData == null )
		{
			Debug.LogWarning( "SaveConflictDataContainer.Init called with null gameData! Using blank initialised data." );
			a_gameData = new GameData();
			a_gameData.m_itemsData = new UserItemsData();
			a_gameData.m_userProfileData = new UserProfileData();
		}

		m_userItemsData = a_gameData.m_itemsData;
		// The item data is given the static item config before the GetItemQuantity and
		// GetNumItemOwned queries below are made on it.
		m_userItemsData.Init( GameManager.Instance.GameItemConfig.StaticItemData );

		m_userProfileData = a_gameData.m_userProfileData;

		//set each save data item according to the listed save data config
		foreach( SaveConflictDetailItem detailItem in m_saveDetailItems )
		{
			switch( detailItem.SaveDataType )
			{
				case SaveDataType.HIGHSCORE:
					// For example, a profile high score of 1200 shows the text "1200".
					detailItem.Init( m_userProfileData.m_highScore.ToString(), a_localisationLookUp );
					break;
				case SaveDataType.BUTTERFLIES:
					detailItem.Init( m_userItemsData.GetItemQuantity( typeof( ButterflyItem ) ).ToString(), a_localisationLookUp );
					break;
				case SaveDataType.LEGENDARY_COINS:
					detailItem.Init( m_userItemsData.GetItemQuantity( typeof( LegendaryCatTreatItem ) ).ToString(), a_localisationLookUp );
					break;
				case SaveDataType.RARE_COINS:
					detailItem.Init( m_userItemsData.GetItemQuantity( typeof( RareCatTreatItem ) ).ToString(), a_localisationLookUp );
					break;
				case SaveDataType.COMMON_COINS:
					detailItem.Init( m_userItemsData.GetItemQuantity( typeof( CommonCatTreatItem ) ).ToString(), a_localisationLookUp );
					break;
				case SaveDataType.SKINS:
					// Skins and trails show how many distinct items are owned, while coins,
					// butterflies and lives show stacked quantities.
					detailItem.Init( m_userItemsData.GetNumItemOwned( typeof( CharacterSkinItem ) ).ToString(), a_localisationLookUp );
					break;
				case SaveDataType.TRAILS:
					detailItem.Init( m_userItemsData.GetNumItemOwned( typeof( CharacterTrailItem ) ).ToString(), a_localisationLookUp );
					break;
				case SaveDataType.LIVES:
					detailItem.Init( m_userItemsData.GetItemQuantity( typeof( LivesItem ) ).ToString(), a_localisationLookUp );
					break;
				case SaveDataType.GEMS:
					break;
			}
		}
	}

	#endregion public

	#region private

	private void OnButtonClick()
	{
		UIAudioManager.s_Instance.PlayGenericPositiveButtonSound();
		m_confirmButton.interactable = false;
		// Without this, a second Init call would add a second copy of each listener.
		m_confirmButton.onClick.RemoveAllListeners();
	}

	#endregion private
}
