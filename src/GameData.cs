using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Saved data that copies itself through a JSON round trip.
/// </summary>
[Serializable]
public class GCData
{
	public T Clone< T >() where T : GCData
	{
		return JsonUtility.FromJson< T >( JsonUtility.ToJson( this ) );
	}
}

/// <summary>
/// Everything a player's save holds, as stored in the cloud.
/// </summary>
[Serializable]
public class GameData
{
	public UserProfileData m_userProfileData;
	public UserItemsData m_itemsData;
	public UserMissionsData m_missionsData;
	public AnalyticsHelperData m_analyticsHelperData;
}

[Serializable]
public class UserProfileData : GCData
{
	public int m_highScore;
}

[Serializable]
public class UserMissionsData : GCData
{
	public List< string > m_completedMissionIDs = new List< string >();
}

[Serializable]
public class AnalyticsHelperData : GCData
{
	public int m_sessionCount;
}

[Serializable]
public class ItemQuantityData
{
	public string m_itemID;
	public int m_quantity;
}

/// <summary>
/// The quantity held of each item by ID; Init joins them to the item assets so they can be counted
/// by item type. A non-consumable is owned when its quantity is above zero.
/// </summary>
[Serializable]
public class UserItemsData : GCData
{
	public List< ItemQuantityData > m_items = new List< ItemQuantityData >();
	[NonSerialized]
	private List< GCGameItemBase > m_staticItems = new List< GCGameItemBase >();

	public void Init( List< GCGameItemBase > a_staticItems )
	{
		m_staticItems = a_staticItems;
	}

	public int GetQuantity( string a_itemID )
	{
		ItemQuantityData item = m_items.Find( entry => entry.m_itemID == a_itemID );
		return item == null ? 0 : item.m_quantity;
	}

	public void SetQuantity( string a_itemID, int a_quantity )
	{
		m_items.RemoveAll( entry => entry.m_itemID == a_itemID );
		m_items.Add( new ItemQuantityData { m_itemID = a_itemID, m_quantity = a_quantity } );
	}

	public int GetItemQuantity( Type a_itemType )
	{
		return m_staticItems.Where( a_itemType.IsInstanceOfType ).Sum( item => GetQuantity( item.ID ) );
	}

	public int GetNumItemOwned( Type a_itemType )
	{
		return m_staticItems.Count( item => a_itemType.IsInstanceOfType( item ) && GetQuantity( item.ID ) > 0 );
	}
}

public enum SaveDataType
{
	HIGHSCORE,
	BUTTERFLIES,
	LEGENDARY_COINS,
	RARE_COINS,
	COMMON_COINS,
	SKINS,
	TRAILS,
	LIVES,
	GEMS
}
