/*
 * Lets the player arrange a guild battle lineup in a fixed row of slot widgets. Cards are added to
 * or removed from slots and swapped by drag and drop. When the fight button is pressed, the lineup
 * and the formation chosen in selectMatrixUI are sent to GuildBattleTeamMgr. Opening first makes
 * sure the friend list and the team manager's data are loaded, and each time the object is enabled
 * InitCards rebuilds the slots from GuildBattleTeamMgr.FightList. The _doSortTeam flag, set by
 * every add, removal or swap, decides whether OnFight must upload before closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildTeamSortUI :UITabControl
{
    public UIBG bg;
    public List<GuildTeamSortCardCog> cardShowList;
    public List<UIDragDropItemEx> cardDragList;
    public GameObject clickFight;
    public GuildTeamSelectMatrixUI selectMatrixUI;
    public GuildTeamSelectCardUI selectCardUI;
    public GuildTeamSelectMemberUI selectMemberUI;
    public UILabel intimacyShow;
    public UILabel intimacyAddShow;
    public OnBack OnBack;
    public GuildWarMainUI guildWarMainUI;
    public UILabel fightCountText;

    /// <summary>
    /// Length of the array that fightCards builds and the number of slots InitCards fills; slot
    /// index i maps straight to array index i.
    /// </summary>
    const int MaxUseCard = 10;

    protected override void Awake ()
    {
        base.Awake();
        // Every drag item reports its drop through OnDragDropContainer, which performs the slot
        // swaps.
        foreach(UIDragDropItemEx drag in cardDragList)
        {
            drag.onDragDropContainer = OnDragDropContainer;
        }
        UIEventListener.Get(clickFight).onClick = OnFight;
        InitBG();
    }

    private void InitBG()
    {
        bg.downLeft.SetActive(true);
        bg.downRight.SetActive(false);
    }

    /// <summary>
    /// Set by AddFightCard, DecFightCard and every completed swap; cleared only when the screen is
    /// reopened through OnTryOpen.
    /// </summary>
    protected bool _doSortTeam = false;

    protected virtual void OnFight(GameObject obj)
    {
        // Uploads only when the lineup or formation changed. The screen closes and OnBack fires
        // only after the server reports success, so a failed upload leaves the screen open.
        if(_doSortTeam || selectMatrixUI.doChgMatrix)
        {
            GuildBattleTeamMgr.UpdateBattleFormation(fightCards,selectMatrixUI.matrixMethodId,(isok)=>{
                if(isok)
                {
                    if(OnBack != null)
                    {
                        OnBack();
                    }
                    SetShow(false);
                }
            });
        }
        else
        {
            if(OnBack != null)
            {
                OnBack();
            }
            SetShow(false);
        }
    }

    /// <summary>
    /// Returns true when the card was placed. A non-player card is refused if another non-player
    /// card with the same TypeID sits in any slot, locked ones included. Example: slots are [P,
    /// null (locked), X, null] and a new non-player card Y arrives. The loop skips slot 1, counts X
    /// so count is 1, and sets waiting to 3, so Y goes into slot 3 if 1 is below MAX_CARD_COUNT.
    /// </summary>
    public bool AddFightCard(GuildBattleCard card)
    {
        if(!card.IsPlayer)
        {
            for(int i =0; i<cardShowList.Count;i++)
            {
                GuildBattleCard showCard = cardShowList[i].card;
                if(showCard != null && !showCard.IsPlayer)
                {
                    if(card.Card.TypeID == showCard.Card.TypeID)
                    {
                        UIAlter.ShowInfo("相同神将不能重复上阵");
                        return false;
                    }
                }
            }
        }

        // count tallies cards of the same kind (player or not) in unlocked slots only; waiting is
        // the first empty unlocked slot, or -1 when none is left.
        int count = 0;
        int waiting = -1;
        for(int i =0;i< cardShowList.Count;i++)
        {
            if(cardShowList[i].locked)
            {
                continue;
            }
            GuildBattleCard showCard = cardShowList[i].card;
            if(showCard == null && waiting == -1)
            {
                waiting = i;
            }
            if(showCard != null && showCard.IsPlayer == card.IsPlayer)
            {
                count++;
            }
        }
        // waiting must be set, so any empty unlocked slot, slot 0 included, can receive the
        // card here.
        if(waiting >= 0)
        {   
            // Caps per kind: 8 player cards, 4 non-player cards; RefreshFightCount shows the
            // non-player cap.
            if((count < (card.IsPlayer?GuildBattleTeamMgr.MAX_MEMBER_COUNT:GuildBattleTeamMgr.MAX_CARD_COUNT)))
            {
                cardShowList[waiting].SetInfo(card);
                
                // Only occupied slots get the drag handler, so the new card's icon becomes
                // draggable; DecFightCard detaches it again.
                UIEventListener.Get(cardShowList[waiting].cardIco.gameObject).onDrag = OnDrag;
                _doSortTeam = true;
                Refresh();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Finds the slot by reference equality, empties it and detaches its drag handler; returns
    /// false if the card is not in any slot.
    /// </summary>
    public bool DecFightCard(GuildBattleCard card)
    {
        for(int i =0;i < cardShowList.Count;i++)
        {
            GuildBattleCard showCard = cardShowList[i].card;
            if(showCard != null && showCard == card)
            {
                cardShowList[i].SetInfo(null);

                UIEventListener.Get(cardShowList[i].cardIco.gameObject).onDrag = null;
                _doSortTeam = true;
                Refresh();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Reference check across all slots, locked ones included.
    /// </summary>
    public bool IsFight(GuildBattleCard card)
    {
        for(int i =0;i < cardShowList.Count;i++)
        {
            GuildBattleCard showCard = cardShowList[i].card;
            if(showCard != null && showCard == card)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Builds a new array on each call. Empty slots stay null so each card keeps its slot position;
    /// for example, cards in slots 0 and 3 give an array of 10 with nulls at 1, 2 and 4 to 9.
    /// </summary>
    public GuildBattleCard[] fightCards
    {
        get{
            GuildBattleCard[] temp = new GuildBattleCard[MaxUseCard];
            for(int i = 0; i < cardShowList.Count;i++)
            {
                var card = cardShowList[i].card;
                if(card!= null)
                    temp[i] = card;
            }
            return temp;
        }
    }
    /// <summary>
    /// Drops every unlocked icon back to panel layer 100 and forgets the last dragged object, so
    /// the next OnDrag raises its icon again.
    /// </summary>
    protected void RefreshLayer()
    {
        for (int i = 0; i < cardShowList.Count;i++)
        {
            if(cardShowList[i].locked)
            {
                continue;
            }
            var icon = cardShowList[i].cardIco;
            icon.SetPanelLayer(100);
        }
        _lastDragObj = null;
    }

    /// <summary>
    /// Sums the intimacy of unlocked slots only, then shows both the total and the effect text the
    /// global intimacy table gives for that total.
    /// </summary>
    void RefreshIntimacy()
    {
        int intimacy = 0;
        for (int i = 0; i < cardShowList.Count; i++)
        {
            if (cardShowList[i].locked)
            {
                continue;
            }
            intimacy += cardShowList[i].intimacy;
        }
        intimacyShow.text = intimacy.ToString();
        intimacyAddShow.text = Global.GetInstance().guildIntimacyAddData.GetIntimacyEffect(intimacy);
    }

    /// <summary>
    /// Counts non-player cards in every slot, locked or not, and shows them as
    /// count/MAX_CARD_COUNT.
    /// </summary>
    void RefreshFightCount()
    {
        int count=0;
        for(int i =0;i<cardShowList.Count;i++)
        {
            if(cardShowList[i].card != null && !cardShowList[i].card.IsPlayer)
            {
                count++;
            }
        }
        fightCountText.text = count +"/"+ GuildBattleTeamMgr.MAX_CARD_COUNT;
    }

    GameObject _lastDragObj;

    /// <summary>
    /// Raises the dragged icon to layer 500 once per drag; repeated calls for the same object
    /// return early until RefreshLayer clears _lastDragObj.
    /// </summary>
    protected void OnDrag(GameObject obj, Vector2 delta)
    {
        if(_lastDragObj == obj)
        {
            return;
        }
        _lastDragObj = obj;
        var icon = obj.GetComponent<UICardICO>();
        icon.SetPanelLayer(500);


    }

    /// <summary>
    /// self is the dragged icon, and its parent holds the slot component; targht may be a slot or
    /// an icon inside a slot. An unusable drop, a drop on its own slot, or a waiting card dropped
    /// on a locked slot just snaps the icon back. Otherwise the two slots swap their display
    /// objects, each reparented under its new slot, and swap their card data.
    /// </summary>
    private void OnDragDropContainer(GameObject self, GameObject targht, bool bCollide)
    {
        var card = self.transform.parent.gameObject.GetComponent<GuildTeamSortCardCog>();
        if(!bCollide || targht == null || self.transform.parent.gameObject == targht)
        {
            card.MoveDefPos();
            RefreshLayer();
            return;
        }
        var cardTarght = targht.GetComponent<GuildTeamSortCardCog>();
        if(cardTarght == null)
        {
            var cardicon = targht.GetComponent<UICardICO>();
            if(cardicon == null)
            {
                card.MoveDefPos();
                RefreshLayer();
                return;
            }
            cardTarght = cardicon.transform.parent.gameObject.GetComponent<GuildTeamSortCardCog>();
            if(cardTarght == null)
            {
                Trace.Log("targhtcard is null");
                card.MoveDefPos();
                RefreshLayer();
                return;
            }
        }
        if(card.isWaiting && cardTarght.locked)
        {
            card.MoveDefPos();
            RefreshLayer();
            return;
        }

        card.cardshow.transform.parent= cardTarght.transform;
        cardTarght.cardshow.transform.parent=card.transform;

        var tempGO = card.cardshow;
        card.cardshow = cardTarght.cardshow;
        cardTarght.cardshow = tempGO;

        card.MoveDefPos();
        cardTarght.MoveDefPos();

        // When the target was locked, the lock moves to the source slot, so it stays with whatever
        // the target held before the swap.
        if(cardTarght.locked)
        {
            card.locked = true;
            cardTarght.locked = false;
        }
        var tempcard = card.card;
        card.card = cardTarght.card;
        cardTarght.card = tempcard;

        RefreshLayer();

        _doSortTeam = true;
    }

    /// <summary>
    /// Fills slot i from FightList[i] for the first MaxUseCard slots. Occupied slots are unlocked
    /// and draggable. The first empty slot becomes the single locked slot, which AddFightCard,
    /// RefreshIntimacy and RefreshLayer skip, and later empty slots stay unlocked. Example: [A,
    /// null, B, null] locks slot 1 and leaves slot 3 open.
    /// </summary>
    private void InitCards()
    {
        GuildBattleCard [] allCard = GuildBattleTeamMgr.FightList;
        bool waiting = false;       
        for(int i = 0; i<MaxUseCard;i++)
        {
            cardShowList[i].SetInfo(allCard[i]);
            if(allCard[i] != null)
            {
                cardShowList[i].locked = false;
                UIEventListener.Get(cardShowList[i].cardIco.gameObject).onDrag = OnDrag;
            }
            else if(!waiting)
            {
                cardShowList[i].locked = true;
                waiting = true;
            }
            else
            {
                cardShowList[i].locked = false;
            }
        }
        Refresh();
    }

    protected virtual void Refresh()
    {
        RefreshLayer();
        RefreshIntimacy();
        RefreshFightCount();
    }
    

    /// <summary>
    /// Calls onFinish(true) at once when the friend list is already loaded; otherwise it loads the
    /// list and passes on the load result.
    /// </summary>
    private void LoadFriend(OnFinish onFinish)
    {
        if (Global.GetInstance().userfriend.friendlist != null)
        {
            onFinish(true);
        }
        else
        {
            Global.GetInstance().userfriend.LoadUserFriend(MonoMainScene.mono, (bool loadok) =>
            {
                onFinish(loadok);
            });
        }
    }
    /// <summary>
    /// Chains friend loading and GuildBattleTeamMgr.InitData. The default tab, the base open and
    /// its callback run only when both succeed, so a failure leaves the screen unopened.
    /// </summary>
    protected override void OnTryOpen(object []objs, opencallback callback)
    {
        _doSortTeam = false;
        LoadFriend((bool loadok) =>
        {
            if (loadok)
            {
                GuildBattleTeamMgr.InitData((bool isok) =>
                {
                    if (isok)
                    {
                        ShowDefTab();
                        base.OnTryOpen(objs, callback);
                    }
                });
            }
        });
    }

    public override void SetShow (bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }

    /// <summary>
    /// Rebuilds the slots from the manager every time the screen becomes active and hides the guild
    /// war main buttons; OnDisable shows them again and clears the three selection panels.
    /// </summary>
    protected override void OnEnable ()
    {
        base.OnEnable();
        InitCards();
        guildWarMainUI.SetMainBtnShow(false);
    }
    private void Clear()
    {
        selectMatrixUI.Clear();
        selectCardUI.Clear();
        selectMemberUI.Clear();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        Clear();
        guildWarMainUI.SetMainBtnShow(true);
    }
}
