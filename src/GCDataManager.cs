using System;
using System.Collections.Generic;
using PriraRen.Skeleton.Argo;
using UnityEngine;

/// <summary>
/// Holds one part of the save, loaded from PlayerPrefs on first use; Save( true ) also uploads the
/// whole save through ArgoManager.
/// </summary>
public abstract class GCDataManager< T > : ScriptableObject where T : GCData, new()
{
	private T m_data;

	public T GetData()
	{
		if( m_data == null )
		{
			m_data = JsonUtility.FromJson< T >( PlayerPrefs.GetString( GetType().Name ) ) ?? new T();
		}
		return m_data;
	}

	public void SetData( T a_data )
	{
		m_data = a_data;
	}

	public void Save( bool a_uploadToCloud )
	{
		PlayerPrefs.SetString( GetType().Name, JsonUtility.ToJson( GetData() ) );
		PlayerPrefs.Save();
		if( a_uploadToCloud && ArgoManager.Instance != null )
		{
			ArgoManager.Instance.UploadLocalData();
		}
	}
}

public class MissionsConfig : GCDataManager< UserMissionsData >
{
}

public class AnalyticsHelper : GCDataManager< AnalyticsHelperData >
{
}

public class UserDataManager : GCDataManager< UserProfileData >
{
	public UserProfileData UserData
	{
		get { return GetData(); }
	}
}

/// <summary>
/// The item assets and what the player holds of them.
/// </summary>
public class GameItemsConfig : GCDataManager< UserItemsData >
{
	public enum CurrencyType
	{
		SOFT_CURRENCY,
		HARD_CURRENCY
	}

	public List< GCGameItemBase > StaticItemData = new List< GCGameItemBase >();

	private readonly List< KeyValuePair< Type, Action< GCNonConsumableGameItem, ItemCostData > > > m_onNewItemOwnedCallbacks = new List< KeyValuePair< Type, Action< GCNonConsumableGameItem, ItemCostData > > >();

	public GCGameItemBase GetItemData( string a_itemID )
	{
		return StaticItemData.Find( item => item.ID == a_itemID );
	}

	public void RegisterOnNewItemOwnedCallback< TItem >( Action< GCNonConsumableGameItem, ItemCostData > a_callback ) where TItem : GCNonConsumableGameItem
	{
		m_onNewItemOwnedCallbacks.Add( new KeyValuePair< Type, Action< GCNonConsumableGameItem, ItemCostData > >( typeof( TItem ), a_callback ) );
	}

	/// <summary>
	/// A non-consumable becomes owned and the callbacks of its type run; a consumable's quantity
	/// grows.
	/// </summary>
	public void GiveItem( string a_itemID, int a_quantity, ItemCostData a_itemCostData )
	{
		UserItemsData data = GetData();
		GCNonConsumableGameItem nonConsumable = GetItemData( a_itemID ) as GCNonConsumableGameItem;
		if( nonConsumable == null )
		{
			data.SetQuantity( a_itemID, data.GetQuantity( a_itemID ) + a_quantity );
			Save( false );
			return;
		}
		data.SetQuantity( a_itemID, 1 );
		Save( false );
		foreach( var callback in m_onNewItemOwnedCallbacks.ToArray() )
		{
			if( callback.Key.IsInstanceOfType( nonConsumable ) )
			{
				callback.Value( nonConsumable, a_itemCostData );
			}
		}
	}
}
