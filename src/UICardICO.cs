/*
 * Displays one item or player icon: the Load overloads pick the atlas, sprite, border, mask, count
 * label and panel depth from an ICard, BagItem, player or raw sprite name, and most of them pass
 * through LoadIcon or the four-argument player overload. Depths are offsets from the panels' own
 * depths, which are captured once, so repeated SetPanelLayer calls replace the offset instead of
 * adding to it. A player's custom header arrives asynchronously; a per-instance load counter drops
 * callbacks from superseded loads, and icons that accept one join a static list that staggers the
 * sprite swap and is walked by RefreshDynamicIcon. A click opens a tips panel chosen by the
 * runtime type of NowCard.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICardICO : UIBase
{
    /// <summary>
    /// Root widget: SetPanelLayer shifts its depth and Init sets its alpha; when it is null neither
    /// has any effect on it.
    /// </summary>
    public UIWidget Panel;
    /// <summary>
    /// Shifted together with Panel; the loops index every element without a null check, so each
    /// entry has to be assigned.
    /// </summary>
    public UIWidget[] ChildPanel;
    /// <summary>
    /// Last card loaded; LoadIcon reads it for gem data, and OnShowInfo picks the tips panel from
    /// its type.
    /// </summary>
    public ICard NowCard;
    /// <summary>
    /// Set only by the player overloads; OnShowInfo passes it on when it opens the big photo.
    /// </summary>
    public int PlayerID;
    public UISprite SpriteBGBorder;
    public UISprite SpriteCard;
    /// <summary>
    /// The three atlases are chosen by LoadIcon per RewardType; the player overload always uses the
    /// card atlas.
    /// </summary>
    public UIAtlas uiCardAlter;
    public UIAtlas uiEquipAlter;
    public UIAtlas uiMaterialAlter;
    public UILabel labNum;
    public UISprite uiMaterialMask;
    public UISprite iconMask;

    /// <summary>
    /// Border kept so that SetGray(false) can restore it after greying has replaced the border
    /// sprite.
    /// </summary>
    public CardBorderType _mborderType = CardBorderType.Gray;

    //===== 点击时显示物品信息，如果需要不点击关掉它即可
    public bool CanClickShowInfo = true;
    /// <summary>
    /// When true, a click never shows item info; it opens the big photo only if this icon currently
    /// shows a custom header.
    /// </summary>
    public bool CanShowBigPhoto;
    //====== isAnimaShow 代表的是是否是渐变出现
    public bool isAnimaShow;
    /// <summary>
    /// True only after a custom header callback has been accepted; while it is true the instance
    /// stays in dynamicIconList whenever it is enabled.
    /// </summary>
    private bool _isDynamicIcon;
    /// <summary>
    /// Raised by every load; callbacks compare the value they captured against it and give up if a
    /// later load has raised it.
    /// </summary>
    private int _headerLoadId;

    public UISprite spEnchType;
    public UILabel labEnchLv;
    public GameObject goEnch;
    /// <summary>
    /// Offset added to the captured depths: Awake applies it when non-zero, and LoadIcon adds 5 for
    /// equipment, 7 for other materials, and a custom header adds 10.
    /// </summary>
    public int DefaultLayer;
    /// <summary>
    /// -1 means Panel's depth has not been captured yet.
    /// </summary>
    private int Paneldepth = -1;
    /// <summary>
    /// Null means the child depths have not been captured yet.
    /// </summary>
    private int[] ChildPaneldepth;

    public bool ShowGem = true;

    //显示图标列表
    public static List<UICardICO> dynamicIconList = new List<UICardICO>();

    public CardBorderType mborderType
    {
        set { _mborderType = value; }
        get { return _mborderType; }
    }
    /// <summary>
    /// Captures the original depths before any offset is applied, then applies DefaultLayer on top
    /// of them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetDefaultLayer();
        if (DefaultLayer != 0)
        {
            SetPanelLayer(DefaultLayer);
        }
    }

    /// <summary>
    /// Puts a custom-header icon back into the shared list that OnDisable removed it from.
    /// </summary>
    protected override void OnEnable()
    {
        if (_isDynamicIcon)
        {
            AddDynamicIcon(this);
        }

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (_isDynamicIcon)
        {
            DelDynamicIcon(this);
        }
        base.OnDisable();
    }

    protected override void OnDestroy()
    {
        if (_isDynamicIcon)
        {
            DelDynamicIcon(this);
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Depth is always captured base plus Count, never the current depth plus Count: with Panel
    /// originally at 3, SetPanelLayer(5) and then SetPanelLayer(10) leave it at 13, not 18.
    /// </summary>
    public void SetPanelLayer(int Count)
    {
        // Captures the base depths when this runs before Awake.
        if (null == ChildPaneldepth)
        {
            SetDefaultLayer();
        }

        if (null != Panel)
        {
            Panel.depth = Paneldepth + Count;
        }
        if (null != ChildPanel)
        {
            for (int i = 0; i < ChildPanel.Length; i++)
            {
                // Relies on ChildPanel having the same length it had when the depths were
                // captured.
                ChildPanel[i].depth = ChildPaneldepth[i] + Count;
            }
        }
    }

    /// <summary>
    /// Returns as soon as either base has been captured, so depths changed by later offsets are
    /// never re-read as the base.
    /// </summary>
    private void SetDefaultLayer()
    {
        if ((Paneldepth > -1) || (null != ChildPaneldepth))
        {
            return;
        }

        if (null != Panel)
        {
            Paneldepth = Panel.depth;
        }
        if ((null != ChildPanel) && (null == ChildPaneldepth))
        {
            ChildPaneldepth = new int[ChildPanel.Length];
            for (int i = 0; i < ChildPanel.Length; i++)
            {
                ChildPaneldepth[i] = ChildPanel[i].depth;
            }
        }
    }

    public void Load(ICard card)
    {
        // A count of 0 keeps the count label hidden.
        Load(card, 0);
    }

    public void Load(ICard card, string iconmask)
    {
        Load(card, iconmask, 0);
    }

    public void Load(IPlayer player, bool bshow)
    {
        Load(player);
        Init(bshow);
    }

    public void Load(IPlayer player)
    {
        Load(player.GetCard(), player.PlayerID, player.IsCustomHeader);
    }

    public void Load(IPlayer player, int ServerID)
    {
        Load(player.GetCard(), player.PlayerID, player.IsCustomHeader, ServerID);
    }

    public void Load(ICard card, int playerID, bool IsCustomHeader)
    {
        Load(card, playerID, IsCustomHeader, 0);
    }

    /// <summary>
    /// Player path: it always uses the card atlas and changes panel depth only when a custom header
    /// arrives.
    /// </summary>
    public void Load(ICard card, int playerID, bool IsCustomHeader, int ServerID)
    {
        // Leaves the shared list first, so the header of an earlier load is not refreshed as this
        // icon.
        if (_isDynamicIcon)
        {
            DelDynamicIcon(this);

            _isDynamicIcon = false;
        }

        PlayerID = playerID;
        // Captured by both callbacks below, which compare it with the field to detect a newer Load
        // or LoadIcon.
        int loadId = ++_headerLoadId;
        TweenBehavior = new UIOneTween(this);
        NowCard = card;
        // Remembered so that SetGray can restore it.
        mborderType = NowCard.GetBorderType();
        SpriteBGBorder.spriteName = CardStyle.GetICOColor(NowCard.GetBGBorder());
        labNum.gameObject.SetActive(false);
        SpriteCard.atlas = uiCardAlter;
        SpriteCard.spriteName = NowCard.GetIcon();
        iconMask.spriteName = NowCard.GetIconMask();
        if (IsCustomHeader)
        {
            // The header atlas arrives through a callback. The icon may have been destroyed or
            // reloaded by then, so SpriteCard and the load id are checked first.
            MonoMainScene.GetNowScene<MonoMainScene>().GetHeaderAtlas(PlayerID, ServerID,
                delegate(UIAtlas atlas, string sprname)
                {
                    if (null != SpriteCard && loadId == _headerLoadId)
                    {
                        // The wait is dynamicPhotoWaitFrame times the list count, this icon
                        // included; with a setting of 2 and three listed icons it waits 6 frames,
                        // which spreads the atlas swaps over frames.
                        _isDynamicIcon = true;
                        AddDynamicIcon(this);
                        MonoMainScene.FrameUpdate(Global.GetInstance().gameConfigData.dynamicPhotoWaitFrame * dynamicIconList.Count,
                            () =>
                            {
                                // Checked again because the icon may be destroyed or reloaded
                                // during the frame wait.
                                if (null == SpriteCard || loadId != _headerLoadId)
                                {
                                    return;
                                }
                                SpriteCard.atlas = atlas;
                                SpriteCard.spriteName = sprname;
                                // Header sprites are drawn 10 depth units above DefaultLayer.
                                SetPanelLayer(DefaultLayer + 10);
                            });
                    }
                });
        }
    }

    public void Load(BagItem item, bool bshow)
    {
        // Stacks above one show their count.
        Load(item.CardData, item.Count);
        Init(bshow);
    }

    public void Load(BagItem item)
    {
        Load(item.CardData, item.Count);
    }

    public void Load(ICard card, int Count)
    {
        // Uses the card's own icon mask.
        Load(card, card.GetIconMask(), Count);
    }

    /// <summary>
    /// NowCard is stored before LoadIcon because the equipment case reads it for gem data.
    /// </summary>
    public void Load(ICard card, string iconmask, int Count)
    {
        TweenBehavior = new UIOneTween(this);
        uiMaterialMask.gameObject.SetActive(false);
        NowCard = card;
        LoadIcon(card.GetIcon(), iconmask, card.GetBorderType(), card.GetItemType());
        // A count of 0 or 1 leaves the label hidden, since LoadIcon has already hidden it.
        if (Count > 1)
        {
            labNum.gameObject.SetActive(true);
            labNum.text = Count.ToString();
        }
    }

    /// <summary>
    /// Sprite-name load: the mask depends only on whether the type is Card, and NowCard is left
    /// unchanged.
    /// </summary>
    public void Load(string CardICO, CardBorderType borderType, RewardType type, bool isShow)
    {
        LoadIcon(CardICO, type == RewardType.Card ? "控件_0阶玻璃罩" : "控件_玻璃罩", borderType, type);
        Init(isShow);
    }

    public void Load(ICard card, bool isShow)
    {
        Load(card);
        Init(isShow);
    }

    /// <summary>
    /// Raising _headerLoadId here makes any pending custom-header callback from an earlier player
    /// load give up.
    /// </summary>
    private void LoadIcon(string CardICO, string CardICOMask, CardBorderType borderType, RewardType type)
    {
        if (_isDynamicIcon)
        {
            DelDynamicIcon(this);

            _isDynamicIcon = false;
        }
        _headerLoadId++;
        mborderType = borderType;
        SpriteBGBorder.spriteName = CardStyle.GetICOColor(borderType);
        labNum.gameObject.SetActive(false);
        // Hidden first and shown again only by the two chip cases.
        uiMaterialMask.gameObject.SetActive(false);

        switch (type)
        {
            case RewardType.Card:
                SpriteCard.atlas = uiCardAlter;
                SetPanelLayer(DefaultLayer);
                break;
            case RewardType.Equip:
                // The overload that takes only a sprite name leaves NowCard as it was, so it may
                // be null or not equipment; then no gem is shown.
                EquipCard card = NowCard as EquipCard;
                // With ShowGem false, goEnch keeps whatever state it had.
                if (ShowGem)
                {
                    // Hidden first so a gem badge from previously shown equipment does not stay
                    // up.
                    goEnch.SetActive(false);
                    if (card != null && card.GetGemLv() > 0)
                    {
                        goEnch.SetActive(true);
                        labEnchLv.text = card.GetGemLv().ToString();
                        spEnchType.spriteName = CardStyle.GetGemEImg(card.GetGemType());
                    }
                }
                SpriteCard.atlas = uiEquipAlter;
                SetPanelLayer(DefaultLayer + 5);
                break;
            case RewardType.CardChip:
                uiMaterialMask.gameObject.SetActive(true);
                uiMaterialMask.spriteName = CardStyle.GetMaterialMask(type);
                SpriteCard.atlas = uiCardAlter;
                SetPanelLayer(DefaultLayer);
                break;
            case RewardType.EquipChip:
                uiMaterialMask.gameObject.SetActive(true);
                uiMaterialMask.spriteName = CardStyle.GetMaterialMask(type);
                SpriteCard.atlas = uiEquipAlter;
                SetPanelLayer(DefaultLayer + 5);
                break;
            // Every other reward type uses the material atlas at offset 7.
            default:
                SpriteCard.atlas = uiMaterialAlter;
                SetPanelLayer(DefaultLayer + 7);
                break;
        }
        SpriteCard.spriteName = CardICO;
        iconMask.spriteName = CardICOMask;
    }

    /// <summary>
    /// True greys the icon and switches the border to the Null style; false restores a white tint
    /// and the border remembered in mborderType.
    /// </summary>
    public void SetGray(bool isGray)
    {
        if (isGray)
        {
            ViewHelper.SetAshing(SpriteCard);
            SpriteBGBorder.spriteName = CardStyle.GetICOColor(CardBorderType.Null);
        }
        else
        {
            SpriteCard.color = new Color(1,1,1,1);
            SpriteBGBorder.spriteName = CardStyle.GetICOColor(mborderType);
        }
    }

    /// <summary>
    /// Fades in through Show only when both isShow and isAnimaShow are true; otherwise sets the
    /// alpha at once, and it does nothing without a Panel.
    /// </summary>
    public void Init(bool isShow)
    {
        if (null != Panel)
        {
            if (isShow && isAnimaShow)
                Show(isShow, null);
            else
                Panel.alpha = isShow ? 1 : 0;
        }
    }

    void OnClick()
    {
        // Setting CanClickShowInfo to false disables the info popup for clicks only; OnShowInfo
        // can still be called directly.
        if (false == CanClickShowInfo)
            return;
        OnShowInfo();
    }

    /// <summary>
    /// Does nothing when no tips panel is available.
    /// </summary>
    public void OnShowInfo()
    {
        UITips mUITips = InfoUIHelper.GetUITips();
        if (mUITips == null)
            return;
        if (CanShowBigPhoto == true)
        {
            if (_isDynamicIcon)
                mUITips.SetBigPhotoShow(true, PlayerID);
            return;
        }
        #region 显示物品信息
        // Skill shows nothing, and so does any type not listed here.
        if (NowCard is RoleCard)
            mUITips.SetCardInfoShow(true, NowCard);
        else if (NowCard is EquipCard)
            mUITips.SetEquipInfoShow(true, NowCard);
        else if (NowCard is LingYuItem)
            mUITips.SetLingYuInfoShow(true);
        else if (NowCard is Skill)
            return;
        else if (NowCard is FlowerItem)
            mUITips.SetFlowerInfoShow(true);
        else if (NowCard is CardMaterial)
        {
            // Flower and YuanDan materials show nothing; other materials show card or equipment
            // info by their target type, and any other target uses the generic panel.
            if (NowCard.GetItemType() == RewardType.Flower || NowCard.GetItemType() == RewardType.YuanDan)
                return;
            if ((NowCard as CardMaterial).TargetType == RewardType.Card)
                mUITips.SetCardInfoShow(true, NowCard);
            else if ((NowCard as CardMaterial).TargetType == RewardType.Equip)
                mUITips.SetEquipInfoShow(true, NowCard);
            else
                mUITips.SetExItemInfoUI(true, NowCard);
        }
        #endregion
    }

    #region 添加和删除显示列表

    /// <summary>
    /// 添加图标
    /// </summary>
    public static void AddDynamicIcon(UICardICO ico)
    {
        // The Contains check keeps each icon in the list at most once, so the count used for the
        // frame wait counts distinct icons.
        if (dynamicIconList.Contains(ico))
        {
            return;
        }

        dynamicIconList.Add(ico);
    }

    /// <summary>
    /// 删除指定图标
    /// </summary>
    public static void DelDynamicIcon(UICardICO ico)
    {
        // Removing an absent icon is a no-op, so OnDisable and OnDestroy may both call this.
        dynamicIconList.Remove(ico);
    }
    #endregion

    /// <summary>
    /// Switches each active icon's sprite object off and on again so that the sprite is redrawn; an
    /// exception ends the pass and is swallowed.
    /// </summary>
    public static void RefreshDynamicIcon()
    {
        try
        {
            for (int i = 0; i < dynamicIconList.Count; i++)
            {
                UICardICO ico = dynamicIconList[i];
                if (ico.activeSelf)
                {
                    ico.SpriteCard.gameObject.SetActive(false);
                    ico.SpriteCard.gameObject.SetActive(true);
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// False hides sprite, border and mask; true shows sprite and border, and the mask only when
    /// isHAS is false.
    /// </summary>
    public void FetterCardShow(bool isSHOW, bool isHAS)
    {
        if (isSHOW)
        {
            SpriteCard.gameObject.SetActive(true);
            SpriteBGBorder.gameObject.SetActive(true);
            if (isHAS)
            {
                iconMask.gameObject.SetActive(false);
            }
            else
            {
                iconMask.gameObject.SetActive(true);
            }
        }
        else
        {
            SpriteCard.gameObject.SetActive(false);
            SpriteBGBorder.gameObject.SetActive(false);
            iconMask.gameObject.SetActive(false);
        }
    }
}
