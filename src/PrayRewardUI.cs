/*
 * Plays the reveal after a prayer. OnTryOpen reads a PrayRewardInfo, sets the extra-reward label,
 * and Init queues card rewards plus chips above green border for a full-size reveal, locking
 * clicks. On enable, the title tween and effect start while item icons load one per timer tick.
 * Once the icons finish, a second timer shows the finish panel, unlocks clicks and starts the
 * queued cards. Each card's load or tween completion plays the hide tweens, and the alpha tween's
 * finish shows the next card until the queue empties.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrayRewardUI : UIBase
{
    #region//模块对象
    /// <summary>
    /// 道具列表
    /// </summary>
    public List<UICardICO> itemShowList;

    /// <summary>
    /// 标题动画
    /// </summary>
    public TweenScale titleTween;

    /// <summary>
    /// 翻牌动画
    /// </summary>
    public TweenAlpha cardAlphaTween;

    public TweenPosition cardPosTween;

    /// <summary>
    /// 完成后显示
    /// </summary>
    public GameObject finishShow;

    /// <summary>
    /// 卡片
    /// </summary>
    public UISpriteCard cardShow;

    /// <summary>
    /// 卡片ICO
    /// </summary>
    public UICardICO cardICOShow;

    /// <summary>
    /// 卡片名称
    /// </summary>
    public UILabel cardName;

    /// <summary>
    /// 额外奖励文本
    /// </summary>
    public UILabel exItemText;
    #endregion
    #region//数据
    /// <summary>
    /// 道具
    /// </summary>
    private BagList _itemList;

    /// <summary>
    /// 特效
    /// </summary>
    public TenEffect effectControl;

    #endregion
    #region//回调

    public OnBack onClose;

    #endregion

    private UIOneTween oneTween;

    private List<BagItem> _cards = new List<BagItem>();

    /// <summary>
    /// Set in Init and cleared by OnShowFinish. OnClick ignores clicks while it is set.
    /// </summary>
    private bool _lock = true;
    /// <summary>
    /// X offset of the first icon when there is more than one item. A single item is centred at the
    /// origin.
    /// </summary>
    public int OneLeft = -190;

    protected override void Awake()
    {
        base.Awake();
        // Registered once here. Every finish of the hide fade pulls the next card from _cards,
        // which forms the reveal loop.
        cardAlphaTween.onFinished.Add(new EventDelegate(OnCardMoveFinish));
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭祈福奖励界面");
        base.OnDisable();
    }

    void OnClick()
    {
        //播放完间点击无效
        if (_lock)
            return;
        effectControl.Close();
        this.SetShow(false);
        if (onClose != null)
            onClose();
    }

    private void Refresh()
    {
        PlayEffect();

        ShowItemList(()=>
            {
                OnShowFinish();
                ShowCards();
            });
    }

    /// <summary>
    /// 显示卡片
    /// </summary>
    private void ShowCards()
    {
        ShowCard();
    }

    /// <summary>
    /// 播放卡片
    /// </summary>
    private void ShowCard()
    {
        // The loop stops once the panel is inactive or the queue is empty; the big card is then
        // cleared.
        if (this.gameObject.activeSelf && _cards.Count > 0)
        {
            BagItem card = _cards[0];
            _cards.RemoveAt(0);
            // Role cards use the large card sprite. Other rewards use the icon with a one-shot
            // tween, which is created on first use and then reused.
            RoleCard r_card = card.CardData as RoleCard;
            if (r_card != null)
            {
                cardName.text = r_card.ToColorNameEx();
                cardShow.gameObject.SetActive(true);
                cardShow.Load(MonoMainScene.mono, card.CardData as RoleCard, CardSize.Big, () =>
                {
                    PlayHideCard();
                }, true, true);
                cardICOShow.gameObject.SetActive(false);
            }
            else
            {
                cardName.text = CardStyle.ToColorName(card.CardData.GetBGBorder(), card.CardData.GetName());
                cardShow.gameObject.SetActive(false);
                cardICOShow.gameObject.SetActive(true);
                cardICOShow.Load(card);
                if (oneTween == null)
                    oneTween = UIOneTween.Load(cardICOShow.gameObject);
                oneTween.Show(true, true,() =>
                {
                    PlayHideCard();
                });
            }
            
            // The hide tweens go back to their start so the card stays visible until PlayHideCard
            // runs them.
            cardAlphaTween.ResetToBeginning();
            cardPosTween.ResetToBeginning();
        }
        else
        {
            cardShow.Init(false);
        }
    }

    private void OnCardMoveFinish()
    {
        ShowCard();
    }

    private void PlayHideCard()
    {
        cardAlphaTween.ResetToBeginning();
        cardPosTween.ResetToBeginning();
        cardAlphaTween.PlayForward();
        cardPosTween.PlayForward();
    }

    private void PlayEffect() 
    {
        titleTween.PlayForward();
        effectControl.SetPlay(false, null);
    }

    private void ShowItemList(OnBack onback)
    {
        // itemShowList must have at least _itemList.Count slots, because the timer loads one slot
        // per item.
        if (_itemList.Count == 1)
        {
            itemShowList[0].transform.localPosition = new Vector3();
        }
        else
        {
            itemShowList[0].transform.localPosition = new Vector3(OneLeft, 0f);
        }
        GTimer.AddTimer(MonoMainScene.mono, 100, _itemList.Count,
            (obj) =>
            {
                // The timer's currentCount picks which item and slot to load on this tick.
                int i = (obj as GTimer).currentCount;
                itemShowList[i].Load(_itemList[i], true);
            },
            (obj) =>
            {
                // After the last tick a one-shot timer of 500 runs the finish callback, and the
                // repeating timer removes itself.
                GTimer.AddTimer(MonoMainScene.mono, 500, (obj2) => { 
                    onback();
                });
                (obj as GTimer).DelThis();
            }
            , true);
    }

    private void OnShowFinish() 
    {
        _lock = false;
        finishShow.SetActive(true);
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        PrayRewardInfo info = objs[0] as PrayRewardInfo;
        _itemList = info.ItemList;
        // Only the first extra reward is shown, as an NGUI colour-tagged name followed by its
        // count. With none, the label is empty.
        exItemText.text = info.ExItemList.Count > 0 ? "[FF00FF]" + info.ExItemList[0].CardData.GetName() + "[-][EEEEEE]x" + info.ExItemList[0].Count + "[-]" : string.Empty;
        Init();
        base.OnTryOpen(objs, callback);
    }

    private void Init()
    {
        _cards.Clear();
        // Card rewards are always queued. Card and equipment chips are queued only above Green
        // border; all other rewards show only in the icon row.
        foreach (BagItem item in _itemList.ItemList)
        {
            if (item.Type == RewardType.Card)
            {
                _cards.Add(item);
                continue;
            }

            if (item.Type == RewardType.CardChip || item.Type == RewardType.EquipChip)
            {
                if (item.CardData.GetBorderType() > CardBorderType.Green)
                {
                    _cards.Add(item);
                }
            }
        }

        foreach (UICardICO icobg in itemShowList)
        {
            icobg.Init(false);
        }

        cardShow.gameObject.SetActive(false);
        cardICOShow.gameObject.SetActive(false);

        // Clicks stay blocked until the icon row has finished.
        _lock = true;
        cardAlphaTween.ResetToForward(true);
        cardPosTween.ResetToForward(true);
        titleTween.ResetToForward(true);
        cardShow.Init(false);
        finishShow.SetActive(false);
    }
}
