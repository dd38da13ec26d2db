using System.Collections.Generic;
using Shared;

/// <summary>
/// The items the player owns, by their sequence numbers, with the table rows that describe them.
/// </summary>
public class UserInventory
{
	Dictionary<long, InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>> m_baseClubs = new Dictionary<long, InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>>();
	Dictionary<long, InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>> m_clothes = new Dictionary<long, InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>>();

	/// <summary>The sequence numbers of the owned base clubs, in the order they were added.</summary>
	public List<long> GetPlayerBaseClubs()
	{
		return new List<long>(m_baseClubs.Keys);
	}

	public InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> GetBaseClub(long itemSeq)
	{
		InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> item;
		return m_baseClubs.TryGetValue(itemSeq, out item) ? item : null;
	}

	public void AddBaseClubFromInstance(Global_BaseClubItemInstance instance)
	{
		m_baseClubs[instance.item_seq] = new InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>(Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(instance.item_index), instance);
	}

	public InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> GetClothesItem(long itemSeq)
	{
		InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> item;
		return m_clothes.TryGetValue(itemSeq, out item) ? item : null;
	}

	public void AddClothesItemFromInstance(Global_ClothesItemInfo info, Global_ClothesItemInstance instance)
	{
		m_clothes[instance.item_seq] = new InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>(info, instance);
	}
}
