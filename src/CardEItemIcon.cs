/*
 * Represents one required material slot in the card evolution screen. SetInfo works out how many
 * of the needed item the player owns and which owned instance would be consumed, then shows
 * owned/required. The lookup depends on the reward type: gems read their own count, materials and
 * equip chips come from MaterialManager, and equips and cards are chosen from the player's
 * collections. The main UI reads itemID, itemMoney, itemHeroID and IsEnough from the slot, and a
 * click goes either to the callback given to SetInfo or to mainui.OnClickItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardEItemIcon : MonoBehaviour {

    public CardEvolutionUI mainui;

    public UILabel itemNum;
    public UICardICO icon;
    private UseMaterial _item;
    private int _nownum;
    private int _itemID;
    private int _itemMoney;
    public int _itemHeroID;
    /// <summary>
    /// Assigned only by the SetInfo overload that takes a callback; when it is non-null, it takes
    /// over clicks from mainui.
    /// </summary>
    private OnBack onBack;

    public int idx = -1;

    /// <summary>
    /// Equipment worn by the chosen card; CheckItemEquip sets each entry's HeroID to 0.
    /// </summary>
    private List<EquipCard> _useEquips = new List<EquipCard>();

    public UseMaterial item
    {
        get { return _item; }
    }
    public int nownum
    {
        get { return _nownum; }
        set
        {
            // Setting the count also refreshes the label, which reads _item, so _item must already
            // be set.
            _nownum = value;
            itemNum.text = _nownum + "/" + _item.Count;
        }
    }

    public int itemID
    {
        get { return _itemID; }
        set { _itemID = value; }
    }

    public int itemMoney
    {
        get { return _itemMoney; }
    }

    public int itemHeroID
    {
        get { return _itemHeroID; }
    }

    void OnClick()
    {
        if (onBack != null)
        {
            onBack();
            return;
        }
        // A hidden slot has _item set to null, so clicks on it are ignored.
        if (_item == null || mainui == null) return;

        mainui.OnClickItem(this);
    }

    public void Hide()
    {
		_item = null;
        icon.gameObject.SetActive(false);
        itemNum.text = string.Empty;
    }

    public void Show()
    {
        icon.gameObject.SetActive(true);
    }

    public void SetInfo(UseMaterial item, int idx)
    {
        this.idx = idx;
        // All derived values are reset here, so an unmatched type or an unowned item leaves the
        // count and id at 0 and IsEnough false.
        _itemID = 0;

        _item = item;
        _itemMoney = 0;
        _itemHeroID = 0;

        icon.Load(_item.UseData);

        _nownum = 0;
        _useEquips.Clear();
        switch (_item.Type)
        {
            #region 材料品阶相同，于材料背包去拿取
            case RewardType.Gem:
            {
                // The gem count comes from the UseData object itself; if UseData is not a Gem, the
                // count stays 0.
                Gem itemOne = _item.UseData as Gem;
                if (itemOne != null)
                {
                    _nownum = itemOne.Count;
                    _itemID = itemOne.ID;
                }
            }
                break;
            case RewardType.Material:
                {
                    CardMaterial itemOne = MaterialManager.GetMaterial(_item.ID);
                    if (itemOne != null)
                    {
                        _nownum = itemOne.Count;
                        _itemID = itemOne.ID;
                    }
                }
                break;
            case RewardType.EquipChip:
                {
                    CardMaterial itemOne = MaterialManager.GetEquipChip(_item.ID);
                    
                    if (itemOne != null)
                    {
                        _nownum = itemOne.Count;
                        _itemID = itemOne.ID;
                    }
                }
                break;
            #endregion
            case RewardType.Equip:
                {
                    List<EquipCard> allEquip = Global.GetInstance().equipcards.FindEquipByStaticID(_item.ID);
                    _nownum = allEquip.Count;
                    if (_nownum == 0) break;
                    EquipCard itemOne = null;
                    //空闲的副将，武器，强度最小的
                    foreach (var a in allEquip)
                    {
                        // Picks idle equipment first and, among pieces with the same idle state,
                        // the lowest StarNum; an idle 0-star piece ends the search. For example, a
                        // worn 2-star, an idle 3-star and an idle 1-star give the idle 1-star: the
                        // idle 3-star replaces the worn piece, and the 1-star then wins on stars.
                        if (itemOne == null || (!itemOne.isidle && a.isidle) || a.StarNum < itemOne.StarNum)
                        {
                            //优先用未装备武器如果一个可用的都没有就选用最低级别的已装备武器
                            if (itemOne != null && itemOne.isidle && !a.isidle)
                            {
                                continue;
                            }
                            itemOne = a;
                            if (itemOne.isidle && itemOne.StarNum == 0)
                                break;
                        }
                    }
                    _itemID = itemOne.ID;
                    // The upgrade silver and the current wearer are copied from the chosen piece.
                    _itemMoney = itemOne.AllUpStarMoney;
                    _itemHeroID = itemOne.HeroID;

                }
                break;
            case RewardType.Card:
                {
                    if (mainui != null)
                    {
                        // Only idle cards of this static ID are considered, filtered with the id
                        // list from mainui.GetItemIds(-1, true); without mainui the count stays 0.
                        List<RoleCard> allCard = Global.GetInstance().rolecards.FindIdleCardByStaticIDEx(mainui.GetItemIds(-1, true), _item.ID);
                        _nownum = allCard.Count;
                        if (_nownum == 0) break;

                        RoleCard itemOne = null;
                        foreach (var a in allCard)
                        {
                            // Picks the card with the lowest Level and stops early at level 0.
                            if (itemOne == null || a.Level < itemOne.Level)
                            {
                                itemOne = a;
                                if (itemOne.Level == 0)
                                    break;
                            }
                        }
                        _itemID = itemOne.ID;

                        // Reports the owned count back to the main UI and records the equipment
                        // the chosen card wears.
                        mainui.SetOtherItemNum(_item.ID, _nownum);
                        _useEquips = Global.GetInstance().equipcards.FindEquipListByCard(itemOne);
                    }
                }
                break;
        }
        itemNum.text = _nownum + "/" + _item.Count;
    }

    /// <summary>
    /// Shows the slot at index 0 with an optional click callback. onBack is only assigned here, so
    /// it stays in effect through later two-argument SetInfo calls.
    /// </summary>
    public void SetInfo(UseMaterial item, OnBack onBack = null)
    {
        this.onBack = onBack;
        SetInfo(item, 0);
    }

    /// <summary>
    /// Scales only the displayed requirement: a Count of 2 with count 3 shows owned/6, while
    /// IsEnough still compares against Count.
    /// </summary>
    public void UpUse(int count)
    {
        if (_item != null)
            itemNum.text = _nownum + "/" + (_item.Count * count);
    }

    /// <summary>
    /// Replaces the chosen card id and its equipment list without changing the owned count.
    /// </summary>
    public void SetCard(RoleCard card)
    {
        _itemID = card.ID;
        _useEquips = Global.GetInstance().equipcards.FindEquipListByCard(card);
    }

    public void CheckItemEquip()
    {
        foreach (var a in _useEquips)
        {
            a.HeroID = 0;
        }
    }

    public bool IsNull
    {
        get { return _item == null; }
    }

    /// <summary>
    /// Needs a resolved instance (id above 0) and at least Count owned; for example, 2 owned of 3
    /// needed gives false.
    /// </summary>
    public bool IsEnough
    {
        get
        {
            return (_item != null && _itemID > 0 && _nownum >= _item.Count);
        }
    }
}
