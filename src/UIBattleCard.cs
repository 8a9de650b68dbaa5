/*
 * Drives one card's view during battle on top of UICard: its health bar, name label, up to five
 * buff icons, one cloned buff effect plus separate block and debuff effects, and the draw depth of
 * its child widgets. Load clears old buffs, sets the health bar and then draws the border for the
 * card type, while LoadMove redraws without touching buffs or health. Buff icons are redrawn from
 * the buffers list, and effects are cloned from the current battle scene's UIBuffer at the card's
 * current depth offset.
 */
using UnityEngine;
using Object = UnityEngine.Object;
public class UIBattleCard : UICard
{
    public const int MAXBUFFER = 5;
    public UIWidget[] ChildPanelWidget;
    public UIAnimation uiAnimation;
    public UIBlood uiBlood;
    public UISprite spriteCard;
    public UIBattleCard protectCard;
    public UIBattleName uiBattleName;
    private int Paneldepths = 0;
   //卡牌原始层级
    private int cardDepths;
    public bool IsPlayer = true;
    /// <summary>
    /// 子元素层级
    /// </summary>
    private int[] ChildPaneldepths;

    private UIBuffer uiBuffer;
    public UILabel labBuffer;
    public System.Collections.Generic.List<BufferType> buffers = null;
    private UIBufferEffectControl bufferEff = null;
    private GameObject bufferPos;
    private UIBufferEffectControl increaseBuffList = null;
    private UIBufferEffectControl effectBlock = null;
    private UIBuffer uiBlock;
    public UIFightChange fightUp;
    public UIFightChange fightDown;


    public UICardBuffer[] uiBuffers = new UICardBuffer[MAXBUFFER];


    /// <summary>
    /// BGImgType is set before Init and base.Awake, and Init(false) hides the health bar. Child
    /// depths are captured before any DefaultLayer offset is applied, so the snapshot holds
    /// unshifted values.
    /// </summary>
    protected override void Awake()
    {
        BGImgType = AssetType.Card;
        Init(false);
        base.Awake();
        SetDefaultLayers();
        if (DefaultLayer != 0)
        {
            SetPanelLayer(DefaultLayer);
        }
    }

    void Start()
    {
        // increaseBuffList starts as a component on this card; IncreaseBuff later replaces the
        // reference with a cloned effect.
        increaseBuffList = gameObject.AddComponent<UIBufferEffectControl>();
    }
    /// <summary>
    /// 有子场景卡片，
    /// </summary>
    /// <param name="Count"></param>
    public override void SetPanelLayer(int Count)
    {
        // Offsets are added to the depths captured once by SetDefaultLayers, so calls do not
        // accumulate: a child at depth 3 gets 13 for Count 10 and 23 for Count 20. Inactive
        // widgets keep the depth they had. The offset is also kept for later buff effects and
        // icons.
        Paneldepths = Count;
        SetDefaultLayers();
        if (ChildPanelWidget != null)
        {
            for (int i = 0; i < ChildPanelWidget.Length; i++)
            {
                UIWidget widget = this.ChildPanelWidget[i];
                if (widget.gameObject.activeSelf)
                {
                    widget.depth = ChildPaneldepths[i] + Count;
                }
            }
        }
    }
    /// <summary>
    /// 初始化子元素层级
    /// </summary>
    private void SetDefaultLayers()
    {
        // The body runs only while no snapshot exists, so later depth changes are never captured.
        // cardDepths is taken from spriteCard only if it is one of the child widgets; otherwise it
        // stays 0.
        if (ChildPanelWidget != null && ChildPaneldepths == null)
        {
            ChildPaneldepths = new int[ChildPanelWidget.Length];
            for (int i = 0; i < ChildPanelWidget.Length; i++)
            {
                UIWidget widget = this.ChildPanelWidget[i];
                if (widget == spriteCard)
                {
                    cardDepths = widget.depth;
                }
               
                ChildPaneldepths[i] = widget.depth;
            }
        }
    }
    /// <summary>
    /// 设置卡牌层级
    /// </summary>
    /// <param name="Count"></param>
    public void SetCardLayers(int Count)
    {
        // Same base-plus-offset rule as SetPanelLayer, applied to the card sprite alone.
        spriteCard.depth = Count + cardDepths;
    }
    /// <summary>
    /// 显示血量
    /// </summary>
    public void BloodShow()
    {
        if (uiBlood != null)
        {
            uiBlood.Show(true);
        }
    }

