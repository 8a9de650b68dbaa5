/*
 * Displays a role card frame. It loads the card image asynchronously, sets level, name, job icon,
 * border and awakening markers, scales to a size preset and can play a show animation. Load with
 * an IPlayer delegates to the RoleCard overload and then overwrites the name. A Panel widget's
 * depth and alpha control layering and visibility, and the starting depth is cached once so that
 * layer offsets are added to it rather than stacked. Closing releases the sprite through the base
 * class, and OnDisable does this automatically while AutoDisplay is set.
 */
using UnityEngine;

/// <summary>
/// 卡牌框
/// </summary>
[ExecuteInEditMode]
public class UICard : UIAssetBase
{
    public UICardType CardType;
    /// <summary>
    /// 背景及底角
    /// </summary>
    public UISprite SpriteBGJob;
    public UISprite SpriteBGBtm;
    public UISprite SpriteBGBorder;
    public UISprite SpriteJob;

    public RoleCard NowCard;

    public CardSize SizeType;

    public GameObject[] WakeLvs;

    public UIWidget Panel;

    protected override void Awake()
    {
        base.Awake();
        // Runs only when no card is assigned yet: the frame starts hidden at alpha 0 and applies
        // DefaultLayer as a depth offset when it is non-zero.
        if (NowCard == null)
        {
            BGImgType = AssetType.Card;
            Init(false);
            SetDefaultLayer();
            if (DefaultLayer != 0)
            {
                SetPanelLayer(DefaultLayer);
            }
        }
    }

    private void Start()
    {

    }
    /// <summary>
    /// 设置边框颜色
    /// </summary>
    /// <param name="value"></param>
    private void SetBorderColor(CardBorderType value)
    {
        mborderType = value;
        CardStyle.GetCardColor(value);
    }

    public virtual void SetPanelLayer(int Count)
    {
        SetDefaultLayer();
        if (Panel != null )
        {
            // Offset from the cached base depth, so repeated calls do not accumulate: a base of 10
            // with Count 2 gives 12 every time.
            Panel.depth = Paneldepth + Count;
        }
    }

    private int Paneldepth = -1;
    /// <summary>
    /// 获取Panel默认层级
    /// </summary>
    private void SetDefaultLayer()
    {
        // Caches the panel's first depth only once. Paneldepth must be negative beforehand for the
        // cache to fill, so the field starts at -1.
        if (Paneldepth > -1)
            return;
        if (Panel != null )
        {
            Paneldepth = Panel.depth;
        }
    }

    public int DefaultLayer;
    public GameObject BGAltas;
    public UISprite nowSprite;
    public UILabel labLV;
    public UILabel labName;
    public bool isImgZoom;

    public CardBorderType mborderType = CardBorderType.Gray;

     public bool isAnimaShow = true;

     public bool AutoDisplay = true;

    /// <summary>
    /// 加载有显示
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="player"></param>
    /// <param name="sizeType"></param>
    public virtual void Load(MonoBehaviour mono, IPlayer player,CardSize sizeType,OnBack onBack, bool isShow)
    {
        // The name is set after the RoleCard overload so that the player's name replaces the
        // card's colored name.
        Load(mono, player.GetCard(), sizeType, onBack, isShow);
        if (labName != null)
        {
          labName.text = player.PlayerName;
        }        
    }

    /// <summary>
    /// 加载 只有默认立绘 不设置等级
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="card">卡牌</param>
    /// <param name="sizeType">卡片大小类型</param>

    public virtual void Load(MonoBehaviour mono, RoleCard card, CardSize sizeType, OnBack onBack,bool isShow)
    {
        BGImgType = AssetType.Card;
        NowCard = card;

        if (TweenBehavior == null)
        {
            TweenBehavior = new UIOneTween(this);
        }

        mborderType = card.GetBGType;
        SetBorderColor(mborderType);
        if (labLV != null)
        {
            labLV.text = card.Level.ToString();
        }
        // Boss and mob cards show the card data's minimum level instead of the card's own level,
        // and pick one of two fixed job icons by job type.
        if (card.Type == RoleCardType.Boss || card.Type == RoleCardType.Mobs)
        {
            if (labLV != null)
            {
                labLV.text = card.CardData.MinLevel.ToString();
            }
            if (card.JobType == CardJobType.WZ || card.JobType == CardJobType.JX)
                SpriteJob.spriteName = "通用控件_魔";
            else
                SpriteJob.spriteName = "通用控件_妖";
        }
        else
            SpriteJob.spriteName = CardStyle.GetJobICOName(card.JobType);
        

        BGImgName = card.CardData.Image;

        SizeType = sizeType;
        if (labName != null)
        {
           labName.text = card.ToColorName();
        }       
        // Example: CardSize.Middle scales by 0.5; any size without its own case uses 1.
        switch (sizeType)
        {
            case CardSize.Small:
                ZoomImg(0.25f);
                break;
            case CardSize.Middle:
                ZoomImg(0.5f);
                break;
            case CardSize.Middle2:
                ZoomImg(0.75f);
                break;
            case CardSize.FightSize:
                ZoomImg(0.6f);
                break;
            default:
                ZoomImg(1);
                break;
        }

        LoadDynamicSprite(nowSprite, BGAltas, BGImgType, mono, data =>
        {
            if (data != null)
            {
                BGTexture = data.GetData<Texture2D>();
            }

            LoadSprite(nowSprite, BGAltas, card);

            // The sprite object is deactivated and reactivated before showing; with isAnimaShow
            // the show animation reports completion through onBack, otherwise the panel becomes
            // visible at once.
            if (isShow)
            {
                nowSprite.gameObject.SetActive(false);
                nowSprite.gameObject.SetActive(true);
                if (isAnimaShow)
                {
                    Show(true, onBack);
                }
                else
                {
                    Init(true);
                    onBack();
                }
            }
            else
            {
                onBack();
            }
        });

        // Activates one marker per awakening level: WakeLV 2 with four markers turns on the first
        // two and hides the rest.
        for (int i = 0; i < WakeLvs.Length; i++)
        {
            if (i < card.WakeLV)
                WakeLvs[i].SetActive(true);
            else
                WakeLvs[i].SetActive(false);
        }
    }

    /// <summary>
    /// 按比例缩放
    /// </summary>
    /// <param name="zoom"></param>
    private void ZoomImg(float zoom)
    {
        // With isImgZoom only the image sprite scales; otherwise the whole card transform does.
        if (isImgZoom)
        {
            nowSprite.transform.localScale = new Vector3(zoom, zoom, zoom);
        }
        else
        {
            transform.localScale = new Vector3(zoom, zoom, zoom);
        }
    }

    /// <summary>
    /// 初始化 Panel透明度
    /// </summary>
    public virtual void Init(bool Show)
    {
        if (Panel != null )
        {
            Panel.alpha = Show ? 1 : 0;
        }
    }


    /// <summary>
    /// 关闭
    /// </summary>
    public void Close(OnBack onBack)
    {
        // The sprite is released only after the hide animation finishes, and onBack follows the
        // release.
        Show(false, () =>
        {
          base.Close(nowSprite);
          if (onBack != null)
               onBack();
        });
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Closes at once without animation: it releases the sprite and sets the panel alpha to 0.
        base.Close(nowSprite);
        Init(false);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (AutoDisplay)
        {
            Close();
        }
    }
}
