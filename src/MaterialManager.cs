/*
 * Holds the player's materials, chests, gems and card and equip chips in one lazily created shared
 * instance, which static methods load, look up, update and sort. LoadNetData and LoadNetChip clear
 * lists, fetch data through NetManager, and turn each JSON entry into an item by its reward code.
 * Each item goes to the matching Add method, and the finish callback runs afterwards. Up methods
 * overwrite counts by instance ID, drop an item at count zero, and raise RoleCardHelper refresh
 * flags for some static IDs. Sorting passes the sort type and the universal chip count to the
 * comparers through static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaterialManager
{
	/// <summary>
	/// Set once a chip request succeeds; until then GetChipsCount reports zero.
	/// </summary>
	public static bool		isLoad;
	/// <summary>
	/// These lists are filled only through the Add methods and emptied by the loaders or by an
	/// update to count zero.
	/// </summary>
	public List<CardMaterial> EquipChips = new List<CardMaterial>();
	public List<CardMaterial> CardChips = new List<CardMaterial>();
	public List<CardMaterial> CardMaterials = new List<CardMaterial>();
	public List<CardMaterial> Chests = new List<CardMaterial>();
	public List<Gem> Gems = new List<Gem>();
	/// <summary>
	/// The comparers take only two items, so SortCardList stores the chosen order here just before
	/// calling List.Sort.
	/// </summary>
	static CardSortType _softtype;
	/// <summary>
	/// Universal chip count for the side being sorted, passed to CanSynthe in the Def ordering.
	/// </summary>
	static int _univChipCount;

	public MaterialManager()
	{
	}

	/// <summary>
	/// Static accessors read this field directly, so GetInstance or a loader must have run first or
	/// they dereference null.
	/// </summary>
	static MaterialManager _impl = null;

	public static MaterialManager GetInstance()
	{
		if (_impl == null)
		{
			_impl = new MaterialManager();

		}
		return _impl;
	}

	public static void LoadNetData(MonoBehaviour mono, OnFinish onBack)
	{
		// Creates the instance before its lists are cleared below.
		GetInstance();
		// Equipment, materials, chests and gems are emptied before the request is sent, so after a
		// failed request they stay empty; chips are left alone here.
		List<EquipCard> equips = Global.GetInstance().equipcards.dataList;
		if (equips != null)
			equips.Clear();
		if (_impl.CardMaterials != null)
		{
			_impl.CardMaterials.Clear();
		}
		if (_impl.Chests != null)
		{
			_impl.Chests.Clear();
		}
		if (_impl.Gems != null)
		{
			_impl.Gems.Clear();
		}
		NetManager.GetMaterial(mono, delegate(NetReceive receive)
		{
			if (receive.isComplate)
			{
				if (receive.body.listData != null && receive.body.listData.Count > 0)
				{
					receive.body.listData.ForEach(delegate(object jsonstr)
					{
						MiniJsonData item_data = new MiniJsonData(jsonstr);
						// The "ic" field holds the reward code that picks the target collection;
						// entries of any type not listed here are skipped.
						RewardType type = RewardCode.GetRewardType((string)item_data["ic"]);
						switch (type)
						{
							case RewardType.Equip:
							{
								EquipCard equip = new EquipCard();
								equip.UpDataDeserialize(item_data);
								Global.GetInstance().equipcards.AddEquip(equip);
								break;
							}
							case RewardType.Material:
							{
								CardMaterial material = new CardMaterial();
								material.Deserialize(item_data);
								MaterialManager.AddMaterial(material);
								break;
							}
							case RewardType.Chest:
							{
								CardMaterial chest = new CardMaterial();
								chest.ChestDeserialize(item_data);
								MaterialManager.AddChests(chest);
								break;
							}
							case RewardType.Gem:
							{
								Gem gem = new Gem();
								gem.Deserialize(item_data);
								MaterialManager.AddGems(gem);
								break;
							}
						}
					});

					// Runs only when at least one entry arrived, after all equipment has been
					// added.
					UserEquipCard.CKUpEquip();
				}


				// Reports success even when the response held no entries.
				onBack(true);
			}
			else
			{
				onBack(false);
			}

		});
	}

	public static void LoadNetChip(MonoBehaviour mono, OnFinish onBack)
	{
		GetInstance();
		NetManager.GetChips(mono, delegate(NetReceive receive)
		{
			if (receive.isComplate)
			{
				// Marks chips as loaded on any successful request, even one with no entries.
				isLoad = true;

				if (receive.body.listData != null && receive.body.listData.Count > 0)
				{
					// Chip lists are cleared only when the response carries entries, so an empty
					// response keeps earlier chips.
					if (_impl.CardChips != null)
					{
						_impl.CardChips.Clear();
					}
					if (_impl.EquipChips != null)
					{
						_impl.EquipChips.Clear();
					}
					receive.body.listData.ForEach(delegate(object jsonstr)
					{
						MiniJsonData item_data = new MiniJsonData(jsonstr);
						RewardType type = RewardCode.GetRewardType((string)item_data["ic"]);
						switch (type)
						{
							case RewardType.EquipChip:
							{
								CardMaterial material = new CardMaterial();
								material.Deserialize(item_data);
								MaterialManager.AddEquipChip(material);
								break;
							}
							case RewardType.CardChip:
							{
								CardMaterial material = new CardMaterial();
								material.Deserialize(item_data);
								MaterialManager.AddCardChip(material);
								break;
							}
						}
					});
				}

				onBack(true);
			}
			else
			{
				onBack(false);
			}

		});
	}

	/// <summary>
	/// Returns a new list of the gems whose CanSyn check passes; the stored list is unchanged.
	/// </summary>
	public List<Gem> GetCanSynGem()
	{
        List<Gem> temp = new List<Gem>();
		foreach (Gem gem in Gems)
		{
			if (gem.CanSyn())
			{
				temp.Add(gem);
			}
		}
        return temp;
	}

    /// <summary>
    /// Gems with a nonzero count are returned as CardMaterial, so Gem must derive from it; the
    /// count found is logged.
    /// </summary>
    public List<CardMaterial> GetGems()
    {
        List<CardMaterial> temp = new List<CardMaterial>();
        foreach (Gem gem in Gems)
        {
			if (gem.Count != 0)
            	temp.Add(gem);
        }
		Debug.LogWarning(temp.Count);
        return temp;
    }


	/// <summary>
    /// To get specific material by ID.
    /// </summary>
    /// <param name="ID"> the material ID. </param>
	public static CardMaterial GetMaterial(int ID)
	{
		// Searches by StaticID, not instance ID.
		return GetMaterial(ID, _impl.CardMaterials);
	}

	public static CardMaterial GetCardChip(int ID)
	{
		return GetMaterial(ID, _impl.CardChips);
	}

	public static CardMaterial GetEquipChip(int ID)
	{
		return GetMaterial(ID, _impl.EquipChips);
	}

    /// <summary>
    /// By type to find material, cardchip or equipchip.
    /// </summary>
    /// <param name="ID"> the material ID. </param>
	public static CardMaterial GetMByType(int ID, RewardType Type)
	{
		// Only these three types have a lookup; any other type, such as Chest or Gem, returns
		// null.
		switch (Type)
		{
			case RewardType.Material:
				return GetMaterial(ID);
			case RewardType.CardChip:
				return GetCardChip(ID);
			case RewardType.EquipChip:
				return GetEquipChip(ID);
		}
		return null;
	}

    /// <summary>
    /// Gets the material.
    /// </summary>
    /// <returns>The material.</returns>
    /// <param name="ID">ID.</param>
    /// <param name="Materials">Materials.</param>
	public static CardMaterial GetMaterial(int ID, List<CardMaterial> Materials)
	{
		// Linear scan returning the first item whose StaticID equals ID, so a repeated StaticID
		// hides later entries; null when none match.
		if (Materials.Count > 0)
		{
			foreach (CardMaterial material in Materials)
			{
				if (material.StaticID == ID)
				{
					return material;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns a new list with materials first and chests after; the items themselves are shared
	/// with the stored lists.
	/// </summary>
	public static List<CardMaterial> GetAllMaterial()
	{
		List<CardMaterial> tempmaterial = new List<CardMaterial>();
		if (_impl.CardMaterials != null)
		{
			tempmaterial.AddRange(_impl.CardMaterials);
		}
		if (_impl.Chests != null)
		{
			tempmaterial.AddRange(_impl.Chests);
		}
		return tempmaterial;
	}

    /// <summary>
    /// To get total CardChip count.
    /// </summary>
	public static int GetChipsCount()
	{
		// With 3 card chips and 2 equip chips loaded this returns 5.
		if (isLoad)
		{
			int count = _impl.CardChips.Count + _impl.EquipChips.Count;
			return count;
		}
		else
			return 0;
	}

	/// <summary>
	/// Returns the stored list itself, not a copy, so sorting or editing it changes the manager's
	/// data.
	/// </summary>
	public static List<CardMaterial> GetChips(bool hasCard)
	{
		if (hasCard)
		{
			return _impl.CardChips;
		}
		else
		{
			return _impl.EquipChips;
		}
	}

    /// <summary>
    /// Add CardMaterial
    /// </summary>
    /// <param name="addMaterial"> need add material. </param>
	public static void AddMaterial(CardMaterial addMaterial)
	{
		// Refresh flags are raised from the item's StaticID before it is stored.
		WakeCK(addMaterial.StaticID);
		RefershEQ(addMaterial);
		AddMaterial<CardMaterial>(addMaterial, _impl.CardMaterials);
	}

	public static void AddCardChip(CardMaterial addMaterial)
	{
		AddMaterial<CardMaterial>(addMaterial, _impl.CardChips);
	}

	public static void AddEquipChip(CardMaterial addMaterial)
	{
		AddMaterial<CardMaterial>(addMaterial, _impl.EquipChips);
	}

	public static void AddChests(CardMaterial addMaterial)
	{
		AddMaterial<CardMaterial>(addMaterial, _impl.Chests);
	}

	public static void AddGems(Gem addGem)
	{
		AddMaterial<Gem>(addGem, _impl.Gems);
	}

	/// <summary>
	/// Adds the material.
	/// </summary>
	/// <param name="addMaterial">Add material.</param>
	/// <param name="Materials">Materials.</param>
	private static void AddMaterial<T>(T addMaterial, List<T> Materials)
	{
		if (Materials == null)
		{
			Materials = new List<T>();
		}
		// Appends without looking for an existing entry, so adding the same ID twice gives two
		// entries.
		Materials.Add(addMaterial);
	}

	/// <summary>
	/// Gets the card or equip universal chip.
	/// </summary>
	/// <returns>The universal chip.</returns>
	public static CardMaterial GetUnivChip(bool isCard)
	{
		// The universal chip is looked up in CardMaterials, not the chip lists, by a fixed
		// StaticID for each side; null if absent.
		int univID;
		if (isCard)
		{
			univID = 810005;
		}
		else
		{
			univID = 810006;
		}
		foreach (CardMaterial material in _impl.CardMaterials)
		{
			if (univID == material.StaticID)
			{
				return material;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the count of a fixed key item for the chosen side from CardMaterials, or 0 if it is
	/// absent.
	/// </summary>
	public static int GetKeyChip(bool isCard)
	{
		int TicketID;
		if (isCard)
		{
			TicketID = 810003;
		}
		else
		{
			TicketID = 810002;
		}
		foreach (CardMaterial material in _impl.CardMaterials)
		{
			if (TicketID == material.StaticID)
			{
				return material.Count;
			}
		}
		return 0;
	}

    /// <summary>
    /// Update the materials.
    /// </summary>
    /// <param name="materialID">Find Material ID.</param>
    /// <param name="count">Materials count.</param>
	public static void UpMaterial(int materialID, int count)
	{
		UpDataMaterial(materialID, count, _impl.CardMaterials);
	}

	/// <summary>
	/// Refersh equip card.
	/// </summary>
	/// <param name="material">Equip chip</param>
	private static void RefershEQ(CardMaterial material)
	{
		// Each of two fixed StaticIDs triggers its own RoleCardHelper refresh.
		if (material.StaticID == 810004)
		{
			RoleCardHelper.NeedRefreshME = true;
		}
		if(material.StaticID == 810007)
		{
			RoleCardHelper.SetPurpleRefresh();
		}

	}
	public static void WakeCK(int materialID)
	{
		// Both bounds are exclusive: 840001 to 849999 set the flag, while 840000 and 850000 do
		// not.
		if (materialID > 840000 && materialID < 850000)
		{
			RoleCardHelper.HasRefershWake = true;
		}
	}

    /// <summary>
    /// Update CardChip.
    /// </summary>
    /// <param name="materialID">Find CardChip ID.</param>
    /// <param name="count">CardChip count.</param>
	public static void UpCardChip(int materialID, int count)
	{
		UpDataMaterial(materialID, count, _impl.CardChips);
	}

	/// <summary>
	/// Update EquipChip.
	/// </summary>
	/// <param name="materialID">Find EquipChip ID.</param>
	/// <param name="count">EquipChip count.</param>
	public static void UpEquipChip(int materialID, int count)
	{
		UpDataMaterial(materialID, count, _impl.EquipChips);
	}

	public static void UpChests(int materialID, int count)
	{
		UpDataMaterial(materialID, count, _impl.Chests);
	}

	public static void UpGems(int gemID, int count)
	{
		UpDataGem(gemID, count, _impl.Gems);
	}

    /// <summary>
    /// Update the materials.
    /// </summary>
    /// <param name="materialID">Find Material ID.</param>
    /// <param name="count">Materials count.</param>
	private static void UpDataMaterial(int materialID, int count, List<CardMaterial> Materials)
	{
		// Matches on instance ID, unlike the lookups, which use StaticID.
		if (Materials != null && Materials.Count > 0)
		{
			foreach (CardMaterial material in Materials)
			{
				if (material.ID == materialID)
				{
					WakeCK(material.StaticID);
					// A count of zero removes the entry and returns at once, so the loop never
					// continues over the changed list. Any other count replaces the stored count
					// rather than adding to it.
					if (count == 0)
					{
						Materials.Remove(material);
						return;
					}
					material.Count = count;
					// Matching goes on after an update, so every entry with this ID receives the
					// new count.
					RefershEQ(material);
				}
			}
		}

	}

	/// <summary>
	/// Same rules as UpDataMaterial, but without the wake or refresh hooks.
	/// </summary>
	private static void UpDataGem(int gemID, int count, List<Gem> gems)
	{
		if (gems != null && gems.Count > 0)
		{
			foreach (Gem gem in gems)
			{
				if (gem.ID == gemID)
				{
					if (count == 0)
					{
						gems.Remove(gem);
						return;
					}
					gem.Count = count;
				}
			}
		}

	}

    /// <summary>
    /// To be sorted by card list.
    /// </summary>
    /// <param name="cardlist"> the card list. </param>
    /// <param name="type">sort type by button</param>
	public static void SortCardList(List<CardMaterial> cardlist, bool isCard, CardSortType type)
	{
		// An empty list skips the universal chip lookup and the sort.
		if (cardlist.Count == 0)
		{
			return;
		}
		CardMaterial material = GetUnivChip(isCard);
		_univChipCount = material != null ? material.Count : 0;
		_softtype = type;
		// List.Sort is not stable, so items that compare equal may change order.
		cardlist.Sort(SortCard);
	}

    /// <summary>
    /// According to the display order sort list.
    /// </summary>
    /// <param name="rc1">Rc1.</param>
    /// <param name="rc2">Rc2.</param>
	private static int SortCard(CardMaterial rc1, CardMaterial rc2)
	{
		// Quality sorts ascending and ReverseQuality descending. ID sorts ascending and ReverseID
		// descending. Equal IDs and unlisted types fall through to 0.
		switch (_softtype)
		{
			case CardSortType.Quality:
				if (rc1.Quality > rc2.Quality)
				{
					return 1;
				}
				else if (rc1.Quality < rc2.Quality)
				{
					return -1;
				}
				else
				{
					return 0;

				}
			case CardSortType.ReverseQuality:
				if (rc1.Quality < rc2.Quality)
				{
					return 1;
				}
				else if (rc1.Quality > rc2.Quality)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			case CardSortType.ReverseID:
				if (rc1.ID < rc2.ID)
				{
					return 1;
				}
				else if (rc1.ID > rc2.ID)
				{
					return -1;
				}
				break;
			case CardSortType.ID:
				if (rc1.ID < rc2.ID)
				{
					return -1;
				}
				else if (rc1.ID > rc2.ID)
				{
					return 1;
				}
				break;
			// Def orders by Type ascending. Within a Type, items passing CanSynthe() come first,
			// ordered by quality and then count from high to low, then by ID ascending.
			case CardSortType.Def:
				if (rc1.Type < rc2.Type)
				{
					return -1;
				}
				else if (rc1.Type > rc2.Type)
				{
					return 1;
				}
				else
				if (rc1.CanSynthe() && !rc2.CanSynthe())
				{
					return -1;
				}
				else if (!rc1.CanSynthe() && rc2.CanSynthe())
				{
					return 1;
				}
				else if (rc1.CanSynthe() && rc2.CanSynthe())
				{
					if (rc1.Quality > rc2.Quality)
					{
						return -1;
					}
					else if (rc1.Quality < rc2.Quality)
					{
						return 1;
					}
					else
					if (rc1.Count > rc2.Count)
					{
						return -1;
					}
					else if (rc1.Count < rc2.Count)
					{
						return 1;
					}
					else
					if (rc1.ID > rc2.ID)
					{
						return 1;
					}
					else if (rc1.ID < rc2.ID)
					{
						return -1;
					}
				}

				// Next, items that pass CanSynthe with the cached universal chip count come first.
				// These are ordered by quality descending, then lower NeedSynthe first, then ID
				// ascending.
				if (rc1.CanSynthe(_univChipCount) && !rc2.CanSynthe(_univChipCount))
				{
					return -1;
				}
				else if (!rc1.CanSynthe(_univChipCount) && rc2.CanSynthe(_univChipCount))
				{
					return 1;
				}
				else if (rc1.CanSynthe(_univChipCount) && rc2.CanSynthe(_univChipCount))
				{
					if (rc1.Quality > rc2.Quality)
					{
						return -1;
					}
					else if (rc1.Quality < rc2.Quality)
					{
						return 1;
					}
					else
					if (rc1.NeedSynthe() < rc2.NeedSynthe())
					{
						return -1;
					}
					else if (rc1.NeedSynthe() > rc2.NeedSynthe())
					{
						return 1;
					}
					else
					if (rc1.ID > rc2.ID)
					{
						return 1;
					}
					else if (rc1.ID < rc2.ID)
					{
						return -1;
					}
				}

				// Remaining pairs order by quality descending, then count descending, then ID
				// ascending. For example, with equal Type and neither item synthesizable, Quality
				// 3 against Quality 2 returns -1, so the Quality 3 item comes first.
				if (rc1.Quality > rc2.Quality)
				{
					return -1;
				}
				else if (rc1.Quality < rc2.Quality)
				{
					return 1;
				}
				else
				if (rc1.Count > rc2.Count)
				{
					return -1;
				}
				else if (rc1.Count < rc2.Count)
				{
					return 1;
				}
				else
				if (rc1.ID > rc2.ID)
				{
					return 1;
				}
				else if (rc1.ID < rc2.ID)
				{
					return -1;
				}
				break;
		}
		return 0;
	}

	/// <summary>
	/// Gem overload stores only the sort type; no universal chip count is needed.
	/// </summary>
	public static void SortCardList(List<Gem> cardlist, CardSortType type)
	{
		if (cardlist.Count == 0)
		{
			return;
		}
		_softtype = type;
		cardlist.Sort(SortCard);
	}

	private static int SortCard(Gem rc1, Gem rc2)
	{
		// Quality and ReverseQuality compare gemType and then Level, ascending or descending. Lv
		// puts the higher Level and then the higher Count first, and ReverseLv does the opposite.
		switch (_softtype)
		{
			case CardSortType.Quality:
				if (rc1.gemType > rc2.gemType)
				{
					return 1;
				}
				else if (rc1.gemType < rc2.gemType)
				{
					return -1;
				}
				else
				if (rc1.Level > rc2.Level)
				{
					return 1;
				}
				else if (rc1.Level < rc2.Level)
				{
					return -1;
				}
				break;
			case CardSortType.ReverseQuality:
				if (rc1.gemType < rc2.gemType)
				{
					return 1;
				}
				else if (rc1.gemType > rc2.gemType)
				{
					return -1;
				}
				else
				if (rc1.Level < rc2.Level)
				{
					return 1;
				}
				else if (rc1.Level > rc2.Level)
				{
					return -1;
				}
				break;
			case CardSortType.Lv:
				if (rc1.Level < rc2.Level)
				{
					return 1;
				}
				else if (rc1.Level > rc2.Level)
				{
					return -1;
				}
				else
				if (rc1.Count < rc2.Count)
				{
					return 1;
				}
				else if (rc1.Count > rc2.Count)
				{
					return -1;
				}
				break;
			case CardSortType.ReverseLv:
				if (rc1.Level > rc2.Level)
				{
					return 1;
				}
				else if (rc1.Level < rc2.Level)
				{
					return -1;
				}
				else
				if (rc1.Count > rc2.Count)
				{
					return 1;
				}
				else if (rc1.Count < rc2.Count)
				{
					return -1;
				}
				break;
			case CardSortType.ID:
				if (rc1.ID < rc2.ID)
				{
					return -1;
				}
				else if (rc1.ID > rc2.ID)
				{
					return 1;
				}
				break;
			case CardSortType.ReverseID:
				if (rc1.ID > rc2.ID)
				{
					return -1;
				}
				else if (rc1.ID < rc2.ID)
				{
					return 1;
				}
				break;
			// Def orders by gemType ascending, then higher Count first, then Level ascending.
			// ReverseDef orders by Count ascending, then gemType ascending.
			case CardSortType.Def:
				if (rc1.gemType > rc2.gemType)
				{
					return 1;
				}
				else if (rc1.gemType < rc2.gemType)
				{
					return -1;
				}
				else
				if (rc1.Count < rc2.Count)
				{
					return 1;
				}
				else if (rc1.Count > rc2.Count)
				{
					return -1;
				}
				else
				if (rc1.Level > rc2.Level)
				{
					return 1;
				}
				else if (rc1.Level < rc2.Level)
				{
					return -1;
				}
				break;
			case CardSortType.ReverseDef:
				if (rc1.Count > rc2.Count)
				{
					return 1;
				}
				else if (rc1.Count < rc2.Count)
				{
					return -1;
				}
				else
				if (rc1.gemType < rc2.gemType)
				{
					return -1;
				}
				else if (rc1.gemType > rc2.gemType)
				{
					return 1;
				}
				break;
			// InGem orders by gemType ascending, then higher Level first. Full ties and unlisted
			// types return 0.
			case CardSortType.InGem:
				if (rc1.gemType > rc2.gemType)
				{
					return 1;
				}
				else if (rc1.gemType < rc2.gemType)
				{
					return -1;
				}
				else
				if (rc1.Level < rc2.Level)
				{
					return 1;
				}
				else if (rc1.Level > rc2.Level)
				{
					return -1;
				}
				break;
		}
		return 0;
	}
}
