/*
 * Shows the detail panel for one equipment item, opened with either an equipment fragment or an
 * equipment card. OnTryOpen sets _equip, _material and the ownership flag before the base open,
 * and Refresh runs from OnEnable, so the data must be in place before the panel is enabled.
 * Refresh fills buttons, basic info, source levels, the two properties and the gem section. When
 * opened from the card panel while it shows a real card, that card is remembered, and the own
 * close button reopens it. Mix and level-up work as in the card panel but go to the equipment
 * screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备详细信息
/// </summary>
public class EquipInfoUI : UIBase
{
    #region Control

    public UILabel equipName;
    public UILabel needLv;
    public UILabel needJob;
    public UILabel starLv;
    public PropertyShowCog property1;
    public PropertyShowCog property2;

    public UICardICO gemIcon;
    public UILabel gemEmpty;
    public UILabel gemProperty;
    public UILabel spProperty1;
    public UILabel spProperty2;

    public UILabel info;

    public UILabel materialNum;
    public UISprite usedImg;
    public UICardICO equipIco;

    

    public GameObject mixBtn;
    public GameObject lvupBtn;
    public GameObject meCloseBtn;
    public GameObject otherCloseBtn;
    public GameObject otherFromBtn;
    public GameObject fromBtn;
    public UIScrollView listScroll;
    public UILabel equipFrom;

    public UIGrid copyLinkGrid;
    public CopyLinkShowCog showItem;

    #endregion

    private EquipCard _equip;
    private CardMaterial _material;
    /// <summary>
    /// Card whose panel was replaced by this one. It is set only when the card panel held a
    /// non-fragment card and is cleared on close and on disable.
    /// </summary>
    private RoleCard _cardInfo;

    private List<CopyLinkShowCog> _linkShowList = new List<CopyLinkShowCog>();

    private bool _isMe = true;

    public GameObject goInfo;

    public UIBuyMessage uiMessage;

    public bool IsMaterial
    {
        get
        {
            return _material != null;
        }
    }

    public bool isMe
    {
        set
        {
            _isMe = value;
        }
    }

    #region Mono

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(mixBtn).onClick = OnMixMaterial;
        UIEventListener.Get(lvupBtn).onClick = OnLvUpCard;
        UIEventListener.Get(fromBtn).onClick = OnShowFrom;
        UIEventListener.Get(otherFromBtn).onClick = OnShowFrom;
        UIEventListener.Get(meCloseBtn).onClick = OnMeClose;
    }

    private void OnShowFrom(GameObject obj)
    {
        listScroll.relativePositionOnReset.y = 1f;
        listScroll.ResetPosition();
    }

    /// <summary>
    /// Returns to the card detail panel when this panel replaced it, and clears the reference so
    /// the next close just hides.
    /// </summary>
    void OnMeClose(GameObject obj)
    {
        if(_cardInfo != null)
        {
            InfoUIHelper.GetUITips().SetCardInfoShow(true, _cardInfo);
            _cardInfo = null;
        }
        else
        {
            SetShow(false);
        }
    }

    /// <summary>
    /// With enough fragments and a bag that passes the BagCountView check, asks for the silver cost
    /// and synthesizes after the dialog closes. Otherwise it opens the equipment screen in mode 1
    /// and hides this panel.
    /// </summary>
    void OnMixMaterial(GameObject obj)
    {
        GameMainScene scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (_material.IsEnough)
        {
            if (InfoUIHelper.BagCountView())
            {
                return;
            }

            uiMessage.LoadMerger(_material.NeedSilver, () =>
            {
                uiMessage.Close(() =>
                {
                    SyntheFrag();
                });
            }, true);
        }
        else
        {
            scene.SetEquipUIShow(true, 1);
            SetShow(false);
        }
    }

    /// <summary>
    /// Checks silver again when synthesis really starts. On success the manager's chip replaces the
    /// local one, or, when the manager has none left, the count is zeroed so the label shows zero.
    /// </summary>
    void SyntheFrag()
    {
        if (!InfoUIHelper.HasSilver(_material.NeedSilver))
        {
            return;
        }
        UIAlter.Open(UIAlter.AlterType.Loading);
        //--合成逻辑
        NetManager.SyntheFrag(MonoMainScene.mono, _material.ID, false,
            (bool isFinish) =>
            {
                if (isFinish)
                {
                    UIBaseMgr.GetInstance().SendUIEvent("EquipChip", "Refresh");//刷新碎片
                    //--刷新碎片数据
                    CardMaterial material = MaterialManager.GetEquipChip(_material.StaticID);
                    if(material == null)
                    {
                        _material.Count = 0;
                    }
                    else
                    {
                        _material = material;
                    }
                    materialNum.text = _material.ToColorCountString();

                    UIAlter.ShowInfo("[EEEEEE]成功合成 [" + CardStyle.GetCardColorString(_material.GetBorderType()) + "]" + EquipCardHelper.GetName(_material.TargetID) + "[-][-]");
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
    }

    /// <summary>
    /// Hands the current equipment to the scene's equipment screen and hides this panel.
    /// </summary>
    void OnLvUpCard(GameObject obj)
    {
        GameMainScene scene = MonoMainScene.GetNowScene<GameMainScene>();
        scene.SetEquipUIShow(true, _equip);
        SetShow(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }
    #endregion

    #region 刷新
    /// <summary>
    /// Loads the chip list from the network only when none are held locally. Otherwise it reports
    /// success at once.
    /// </summary>
    void CheckAndLoadChip(OnFinish onfinish)
    {
        if (MaterialManager.GetChipsCount() == 0)
        {
            MaterialManager.LoadNetChip(MonoMainScene.mono, (bool isSuc) =>
                {
                    onfinish(isSuc);
                });
        }
        else
        {
            onfinish(true);
        }
    }

    #endregion

    #region 界面打开
    /// <summary>
    /// A fragment must target equipment, and its current data is preferred over the passed object.
    /// An equipment card records and hides the card panel when that panel shows a real card.
    /// Failures return without calling the base open, so the panel stays closed.
    /// </summary>
    protected override void OnTryOpen(object[] objs,opencallback callback)
    {
        if (objs[0] == null)
        {
            UIAlter.ShowInfo("未知错误!");
            return;
        }
        if (objs[0] is CardMaterial)
        {
            CheckAndLoadChip((bool loadok) =>
                {
                    if(loadok)
                    {
                        _material = MaterialManager.GetEquipChip((objs[0] as CardMaterial).StaticID);
                        if(_material == null)
                        {
                            _material = objs[0] as CardMaterial;
                        }
                        if (_material.TargetType != RewardType.Equip)
                        {
                            UIAlter.ShowInfo("错误的碎片");
                            return;
                        }
                        isMe = true;
                        // Builds a display item from the fragment's target so its info can be
                        // shown without owning it.
                        _equip = new EquipCard(_material.TargetID);
                        base.OnTryOpen(objs,callback);
                    }
                    else
                    {
                        UIAlter.ShowInfo("获取碎片信息失败，请重新尝试!");
                        return;
                    }
                });
        }
        else if (objs[0] is EquipCard)
        {
            CardInfoUI uiCard = UIBaseMgr.GetInstance().GetUI("CardInfoUI") as CardInfoUI;
            if (uiCard != null && !uiCard.IsMaterial)
            {
                _cardInfo = uiCard.card;
                uiCard.SetShow(false);
            }
            _material = null;
            _equip = objs[0] as EquipCard;
            isMe = Global.GetInstance().equipcards.IsMeEquip(_equip);
            base.OnTryOpen(objs, callback);
        }
        else
        {
            UIAlter.ShowInfo("错误的参数");
        }
    }

    /// <summary>
    /// Other players' equipment, or any equipment viewed in battle, shows only the other-close and
    /// other-from buttons. Own items show mix for a fragment or level-up otherwise.
    /// </summary>
    void RefreshBtn()
    {
        if (!_isMe || UITips.isBattel)
        {
            meCloseBtn.SetActive(false);
            mixBtn.SetActive(false);
            lvupBtn.SetActive(false);
            fromBtn.SetActive(false);
            //外部数据
            otherCloseBtn.SetActive(true);
            otherFromBtn.SetActive(true);
        }
        else
        {
            meCloseBtn.SetActive(true);
            mixBtn.SetActive(IsMaterial);
            lvupBtn.SetActive(!IsMaterial);
            fromBtn.SetActive(true);
            otherCloseBtn.SetActive(false);
            otherFromBtn.SetActive(false);
        }
    }

    void RefreshInfo()
    {
        equipIco.Load(_equip);
        equipName.text = _equip.ToNameString();
        needLv.text = _equip.CardData.NeedLevel.ToString();
        starLv.text = _equip.ToLevelText();
        needJob.text = _equip.ToNeedJobString();
        info.text = _equip.CardData.Info;
        // The used marker is shown when the item is not idle.
        usedImg.gameObject.SetActive(!_equip.isidle);
    }

    //装备的获得途径
    void RefreshCopyLink()
    {
        List<CopyLevelData> list;
        if (IsMaterial)
        {
            materialNum.text = _material.ToColorCountString();
            equipFrom.text = _material.ToFromString();
            list = _material.GetCopySource();
        }
        else
        {
            materialNum.text = string.Empty;
            equipFrom.text = _equip.ToFromString();
            list = _equip.GetCopySource();
        }

        // Earlier rows are destroyed before cloning. The template is active only while cloning so
        // each clone starts active.
        DestroyItem();

        showItem.gameObject.SetActive(true);

        for (int i = 0; i < list.Count; ++i)
        {
            CopyLevelData copyLevelData = list[i];
            GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, copyLinkGrid.gameObject);
            CopyLinkShowCog st = obj.GetComponent<CopyLinkShowCog>();
            st.SetInfo(copyLevelData);
            _linkShowList.Add(st);
        }

        showItem.gameObject.SetActive(false);

        copyLinkGrid.repositionNow = true;
    }

    protected override void OnDisable()
    {
        _cardInfo = null;
        DestroyItem();
        base.OnDisable();
    }

    public void DestroyItem()
    {
        foreach (CopyLinkShowCog item in _linkShowList)
        {
            Object.Destroy(item.gameObject);
        }
        _linkShowList.Clear();
    }

    void Refresh()
    {
        RefreshBtn();//选择退出按钮
        RefreshInfo();
        RefreshCopyLink();
        RefreshProperty();
        RefreshGemSuit();
        listScroll.relativePositionOnReset.y = 0f;
        listScroll.SetResetPosition();
        // Waits one frame on the scene's MonoBehaviour before updating the collider, so it matches
        // the refreshed layout.
        MonoMainScene.mono.StartCoroutine(OnUpdateActiveList());
    }

    IEnumerator OnUpdateActiveList()
    {
        yield return new WaitForEndOfFrame();
        NGUITools.UpdateWidgetCollider(goInfo);
    }

    /// <summary>
    /// Two fixed slots show the first two effects, and a slot with no matching effect gets null.
    /// </summary>
    void RefreshProperty()
    {
        property1.SetInfo(_equip.EffectList.Count > 0 ? _equip.EffectList[0] : null);
        property2.SetInfo(_equip.EffectList.Count > 1 ? _equip.EffectList[1] : null);
    }

    /// <summary>
    /// The gem section is shown only for a real item with a gem ID above zero and an assigned gem
    /// icon. Every other case shows the empty state.
    /// </summary>
    void RefreshGemSuit()
    {
        //镶嵌宝石
        if (_equip.GemID > 0 && !IsMaterial && gemIcon != null)
        {
            Gem _gem = new Gem();
            ClearGemSuit(false);
            _gem = new Gem(_equip.GemID);

            gemIcon.Load(_gem);
            //显示镶嵌宝石信息
            if (_equip.GemEffectList.Count != 0)
            {
                string properryListStr = string.Empty;
                foreach (EffectProperty em in _equip.EnchGemEffectList)
                {
                    string valueText = em.ToValueString();
                    // Effects of type acdmg, ddmg and curea get a percent sign.
                    if (em.Type == CardEffectEnum.acdmg || em.Type == CardEffectEnum.ddmg || em.Type == CardEffectEnum.curea)

                    {
                        valueText += "%";
                    }
                    properryListStr += em.ToTypeString() + "  + " + valueText + "\n";
                }

                gemProperty.text = properryListStr;
            }

            //宝石套装信息显示
            string[] str = EquipCardHelper.GemSuitInfo(_equip, _gem, true);
            spProperty2.text = str[1];
        }
        else
        {
            ClearGemSuit(true);
        }
    }

    /// <summary>
    /// true shows the empty-gem state and false shows the gem widgets. Without a gem icon nothing
    /// changes.
    /// </summary>
    void ClearGemSuit(bool isClear)
    {
        if (gemIcon == null)
        {
            return;
        }
        if (isClear)
        {
            gemIcon.SetShow(false);
            gemProperty.gameObject.SetActive(false);
            spProperty2.gameObject.SetActive(false);
            spProperty1.gameObject.SetActive(true);
            gemEmpty.gameObject.SetActive(true);
        }
        else
        {
            spProperty1.gameObject.SetActive(false);
            gemEmpty.gameObject.SetActive(false);
            gemIcon.SetShow(true);
            gemProperty.gameObject.SetActive(true);
            spProperty2.gameObject.SetActive(true);
        }
    }

    #endregion    
}
