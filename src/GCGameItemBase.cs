using System;
using I2.Loc;
using UnityEngine;

/// <summary>
/// An item asset: its ID and localised name.
/// </summary>
public class GCGameItemBase : ScriptableObject
{
	[Serializable]
	public class BundledItemData
	{
		public string ItemID;
		public int Quantity;
	}

	[SerializeField]
	private string m_itemID;
	[SerializeField]
	private LocalizedString m_name;

	public string ID
	{
		get { return m_itemID; }
	}

	public string Name
	{
		get { return m_name; }
	}
}

/// <summary>
/// An item that is owned once, at most.
/// </summary>
public class GCNonConsumableGameItem : GCGameItemBase
{
	public bool IsUnlocked()
	{
		return GCGameConfigManagerBase.Instance.GameItemConfig.GetData().GetQuantity( ID ) > 0;
	}

	public void UnlockItem()
	{
		GCGameConfigManagerBase.Instance.GameItemConfig.GiveItem( ID, 1, null );
	}
}

public class CharacterSkinItem : GCNonConsumableGameItem
{
}

public class CharacterTrailItem : GCNonConsumableGameItem
{
}

public class ButterflyItem : GCGameItemBase
{
}

public class LegendaryCatTreatItem : GCGameItemBase
{
}

public class RareCatTreatItem : GCGameItemBase
{
}

public class CommonCatTreatItem : GCGameItemBase
{
}

public class LivesItem : GCGameItemBase
{
}

/// <summary>
/// What an item was bought with.
/// </summary>
public class ItemCostData
{
	public GameItemsConfig.CurrencyType CurrencyType;
}
