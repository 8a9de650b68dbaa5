/*
 * Paged view of card soul chips or equipment chips, chosen by isCard, that lets the player merge
 * chips into the target card or equipment. When no chips are cached, opening loads them from the
 * network first, and the open continues only after that load succeeds. Each row's merge button
 * uses the owned count, the required count and the universal chip toggle to decide whether to fill
 * the gap with universal chips. SyntheFrag sends the chosen merge and reloads the list on success.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChip : UIList
{
    protected List<CardMaterial> _cardlist = new List<CardMaterial>();
    private List<UIChipItem> _cardshowlist = new List<UIChipItem>();
    public UIChipItem showItem;
    public UIGrid listShowGrid;

    public UIToggle uiToggle;
    public UIBuyMessage uiMessage;

    public UILabel labUnivChip;

    private CardMaterial UnivChip;
    public UIBG bg;

    public bool isCard = true;//是否是魂魄合成？

    protected override void OnEnable()
    {
        base.OnEnable();
        bg.helpType = E_GameHelpType.Mix;
    }

    //接收事件
    public override void RecvUIEvent(string evename, object data)
    {
        switch (evename)
        {
            case ("Refresh"):
                // Refresh events are queued on the main callback list instead of rebuilding the
                // list right away.
                MonoMainScene.mainCallBack.Add(new MainCallEvent(null, OnRefresh));
                break;
        }
    }

    void OnRefresh(object obj)
    {
        Refresh();
    }

    protected override void OnTryOpen(object[] objs,opencallback callback)
    {
        curPage = 0;
        _cardlist = MaterialManager.GetChips(isCard);
        // On a failed load, base.OnTryOpen is never called, so the open callback does not run.
        if (MaterialManager.GetChipsCount() == 0)
        {
            UIAlter.Open();
            MaterialManager.LoadNetChip(MonoMainScene.mono
            , (isSuc) =>
            {
                if (isSuc)
                {
                    Refresh();
                    UIAlter.Close();
                    base.OnTryOpen(objs,callback);
                }
                else
                {
                    UIAlter.OpenFail();
                }
            });
        }
        else
        {
            Refresh();
            base.OnTryOpen(objs,callback);
        }
    }


    public void Refresh()
    {
        bg.downLeft.SetActive(true);

        // The universal chip count feeds both the label and each row's merge check.
        UnivChip = MaterialManager.GetUnivChip(isCard);//获取通用碎片
        if (UnivChip != null)
        {
            labUnivChip.text = UnivChip.Count.ToString();
        }
        else
        {
            labUnivChip.text = "0";
        }

        _cardlist = MaterialManager.GetChips(isCard);

        MaterialManager.SortCardList(_cardlist, isCard, CardSortType.Def);

        RefreshShowList();
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardlist.Count);
        DestroyItem();
        showItem.gameObject.SetActive(true);
        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        int i = 0;
        for (int j = start; j < end; j++)
        {
            if (j >= _cardlist.Count) break;
            CardMaterial card = _cardlist[j];
            UIChipItem listItem;
            if (i < _cardshowlist.Count)
            {
                listItem = _cardshowlist[i];
                ++i;
                listItem.gameObject.SetActive(true);
            }
            else
            {
                GameObject goitem = PrefabHelper.InstantiatePrefab(
                    showItem.gameObject, listShowGrid.gameObject);
                listItem = goitem.GetComponent<UIChipItem>();
                _cardshowlist.Add(listItem);
                ++i;
            }
            listItem.BeginMove(j);
            int countFrag = 0;
            // Rows receive 0 when there is no universal chip entry.
            if (UnivChip != null) countFrag = UnivChip.Count;
			
			listItem.SetInfo(card, countFrag, () =>
				{
				if (InfoUIHelper.BagCountView())
					return;

                {
                    // Universal chips are needed when the owned chips fall short, or when the
                    // toggle forces them.
                    if (card.NeedNum > card.Count || uiToggle.value)
                    {
                        // count is the most universal chips that can be used: the smaller of
                        // ChipMaxCount and the owned universal chips.
                        int count = card.ChipMaxCount > countFrag ? countFrag : card.ChipMaxCount;

                        // Example: NeedNum 10, Count 7, ChipMaxCount 5 and 2 universal chips give
                        // nowCost 3, which exceeds 2, so the shortage message shows. With 4
                        // universal chips, the merge is offered at a cost of 3. With the toggle
                        // on, nowCost equals count and never fails this check.
                        int nowCost = uiToggle.value ? count : card.NeedNum - card.Count;
                        if (nowCost > card.ChipMaxCount || nowCost > countFrag)
                        {
                            uiMessage.Load("[4d2d09]碎片材料都不足，无法合成[-]", () => { uiMessage.Close(); }, true);
                        }
                        else
                        {
                            uiMessage.LoadChipMerger(card.NeedSilver, nowCost, countFrag, isCard, () =>
                            {
                                // The merge request is sent only after the confirmation has
                                // closed.
                                uiMessage.Close(() =>
                                {
                                    SyntheFrag(card);
                                });
                            }, true);
                        }
                    }
                    else
                    {
                        // Owned chips already cover NeedNum, so the plain merge confirmation is
                        // used.
                        uiMessage.LoadMerger(card.NeedSilver, () =>
                        {
                            uiMessage.Close(() =>
                            {
                                SyntheFrag(card);
                            });
                        }, true);
                    }

                }
            });
        }

        showItem.gameObject.SetActive(false);
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    void SyntheFrag(CardMaterial card)
    {
        // Stops before any request when the player lacks NeedSilver.
        if (!InfoUIHelper.HasSilver(card.NeedSilver)) { return; }

        UIAlter.Open(UIAlter.AlterType.Loading);
        // The toggle value is sent to the server along with the chip id.
        NetManager.SyntheFrag(MonoMainScene.mono, card.ID, uiToggle.value, (bool isFinish) =>
        {
            if (isFinish)
            {
                Refresh();
                // The success text names the target as a card or as equipment, according to
                // isCard.
                UIAlter.ShowInfo("[EEEEEE]" + "成功合成 [" + CardStyle.GetCardColorString(card.GetBorderType()) + "]" + (isCard ? RoleCardHelper.GetName(card.TargetID) : EquipCardHelper.GetName(card.TargetID)) + "[-][-]");
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
        });
    }

    public override void DestroyItem()
    {
        foreach (UIChipItem item in _cardshowlist)
        {
            item.DelActive();
        }
    }

}