    public override void Init(bool Show)
    {
        base.Init(Show);
        if (!Show)
        {
            BloodClose();
        }
    }

    UIBuffer bufferList
    {
        get 
        {
            // Fetched from the current BattleMainScene on first use and kept, so that scene must
            // be the current one at that time.
            if (uiBuffer == null)
            {
                BattleMainScene BS = MonoMainScene.GetNowScene<BattleMainScene>();

                uiBuffer = BS.uiBufferList;
                return uiBuffer;

            }
            else
            {
                return uiBuffer;
            }

        }

    }
	
    /// <summary>
    /// 设置血条属性
    /// </summary>
    public void BloodClose()
    {
        if (uiBlood != null)
        {
            uiBlood.Show(false);
            // Refills the bar to the card's full HP while hiding it, so the next BloodShow starts
            // full.
            if (NowCard != null)
            {
                uiBlood.MaxHP = NowCard.HP;
                uiBlood.HP = NowCard.HP;
            }
        }
    }

    public override void Load(MonoBehaviour mono, RoleCard card, CardSize sizeType, OnBack onBack,bool isShow)
    {
        // Buff icons and effects left from a previous card are cleared before the new one is
        // drawn.
        ClearBuffer();
        ClearIncreaseBuff();
        BGImgType = AssetType.Card;
        if (uiBlood != null)
        {
            uiBlood.Init(card.Type);
            uiBlood.Show(false);
            uiBlood.MaxHP = card.HP;
            // A NowHP of 0 is read as unset and shows full health: HP 500 with NowHP 0 gives
            // 500/500, while NowHP 120 gives 120/500.
            if (card.NowHP != 0)
                uiBlood.HP = card.NowHP;
            else
                uiBlood.HP = card.HP;

        }

        base.Load(mono, card, sizeType, onBack,isShow);
        infoLoad(card);

    }
    public void ShowName()
    {
        this.uiBattleName.Load(this.NowCard.Name, this.NowCard.GetBGBorder(), false);
    }
    public void CloseName()
    {
        this.uiBattleName.Close();
    }

    public override void Show(bool isShow,OnBack onBack)
    {
        // With no TweenBehavior nothing happens and onBack is never called; otherwise the callback
        // runs after the tween, followed by the idle animation.
        if (TweenBehavior != null)
        TweenBehavior.Show(isShow, true, delegate()
        {
            if (onBack != null)
            {
                onBack();
            }
            if (uiAnimation != null)
            {
                uiAnimation.Idle();
            }
        });
    }
    public void BenchShow(bool isShow, OnBack onBack)
    {
        // Unlike Show, the alpha changes at once without a tween and the callback runs
        // immediately.
        Panel.alpha = (float)(isShow ? 1 : 0);
        if (onBack != null)
        {
            onBack();
        }
        if (uiAnimation != null)
        {
            uiAnimation.Idle();
        }
    }
    public void LoadMove(MonoBehaviour mono, RoleCard card, CardSize sizeType, OnBack onBack,bool isShow)
    {
        // Same as Load without clearing buffs or setting the health bar, so that state carries
        // over.
        BGImgType = AssetType.Card;
        base.Load(mono, card, sizeType, onBack,isShow);
        infoLoad(card);
    }

