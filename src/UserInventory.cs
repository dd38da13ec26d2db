using System.Collections.Generic;
using Shared;

/// <summary>
/// The items the player owns, by their sequence numbers, with the table rows that describe them.
/// </summary>
public class UserInventory
{
	/// <summary>
	/// Each map is keyed by item_seq. Adding a sequence that is already present replaces the entry.
	/// </summary>
	Dictionary<long, InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>> m_baseClubs = new Dictionary<long, InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance>>();
	Dictionary<long, InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance>> m_clubSkins = new Dictionary<long, InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance>>();
	Dictionary<long, InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>> m_clothes = new Dictionary<long, InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>>();

	/// <summary>The sequence numbers of the owned base clubs, in the order they were added.</summary>
	public List<long> GetPlayerBaseClubs()
	{
		// Returns a copy of the keys, so a change to the list does not touch the inventory.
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

	public void AddClothesItemFromInstance(Global_ClothesItemInstance instance)
	{
		// GetItemInfo returns null for an unknown index, and the item is still kept, with a null
		// info.
		m_clothes[instance.item_seq] = new InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance>(Global_ClothesItemTable.GetItemInfo(instance.item_index), instance);
	}

	/// <summary>The sequence numbers of the owned club skins, in the order they were added.</summary>
	public List<long> GetPlayerClubSkins()
	{
		// Returns a copy of the keys.
		return new List<long>(m_clubSkins.Keys);
	}

	public InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> GetClubSkin(long itemSeq)
	{
		InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance> item;
		return m_clubSkins.TryGetValue(itemSeq, out item) ? item : null;
	}

	/// <summary>Adds or replaces an owned club skin; isNew tells that it was just got rather than loaded.</summary>
	public void AddClubSkinFromInstance(Global_ClubSkinItemInstance instance, bool isNew)
	{
		// Always replaces, unlike the enchant stone, clothes pack and buff adds, which can keep
		// the existing entry.
		m_clubSkins[instance.item_seq] = new InventoryItem<Global_ClubSkinItemInfo, Global_ClubSkinItemInstance>(Global_ClubSkinItemTable.GetInfo(instance.item_index), instance);
	}

	/// <summary>The gear score: the levels of the owned base clubs added up.</summary>
	public int GetGearScore()
	{
		// An empty inventory scores 0; for example, clubs at levels 3 and 5 give 8.
		int score = 0;
		foreach (InventoryItem<Global_BaseClubItemInfo, Global_BaseClubItemInstance> club in m_baseClubs.Values)
			score += club.instance.club_level;
		return score;
	}

	/// <summary>
	/// Enchant stones keep only the instance, with no table row.
	/// </summary>
	Dictionary<long, ItemInstance> m_enchantStones = new Dictionary<long, ItemInstance>();
	Dictionary<long, InventoryItem<ItemInfo, ItemInstance>> m_clothesPacks = new Dictionary<long, InventoryItem<ItemInfo, ItemInstance>>();
	/// <summary>
	/// Keyed by item_index, not item_seq, so two instances of one buff share a single entry.
	/// </summary>
	Dictionary<int, InventoryItem<BuffItemInfo, ItemInstance>> m_buffs = new Dictionary<int, InventoryItem<BuffItemInfo, ItemInstance>>();

	public ItemInstance GetEnchantStone(long itemSeq)
	{
		ItemInstance item;
		return m_enchantStones.TryGetValue(itemSeq, out item) ? item : null;
	}

	public List<ItemInstance> GetEnchantStones()
	{
		// Returns a new list of the stones, not the dictionary's own collection.
		return new List<ItemInstance>(m_enchantStones.Values);
	}

	/// <summary>With overwrite an owned stone of the same sequence is replaced, else it is kept.</summary>
	public void AddEnchantStoneFromInstance(ItemInstance instance, bool overwrite)
	{
		// Without overwrite, the entry already held for the sequence wins.
		if (overwrite || m_enchantStones.ContainsKey(instance.item_seq) == false)
			m_enchantStones[instance.item_seq] = instance;
	}

	public InventoryItem<ItemInfo, ItemInstance> GetClothesPackItem(long itemSeq)
	{
		InventoryItem<ItemInfo, ItemInstance> item;
		return m_clothesPacks.TryGetValue(itemSeq, out item) ? item : null;
	}

	public void AddClothesPackItemFromInstance(ItemInstance instance, bool overwrite)
	{
		// Without overwrite, the entry already held for the sequence wins.
		if (overwrite || m_clothesPacks.ContainsKey(instance.item_seq) == false)
			m_clothesPacks[instance.item_seq] = new InventoryItem<ItemInfo, ItemInstance>(Global_ItemTable.GetItemInfo(instance.item_index), instance);
	}

	/// <summary>Buffs are kept by item index: one instance per buff.</summary>
	public InventoryItem<BuffItemInfo, ItemInstance> GetBuffItem(int itemIndex)
	{
		InventoryItem<BuffItemInfo, ItemInstance> item;
		return m_buffs.TryGetValue(itemIndex, out item) ? item : null;
	}

	public void AddBuffItemFromInstance(ItemInstance instance, bool overwrite)
	{
		// Without overwrite, the buff already held for the index wins.
		if (overwrite || m_buffs.ContainsKey(instance.item_index) == false)
			m_buffs[instance.item_index] = new InventoryItem<BuffItemInfo, ItemInstance>(Global_BuffItemTable.GetBuffItemInfo(instance.item_index), instance);
	}

	/// <summary>Replaces the owned items of a kind with the list the server sent.</summary>
	public void SetItemList(eGlobal_ItemType itemType, List<ItemInstance> items)
	{
		// Only the kinds below are handled. Any other type leaves the inventory unchanged, and
		// enchant stones are never reset here.
		switch (itemType)
		{
		case eGlobal_ItemType.CLOTHES:
			// Clearing first drops the items the server no longer lists.
			m_clothes.Clear();
			// Each item is rebuilt as a clothes instance that carries only the index, sequence and
			// remaining count.
			foreach (ItemInstance item in items)
				AddClothesItemFromInstance(new Global_ClothesItemInstance { item_index = item.item_index, item_seq = item.item_seq, remain_count = item.remain_count });
			break;
		case eGlobal_ItemType.BASE_CLUB:
			m_baseClubs.Clear();
			foreach (ItemInstance item in items)
				AddBaseClubFromInstance(new Global_BaseClubItemInstance { item_index = item.item_index, item_seq = item.item_seq, remain_count = item.remain_count });
			break;
		case eGlobal_ItemType.CLOTHE_PACK:
			m_clothesPacks.Clear();
			// With overwrite, a sequence repeated in the list keeps its last entry.
			foreach (ItemInstance item in items)
				AddClothesPackItemFromInstance(item, true);
			break;
		case eGlobal_ItemType.CLUB_SKIN:
			m_clubSkins.Clear();
			foreach (ItemInstance item in items)
				AddClubSkinFromInstance(new Global_ClubSkinItemInstance { item_index = item.item_index, item_seq = item.item_seq, remain_count = item.remain_count }, false);
			break;
		case eGlobal_ItemType.BUFF:
			m_buffs.Clear();
			// With overwrite, a buff index repeated in the list keeps its last instance.
			foreach (ItemInstance item in items)
				AddBuffItemFromInstance(item, true);
			break;
		}
	}

	public List<long> GetPlayerClothesItems()
	{
		// Returns a copy of the keys.
		return new List<long>(m_clothes.Keys);
	}
}
