/*
 * The player's role cards, built on RoleCardList's dataList. LoadUserCard fetches them from the
 * server, Deserialize rebuilds the list and passes each card to RoleCardHelper.UpataCount, and the
 * main card is then copied onto the user. Deleting a card unequips its equipment. For formations 1
 * to 3 (flag), MakeNewFightCards builds a slot array around the friend slot, and UpdateLocation
 * writes the 1-based slots back into Location, Location2 or Location3 and asks the team UI to
 * refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserRoleCard : RoleCardList
{
    public void LoadUserCard(MonoBehaviour mono, OnFinish onfinish)
    {
        NetManager.GetUserCard(mono, delegate(NetReceive receive)
        {
            // On success the refresh flags are raised before the new data is read. On failure
            // dataList is left unchanged and onfinish gets false.
            if (receive.state == E_NetState.done)
            {
                RoleCardHelper.NeedRefreshAllE = true;
                RoleCardHelper.HasRefershWake = true;
                Deserialize(receive.body.listData);
                Global.GetInstance().user.maincard = maincard;
                onfinish(true);
            }
            else
            {
                onfinish(false);
            }
        }
        );
    }

    public override void Deserialize(List<object> jsondata)
    {
        // Always replaces the list. Null or empty input leaves an empty list, not null.
        dataList = new List<RoleCard>();
        if (jsondata != null && jsondata.Count > 0)
        {
            jsondata.ForEach(delegate(object jsonData)
            {
                RoleCard card = new RoleCard();
                card.Deserialize(new MiniJsonData(jsonData));
                RoleCardHelper.UpataCount(card,true,false);
                dataList.Add(card);
            });
        }
    }

    /// <summary>
    /// Each element is unboxed with (int), so elements must be boxed ints; other boxed number types
    /// throw InvalidCastException.
    /// </summary>
    public void DelCards(List<object> cards)
    {
        if (cards != null && cards.Count > 0)
        {
            foreach (object o in cards)
            {
                DelCards((int)o);
            }
        }
    }

    /// <summary>
    /// Acts on the first card with this ID; unknown IDs are ignored. Cards at or above
    /// GameConfigData.WakeQ also raise the wake refresh flag.
    /// </summary>
    private void DelCards(int id)
    {
        foreach (RoleCard card in dataList)
        {
            if (id == card.ID)
            {
                if (card.Quality >= GameConfigData.WakeQ)
                {//觉醒需刷新
                    RoleCardHelper.HasRefershWake = true;
                }
                RoleCardHelper.UpataCount(card, true, false);
                // The break is required, because DelCard removes the card from the list being
                // enumerated.
                DelCard(card,false);
                break;
            }
        }
    }

    /// <summary>
    /// Unlike the ID-based overload, this path calls neither UpataCount nor sets the wake flag. It
    /// only unequips and removes.
    /// </summary>
    public void DelCards(List<RoleCard> cards)
    {
        foreach (RoleCard card in cards)
        {
            DelCard(card,false);
        }
    }

    /// <summary>
    /// Every piece worn by the card gets HeroID 0 before the card is removed by reference. The
    /// equipment counters in UserEquipCard are not touched.
    /// </summary>
    public void DelCard(RoleCard card,bool bRefresh)
    {
        List<EquipCard> list = Global.GetInstance().equipcards.FindEquipListByCard(card);
        foreach (EquipCard equipCard in list)
        {
            equipCard.HeroID = 0;
            //通知装备HeroCard属性消失
        }
        dataList.Remove(card);
    }

    public RoleCard FindCard(int id)
    {
        foreach (RoleCard card in dataList)
        {
            if (card.ID == id)
            {
                return card;
            }
        }
        return null;
    }

    public List<RoleCard> FindCardByStaticID(int id)
    {
        return RoleCardHelper.FindCardByStaticID(dataList, id);
    }

    public List<RoleCard> FindCardByStaticIDEx(int id,int staticid)
    {
        return RoleCardHelper.FindCardByStaticIDEx(dataList, id,staticid);
    }

    public List<RoleCard> FindCardByStaticIDEx(List<int> ids, int staticid)
    {
        return RoleCardHelper.FindCardByStaticIDEx(dataList, ids, staticid);
    }

    public List<RoleCard> FindIdleCardByStaticIDEx(int id, int staticid)
    {
        return RoleCardHelper.FindIdleCardByStaticIDEx(dataList, id, staticid);
    }

    public List<RoleCard> FindIdleCardByStaticIDEx(List<int> ids, int staticid)
    {
        return RoleCardHelper.FindIdleCardByStaticIDEx(dataList, ids, staticid);
    }

    public List<RoleCard> SortCardList(CardSortType type)
    {
        return RoleCardHelper.SortCardList(this, type);
    }

    public List<RoleCard> SortIdleCardList(CardSortType type)
    {
        return RoleCardHelper.SortCardList(this, true, type);
    }

    public RoleCard[] GetFightCards(bool hasmaincard,int flag)
    {
        return RoleCardHelper.GetFightCards(this, hasmaincard,flag);
    }

    public List<RoleCard> GetFightCardList(bool hasmaincard, int flag)
    {
        return RoleCardHelper.GetFightCardList(this, hasmaincard, flag);
    }

    private RoleCard _maincard;
    /// <summary>
    /// A value stored through the setter takes priority. Otherwise the getter returns the first
    /// card in list order flagged isMainCard, or null.
    /// </summary>
    public RoleCard maincard
    {
        get
        {
            if (_maincard != null)
            {
                return _maincard;
            }
            foreach (RoleCard card in dataList)
            {
                if (card.isMainCard)
                {
                    return card;
                }
            }
            return null;
        }
        set
        {
            _maincard = value;
        }
    }

    /// <summary>
    /// 用新的替换旧有序方式
    /// </summary>
    /// <param name="newcards"></param>
    public RoleCard[] MakeNewFightCards(List<RoleCard> newcards, int flag)
    {
        // More than six candidates, or no main card among them, makes the method return null.
        if (newcards.Count > 6)
        {
            return null;
        }
        RoleCard[] cards = new RoleCard[RoleCardHelper.MAX_FIGHT_CARD];
        List<RoleCard> list = new List<RoleCard>();
        bool hasMainCard = false;
        foreach (RoleCard card in newcards)
        {
            if (card.isMainCard)
            {
                hasMainCard = true;
            }
            // Cards already in formation flag keep their stored slot for that formation. The rest
            // are placed afterwards into free slots.
            if (card.IsFight(flag))
            {
                switch (flag)
                { 
                    case 1:
                        cards[card.fightLocation] = card;
                        break;
                    case 2:
                        cards[card.fightLocation2] = card;
                        break;
                    case 3:
                        cards[card.fightLocation3] = card;
                        break;
                }
            }
            else
            {
                list.Add(card);
            }
        }

        if (!hasMainCard)
        {
            return null;
        }

        foreach (RoleCard card in list)
        {
            AddCardInCards(card, cards);
        }
        // friendLocation is 1-based, and 0 means no friend slot. For example, with friendLocation
        // 2, cards[1] taken by a kept card and cards[3] the first empty slot, friendLocation
        // becomes 4. If no slot is empty, it stays as it is.
        if (Global.GetInstance().user.friendLocation > 0 && cards[Global.GetInstance().user.friendLocation - 1] != null)
        {
            for (int i = 0, count = cards.Length; i < count; ++i)
            {
                if (cards[i] == null)
                {
                    Global.GetInstance().user.friendLocation = i + 1;
                    break;
                }
            }
        }

        return cards;
    }

    /// <summary>
    /// Fills the first empty slot other than the friend's. When every other slot is taken, the card
    /// is not placed.
    /// </summary>
    void AddCardInCards(RoleCard card, RoleCard[] cards)
    {
        for (int i = 0; i < cards.Length; ++i)
        {
            if (i == Global.GetInstance().user.friendLocation - 1)
            {
                continue;
            }
            if (cards[i] == null)
            {
                cards[i] = card;
                return;
            }
        }
    }

    /// <summary>
    /// First resets the chosen location field to 0 on every owned card, then sets it to the 1-based
    /// array index for cards matched by ID. A flag outside 1..3 changes no card but still sends the
    /// UI refresh.
    /// </summary>
    public void UpdateLocation(RoleCard[] cardlist,int flag)
    {
        switch (flag)
        { 
            case 1:
                foreach (RoleCard card in this.dataList)
                {
                    card.Location = 0;
                }

                for (int i = 0; i < cardlist.Length; ++i)
                {
                    RoleCard c1 = cardlist[i];
                    if (c1 == null)
                    {
                        continue;
                    }
                    foreach (RoleCard card in this.dataList)
                    {
                        if (c1.ID == card.ID)
                        {
                            card.Location = i + 1;
                            break;
                        }
                    }
                }
                break;
            case 2:
                foreach (RoleCard card in this.dataList)
                {
                    card.Location2 = 0;
                }

                for (int i = 0; i < cardlist.Length; ++i)
                {
                    RoleCard c1 = cardlist[i];
                    if (c1 == null)
                    {
                        continue;
                    }
                    foreach (RoleCard card in this.dataList)
                    {
                        if (c1.ID == card.ID)
                        {
                            card.Location2 = i + 1;
                            break;
                        }
                    }
                }
                break;
            case 3:
                foreach (RoleCard card in this.dataList)
                {
                    card.Location3 = 0;
                }

                for (int i = 0; i < cardlist.Length; ++i)
                {
                    RoleCard c1 = cardlist[i];
                    if (c1 == null)
                    {
                        continue;
                    }
                    foreach (RoleCard card in this.dataList)
                    {
                        if (c1.ID == card.ID)
                        {
                            card.Location3 = i + 1;
                            break;
                        }
                    }
                }
                break;
        }

        UIBaseMgr.GetInstance().SendUIEvent("UserTeamUI", "Refresh", null);
    }

    public void AddCard(RoleCard card)
    {
        this.dataList.Add(card);
    }

    public bool IsMeCard(RoleCard rolecard)
    {
        if (dataList == null)
        {
            return false;
        }
        foreach (RoleCard card in this.dataList)
        {
            // Compares by reference. The overload below compares by ID.
            if (card == rolecard)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsMeCard(int id)
    {
        if (dataList == null)
        {
            return false;
        }
        foreach (RoleCard card in this.dataList)
        {
            if (card.ID == id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 查找英雄阵营
    /// </summary>
    /// <param name="GroupID"></param>
    /// <returns></returns>
    public bool FindGroupID(int GroupID)
    {
        foreach (RoleCard card in this.dataList)
        {
            if (card.TypeID == GroupID)
            {
                return true;
            }
        }
        return false;
    }
}