    void infoLoad(RoleCard card)
    {
        this.SpriteBGBorder.color = Color.white;

        // Types outside these four keep the previous border sprite; the job background is chosen
        // by border type as well.
        switch (card.Type)
        {
            case RoleCardType.Main:
                this.SpriteBGBorder.spriteName = CardStyle.GetMainCardBG(card.GetBorderType());
                break;
            case RoleCardType.Partner:
                this.SpriteBGBorder.spriteName = CardStyle.GetBCardBG(card.GetBorderType());
                break;
            case RoleCardType.Mobs:
                this.SpriteBGBorder.spriteName = CardStyle.GetMobsCardBG(card.GetBorderType());
                break;
            case RoleCardType.Boss:
                this.SpriteBGBorder.spriteName = CardStyle.GetBoosCardBG(card.GetBorderType());
                break;
        }
        this.SpriteBGJob.spriteName = CardStyle.GetJobBG(card.GetBorderType());
    }

    #region  buffer
    /// <summary>
    /// 添加除持续伤害之外的BUFF
    /// </summary>
    /// <param name="buffer"></param>
    public void AddAtkBuff(BufferType buffer,GameObject bufferPos)
    {
        // Block and Vampire never get an icon here, and a buff already listed is not added twice.
        if (buffer == BufferType.Block || buffer == BufferType.Vampire)
            return;
        if (buffers == null)
            buffers = new System.Collections.Generic.List<BufferType>();
        else
        {
            foreach (BufferType b in buffers)
            {
                if (b == buffer)
                    return;
            }
        }

        buffers.Add(buffer);
        ReBuff();

    }
    /// <summary>
    /// 删除非持续伤害BUFF
    /// </summary>
    /// <param name="buffer"></param>
    public void DltAtkBuff(BufferType buffer)
    {
        if (buffers == null)
            return;
        // Removes the first match only and redraws the icons even when none was found.
        for (int i = 0; i < buffers.Count; i++)
        {
            if (buffers[i] == buffer)
            {
                buffers.Remove(buffer);
                break;
            }
        }
        ReBuff();
    }
    /// <summary>
    /// 持续伤害添加特效和标签
    /// </summary>
    /// <param name="buffer"></param>
    public void AddBuffer(BufferType buffer,GameObject bufferPos)
    {
        // Kept so ReBuff places icons here. The new effect replaces the current one only when the
        // clone succeeded; otherwise the old effect stays.
        this.bufferPos = bufferPos;
        UIBufferEffectControl eff = bufferList.CloneBufferEffect(buffer, this.bufferPos,Paneldepths);
        if (eff != null)
        {
            ClearBufferEffect();
            this.bufferEff = eff;
        }
        if (this.buffers == null)
            buffers = new System.Collections.Generic.List<BufferType>();
        // A re-applied buff is moved to the end of the list. Its old effect is closed here unless
        // it was just replaced by the new one.
        for (int i = 0; i < buffers.Count; i++)
        {
            if (buffers[i] == buffer)
            {
                buffers.Remove(buffer);
                if (bufferEff != null && bufferEff != eff)
                {
                    bufferEff.Close();
                    bufferEff = null;
                }
                break;
            }
        }

        buffers.Add(buffer);

        ReBuff();
    }
    /// <summary>
    /// 持续伤害添加减益
    /// </summary>
    /// <param name="buffer"></param>
    public void IncreaseBuff(BufferType buffer, GameObject bufferPos)
    {
        // The cloned effect is held in increaseBuffList while the icon goes through AddAtkBuff, so
        // Block and Vampire get the effect but no icon.
        UIBufferEffectControl eff = bufferList.CloneBufferEffect(buffer, bufferPos, Paneldepths);

        increaseBuffList = eff;
        AddAtkBuff(buffer, bufferPos);
    }
    /// <summary>
    /// 持续伤害删除减益
    /// </summary>
    /// <param name="buffer"></param>
    public void DltIncreaseBuff(BufferType buffer)
    {
        // The icon is removed only when an effect is held.
        if (increaseBuffList == null)
            return;
        increaseBuffList.Close();
        DltAtkBuff(buffer);
    }
    /// <summary>
    /// 刷新BUFF列表
    /// </summary>
    void ReBuff()
    {

        // Slots fill from the start of buffers: with seven buffs only the first five show, and
        // with two the last three slots are closed. buffers must be non-null, which each caller
        // ensures first.
        for (int i = 0; i < MAXBUFFER; i++)
        {
            if (i < buffers.Count)
            {
                uiBuffers[i].SetBuffer(buffers[i], bufferPos);
                uiBuffers[i].SetPanelLayer(Paneldepths);
            }
            else
            {
                uiBuffers[i].Close();
            }

        }
    }
    /// <summary>
    /// 清除减益特效
    /// </summary>
    void ClearIncreaseBuff()
    {
        if (increaseBuffList != null)
        {
            increaseBuffList.Close();
            increaseBuffList = null;
        }
    }
    /// <summary>
    /// 删除BUFF
    /// </summary>
    /// <param name="buffer"></param>
    public void DltBuffer(BufferType buffer)
    {
        // Block and Vampire are ignored, as in AddAtkBuff, and the held effect is cleared only
        // when it matches the removed type.
        if (buffer == BufferType.Block || buffer == BufferType.Vampire)
            return;
        if (  bufferEff != null&&buffer == this.bufferEff.EffectType)
        {
            ClearBufferEffect();
        }
        if (buffers == null)
            return;
        for (int i = 0; i < buffers.Count; i++)
        {
            if (buffers[i] == buffer)
            {
                buffers.Remove(buffer);
                break;
            }
        }
        for (int i = 0; i < MAXBUFFER; i++)
        {
            if (i < buffers.Count)
            {
                uiBuffers[i].SetBuffer(buffers[i], bufferPos);
                uiBuffers[i].SetPanelLayer(Paneldepths);
                // With no effect left, one is cloned for the first shown buff that is not Medical,
                // so one effect stays visible while such a buff is among the five shown.
                if (bufferEff == null && buffers[i] != BufferType.Medical)
                {
                    bufferEff = bufferList.CloneBufferEffect(buffers[i], bufferPos, Paneldepths);
                }
            }
            else
            {
                uiBuffers[i].Close();
            }

        }
    }
    /// <summary>
    /// 清除BUFF逻辑
    /// </summary>
    public void ClearBuffer()
    {
        ClearBufferEffect();
        for (int i = 0; i < MAXBUFFER; i++)
        {
            // Slots are hidden directly rather than through Close.
            uiBuffers[i].gameObject.SetActive(false);
        }
        // buffers is still null if no buff was ever added. Load calls this first.
        if (buffers != null)
            buffers.Clear();
    }
    /// <summary>
    /// 清除BUFF的动画
    /// </summary>
    void ClearBufferEffect()
    {
        if (bufferEff != null)
        {
            bufferEff.Close();
            bufferEff = null;
        }
    }
    #endregion
    #region 卡牌状态逻辑

    /// <summary>
    /// 设置成垂死状态
    /// </summary>
    /// <param name="onBack"></param>
    public void SetDying(OnBack onBack = null)
    {
        // Dimming to 0.6 alpha is immediate, so onBack runs at once.
        Panel.alpha = 0.6f;
        if (onBack != null)
        {
            onBack();
        } 
    }

    public void AddBlock(BufferType block)
    {
        // Only one block effect exists at a time, and it is placed on the card itself rather than
        // at bufferPos.
        if (effectBlock == null)
        {
            effectBlock = bufferList.CloneBufferEffect(block, gameObject, this.Paneldepths);
        }
    }

    public void DltBlock()
    {
        if (effectBlock != null)
        {
            // The block effect's object is destroyed rather than closed like the other effects.
            Object.Destroy(effectBlock.gameObject);
            effectBlock = null;
        }
    }
    /// <summary>
    /// 播放战力升降效果
    /// </summary>
    public void FightChange(bool type)
    {
        // true plays the up effect, false the down one.
        if (!type)
        {
            fightDown.SetPlay();
        }
        else
        {
            fightUp.SetPlay();
        }
    }
    #endregion
}
