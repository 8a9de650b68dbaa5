/*
 * Shows a before-and-after comparison of a card. LoadOld shows both card images, sets the title
 * and the old force or aptitude, and snapshots six properties of the selected card. LoadNew later
 * reads the same card again and lists each property's old and new value, so LoadOld must run
 * first. Main cards are compared by Force and other cards by Aptitude over its maximum.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 如果是上阵卡牌，则只显示武力，否则只显示成长
/// </summary>
public class UICardWakeOver : UIBase
{

    public UIBG bg;
    public UICard cardShowOld;
    public UICard cardShow;
    /// <summary>
    /// 保留的属性
    /// </summary>
    public UILabel labTitle;

    /// <summary>
    /// 保留属性
    /// </summary>
    public UILabel labTitleNew;

    /// <summary>
    /// 训练后的属性
    /// </summary>
    public UILabel nowAptitude;

    /// <summary>
    /// 训练后的属性
    /// </summary>
    public UILabel newAptitude;

    /// <summary>
    /// Rows line up by index with SHOW_EFFECT_LIST and are built on first use by InitPropertyList.
    /// </summary>
    public List<PropertyItemShow> propertyList = new List<PropertyItemShow>();

    public PropertyItemShow showitem;
    public UIGrid listShowGrid;

    /// <summary>
    /// 确定按钮
    /// </summary>
    public GameObject btnClose;

    private RoleCard _selectCard;

    /// <summary>
    /// 显示的属性
    /// </summary>
    private List<CardEffectEnum> SHOW_EFFECT_LIST = new List<CardEffectEnum>() {
			CardEffectEnum.hp,
			CardEffectEnum.att,
			CardEffectEnum.pdef,
			CardEffectEnum.mdef,
			CardEffectEnum.crit,
			CardEffectEnum.evasion,
	};

    /// <summary>
    /// 录入的属性值
    /// </summary>
    private EffectProperty[] nowpropertys;

    protected override void Awake()
    {

    }

    /// <summary>
    /// Each disable sends a guide message through GuideMgr.
    /// </summary>
    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭炼魂阁界面");
        base.OnDisable();
    }

    void Start()
    {
        InitBG();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void InitBG()
    {
        // 隐藏选中等效果 
        bg.downLeft.SetActive(false);
        bg.downRight.SetActive(false);

    }

    public void LoadOld(RoleCard oldCard, RoleCard card)
    {
        this._selectCard = oldCard;
        RefreshOld(card);
    }

    /// <summary>
    /// The close handler runs onClose, when one is given, before hiding the panel. It is rebound on
    /// every call, so only the latest callback is used.
    /// </summary>
    public void LoadNew(OnBack onClose)
    {
        UIEventListener.Get(btnClose).onClick = (GameObject obj) =>
        {
            if (onClose != null)
            {
                onClose();
            }
            SetShow(false);
        };

        RefershNew();


        SetShow(true);
    }





    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }

    /// <summary>
    /// 刷新旧界面
    /// </summary>
    void RefreshOld(RoleCard card)
    {
        cardShowOld.Load(MonoMainScene.mono, this._selectCard, CardSize.Big, () => { }, true);
        cardShow.Load(MonoMainScene.mono, card, CardSize.Big, () => { }, true);

        // A main card shows Force. Other cards show Aptitude and GetMaxAptitude, so aptitude 45
        // with a maximum of 60 reads 45/60.
        if (this._selectCard.isMainCard)
        {
            labTitle.text = labTitleNew.text = "战力";
            nowAptitude.text = _selectCard.Force.ToString();
        }
        else
        {
            labTitle.text = labTitleNew.text = "成长";
            nowAptitude.text = _selectCard.Aptitude.ToString() + "/" + _selectCard.GetMaxAptitude();
        }

        CopyProperty();
    }

    /// <summary>
    /// 刷新新界面
    /// </summary>
    void RefershNew()
    {
        if (this._selectCard.isMainCard)
        {
            labTitle.text = labTitleNew.text = "战力";
            newAptitude.text = _selectCard.Force.ToString();
        }
        else
        {
            labTitle.text = labTitleNew.text = "成长";
            newAptitude.text = _selectCard.Aptitude.ToString() + "/" + _selectCard.GetMaxAptitude();
        }

        ClearPropertyShow();
        RefreshPropertyShow();
    }

    /// <summary>
    /// 清空原有属性
    /// </summary>
    void ClearPropertyShow()
    {
        // Rows are created the first time they are cleared.
        if (propertyList.Count == 0) InitPropertyList();
        foreach (PropertyItemShow p in propertyList)
        {
            p.ClearShow();
        }
    }

    /// <summary>
    /// 载入原有属性
    /// </summary>
    private void CopyProperty()
    {
        // Snapshot of the card's values in SHOW_EFFECT_LIST order; RefreshPropertyShow compares
        // against it.
        nowpropertys = new EffectProperty[SHOW_EFFECT_LIST.Count];
        for (int i = 0; i < SHOW_EFFECT_LIST.Count; i++)
        {
            nowpropertys[i] = new EffectProperty(SHOW_EFFECT_LIST[i], this._selectCard.GetPropertyByType(SHOW_EFFECT_LIST[i]));
        }
    }

    /// <summary>
    /// 刷新属性显示
    /// </summary>
    private void RefreshPropertyShow()
    {
        // Reads nowpropertys by index, so CopyProperty must already have run for this card. Each
        // row gets the snapshot value and the current value, and the attack row uses the card's
        // AtkName instead of the generic type text.
        if (this._selectCard == null)
            return;
        for (int i = 0; i < SHOW_EFFECT_LIST.Count; i++)
        {
            var p1 = nowpropertys[i];
            var p2 = new EffectProperty(SHOW_EFFECT_LIST[i], this._selectCard.GetPropertyByType(SHOW_EFFECT_LIST[i]));
            if (p1.Type == CardEffectEnum.att)
            {
                propertyList[i].SetInfo(this._selectCard.AtkName, p1.Value, p2.Value);
            }
            else
            {
                propertyList[i].SetInfo(p1.ToTypeString(), p1.Value, p2.Value);
            }
        }
    }

    /// <summary>
    /// 初始化属性条目
    /// </summary>
    private void InitPropertyList()
    {
        // The template is active while cloning so every row starts active, and each row is
        // initialised with value 0 for its property.
        showitem.gameObject.SetActive(true);
        for (int i = 0; i < SHOW_EFFECT_LIST.Count; i++)
        {
            GameObject g = PrefabHelper.InstantiatePrefab(showitem.gameObject, listShowGrid.gameObject);
            PropertyItemShow item = g.GetComponent<PropertyItemShow>();
            EffectProperty e = new EffectProperty(SHOW_EFFECT_LIST[i], 0);
            item.Init(e);
            propertyList.Add(item);

        }
        showitem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }
}
