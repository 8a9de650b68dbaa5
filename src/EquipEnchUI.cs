/*
 * A tab for inlaying a gem into a piece of equipment and taking it out again. OnTryOpen takes an
 * optional card from objs[0] and wires the equipment picker. Refersh then sets isInlay, the icons
 * and the buttons from the card's GemID. Picking a gem goes through UIGemSelect and
 * RefreshBtnInlay, which fills in the bonus text. Both inlay and take-out ask for confirmation
 * through uiMsg and then call NetManager. Only after a successful response and the effect do they
 * change the card's GemID, refresh the card, recompute its hero and reload the icon. Disabling the
 * tab clears the selection through InitView.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEnchUI : UIBaseTab {

    /// <summary>
    /// Once isFunOpen has found the function unlocked, this stays true and InfoUIHelper is not
    /// asked again.
    /// </summary>
    public bool IsOpen = false;
    public UIBG bg;
    public EquipSelectUI selectEquipUI;
    public UIGemSelect selectGemUI;
    public UICardICO equipIcon;
    public UICardICO gemIcon;
    public GameObject btnEquip;
    public GameObject btnGem;
    public GameObject addPropertyObj;
    public UILabel lab_addProperty;
    public UILabel lab_propertyNum;
    public UILabel lab_GroupProAdd;
    public GameObject btnInlay;
    public GameObject btnTakeOut;
    public UIMessage uiMsg;
    //特效界面
    public CardMoreEffect effect;

    public UIBackground uiBG;//背景
    static OnBack ano;
    /// <summary>
    /// A null value means no equipment is chosen; InitView and OnTryOpen reset it.
    /// </summary>
    private EquipCard _selectCard;
    private Gem _selectGem;

    /// <summary>
    /// True when the selected card already holds a gem. It blocks a second inlay and turns the gem
    /// slot into a take-out button.
    /// </summary>
    private bool isInlay = false;

    protected OpenFunType FunType = OpenFunType.EEquip;
    void Start()
    {
        InitBG();
        UIEventListener.Get(btnGem).onClick = OnBtnGem;
        UIEventListener.Get(btnInlay).onClick = OnBtnInlay;
        UIEventListener.Get(btnTakeOut).onClick =OnBtnTakeOut;
    }
    /// <summary>
    /// If a gem is already inlaid, the gem slot starts a take-out instead. Otherwise it opens the
    /// gem list sorted by level, stores the picked gem and redraws the bonus preview.
    /// </summary>
    private void OnBtnGem(GameObject obj)
    {
        if (_selectCard == null)
        {
            UIAlter.ShowInfo("请先选择装备");
            return;
        }
        if (isInlay) {
            TakeOutGem();
        } else {
            selectGemUI.Open(CardSortType.Lv, new OnBackData(delegate(object obj1) {
                _selectGem = obj1 as Gem;
                selectGemUI.SetShow(false);
                RefreshBtnInlay();
            }), delegate(UIBase ui) {
                selectGemUI.SetShow(true);
            }
            );
        }
    }
    //镶嵌符文
    private void OnBtnInlay(GameObject obj)
    {
        if (_selectCard == null)
        {
            UIAlter.ShowInfo("请选择装备");
            return;
        }
        if (_selectGem == null)
        {
            UIAlter.ShowInfo("请选择镶嵌的符文");
            return;
        }
        if (isInlay)
        {
            UIAlter.ShowInfo("符文已镶嵌在装备上");
            return;
        }
        // Cards below quality 4 are refused; the message asks for purple quality or better.
        if (_selectCard.Quality < 4)
        {
            UIAlter.ShowInfo("紫色以上品质的装备才能镶嵌符文");
            return;
        }

        //弹出确认窗口
        uiMsg.Load("[4d2d09]是否确定镶嵌[-]", delegate {
            UIAlter.Open();
            NetManager.GemInlay(MonoMainScene.mono, _selectCard.ID, _selectGem.StaticID, delegate(NetReceive receive) {
                if (receive.isComplate) {
                    effect.SetPlay(false, delegate {
                        isInlay = true;
                        gemIcon.Load(_selectGem);
                        btnInlay.SetActive(false);
                        btnTakeOut.SetActive(true);
                        // GemID is set before _selectCard.Refresh so the card's own values include
                        // the gem before the hero totals are recomputed from it.
                        _selectCard.GemID = _selectGem.StaticID;
                        _selectCard.Refresh();
                        RoleCard heroCard = _selectCard.HeroCard;
                        // A null HeroCard means the equipment is not worn, so there are no hero
                        // totals to update.
                        if (heroCard != null) {
                            RoleCardHelper.AppendEquipValue(heroCard);
                        }
                        equipIcon.Load(_selectCard);

                        UIAlter.Close();
                        UIAlter.ShowInfo("镶嵌成功");
                    }, null);
                } else {
                    UIAlter.OpenFail();
                }
            });

            // The confirm dialog is hidden as soon as the request is sent, without waiting for the
            // response.
            uiMsg.SetShow(false);
        }, true);
    }

    //取出符文
    private void OnBtnTakeOut(GameObject obj)
    {
        // Take-out needs both a known gem and an inlaid state; either one missing gives the same
        // message.
        if (_selectGem == null || isInlay == false)
        {
            UIAlter.ShowInfo("装备未镶嵌符文");
            return;
        }
        TakeOutGem();
    }
    //取出符文
    private void TakeOutGem() {
        // The prompt shows the take-out price from EnchGem.Rem_Silver. On confirm, a price at or
        // above the player's silver closes the dialog and opens the silver purchase; otherwise the
        // take-out request is sent.
        uiMsg.Load("[4d2d09]取出[ff3600]" + _selectGem.Name + "[-]需要消耗[ff3600] " + _selectCard.EnchGem.Rem_Silver + " [-]银两，并且套装属性会产生变化" + "\n" + "是否确定拆分[-]", delegate {
            if (_selectCard.EnchGem.Rem_Silver >= Global.GetInstance().user.money) {
                uiMsg.Close(delegate {
                    InfoUIHelper.BuySilver(
                        null
                    );

                });
            } else {
                uiMsg.Close();
                UIAlter.Open();
                NetManager.GemTakeOut(MonoMainScene.mono, _selectCard.ID, delegate(NetReceive receive) {
                    if (receive.isComplate) {
                        effect.SetPlay(false, delegate {
                            isInlay = false;
                            gemIcon.SetShow(false);
                            _selectGem = null;
                            addPropertyObj.SetActive(false);
                            lab_propertyNum.text = "[ffff00]请在仙符槽添加仙符[-]";
                            lab_GroupProAdd.text = string.Empty;
                            btnTakeOut.SetActive(false);
                            btnInlay.SetActive(true);
                            // GemID 0 means no gem, which matches the GemID > 0 test in Refersh.
                            _selectCard.GemID = 0;
                            _selectCard.Refresh();
                            RoleCard heroCard = _selectCard.HeroCard;
                            if (heroCard != null) {
                                RoleCardHelper.AppendEquipValue(heroCard);
                            }
                            equipIcon.Load(_selectCard);

                            UIAlter.Close();
                            UIAlter.ShowInfo("成功取出镶嵌在装备上的符文");
                        }, null);
                    } else {
                        UIAlter.OpenFail();
                    }
                });
            }

        }, true);

    }

    private void InitBG()
    {
        bg.downLeft.SetActive(false);
        bg.downRight.SetActive(false);
    }
    //检查是否开启
    public bool isFunOpen()
    {
        // The result is cached in IsOpen, so once the function is unlocked it is never checked
        // again.
        if(IsOpen == true || InfoUIHelper.IsOpenFun(FunType)) {
            IsOpen = true;
            return IsOpen;
        }
        return false;
    }
    /// <summary>
    /// If the function is locked, OnOpenFail handles the open. objs[0] is read directly, so callers
    /// must pass an array with at least one element. base.OnTryOpen waits until the background
    /// sprite has loaded.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback) {
        if (!isFunOpen()) {
            this.OnOpenFail(objs, callback);
            return;
        }
        _selectCard = null;
        if (objs[0] != null) {
            _selectCard = objs[0] as EquipCard;
        }
        selectEquipUI.SetShow(false);
        // The handler is reassigned on every open. onSltOne is cleared before TryOpen and set only
        // inside its open callback, then cleared after a pick, so a selection is handled only
        // while the picker is showing.
        UIEventListener.Get(btnEquip).onClick = delegate(GameObject go) {
            selectEquipUI.onSltOne = null;
            selectEquipUI.TryOpen((object)CardSelectType.Gem, delegate(UIBase ui) {
                selectEquipUI.onSltOne = new OnBackData(delegate(object obj) {
                    _selectCard = (obj as EquipCard);
                    selectEquipUI.SetShow(false);
                    selectEquipUI.onSltOne = null;
                    Refersh();

                });
                selectEquipUI.SetShow(true);
            }
            );
        };
        Refersh();
        bg.helpType = E_GameHelpType.EEquip;

        uiBG.LoadDynamicSprite(MonoMainScene.mono, delegate {
            base.OnTryOpen(objs, callback);
        });
    }

    /// <summary>
    /// Handles three states. With no card it calls InitView. With a card whose GemID is above 0 it
    /// builds a Gem from that ID, treats it as inlaid and draws the bonuses through
    /// RefreshBtnInlay. With a card that has no gem it shows an empty gem slot and the inlay
    /// button.
    /// </summary>
    public void Refersh()
    {
        if (_selectCard != null)
        {
            if(_selectCard.GemID > 0)
            {
                isInlay = true;
                equipIcon.SetShow(true);
                gemIcon.SetShow(true);
                equipIcon.Load(_selectCard);
                Gem _gem = new Gem(_selectCard.GemID);
                gemIcon.Load(_gem);
                _selectGem = _gem;
                btnInlay.SetActive(false);
                btnTakeOut.SetActive(true);
                RefreshBtnInlay();
            }
            else
            {
                isInlay = false;
                equipIcon.SetShow(true);
                gemIcon.SetShow(false);
                equipIcon.Load(_selectCard);
                _selectGem = null;
                addPropertyObj.SetActive(false);
                lab_propertyNum.text = "[ffff00]请在仙符槽添加仙符[-]";
                lab_GroupProAdd.text = string.Empty;
                btnInlay.SetActive(true);
                btnTakeOut.SetActive(false);
            }            
        }
        else
        {
            InitView();
        }
    }

    /// <summary>
    /// Needs _selectCard whenever _selectGem is set, because both paths read it. Gets the bonus
    /// text from the card's EnchGemEffectList when that list is not empty. Otherwise it builds a
    /// preview from the gem effect table, looked up by gem level and equipment type, plus the first
    /// required class for weapons.
    /// </summary>
    private void RefreshBtnInlay()
    {
        if (_selectGem != null)
        {
            // The gem icon shows the owned count only for a gem that is not yet inlaid.
            if (!isInlay)
            {
                gemIcon.SetShow(true);
                gemIcon.Load(_selectGem, _selectGem.Count);
            }
            addPropertyObj.SetActive(true);

            if (_selectCard.EnchGemEffectList.Count != 0)
            {
                string str = string.Empty;
                foreach (EffectProperty ep in _selectCard.EnchGemEffectList)
                {
                    string val = ep.ToValueString();
                    // These three effect types are percentages, so a percent sign is added.
                    if(ep.Type == CardEffectEnum.acdmg || ep.Type == CardEffectEnum.ddmg || ep.Type == CardEffectEnum.curea )
                        val += "%";
                    str = str + ep.ToTypeString() + "  + " + val + "\n";
                }
                lab_addProperty.text = str;
            }
            else
            {
                GemItem gemitem = _selectGem.DataGem;
                EquipCardData equipData = Global.GetInstance().equipCardData;
                List<EffectProperty> ListProperty = new List<EffectProperty>();
                EquipCardItem ecitem = equipData.GetEquipCard(_selectCard.StaticID);

                GemEffectItem gemData = Global.GetInstance().gemEffectData.GetGemEffect(gemitem.Level, _selectCard.EquipType, (_selectCard.EquipType == (int)EQU_TYPE_ENUM.武器 ? ecitem.NeedClassList[0] : 0));
                int effectvalue = 0;
                // Each index is cast to CardEffectEnum, so an entry's position in gemData.Effects
                // is its effect type, and zero entries are skipped. For example, Effects [0, 30,
                // 0] gives one entry of type 1 with value 30.
                for (var i = 0; i < ecitem.Effects.Length; i++)
                {
                    effectvalue = gemData.Effects[i];
                    if (effectvalue != 0)
                        ListProperty.Add(new EffectProperty((CardEffectEnum)i, effectvalue));
                }
                string str = string.Empty;
                foreach (EffectProperty ep in ListProperty)
                {
                    string val = ep.ToValueString();
                    if (ep.Type == CardEffectEnum.acdmg || ep.Type == CardEffectEnum.ddmg || ep.Type == CardEffectEnum.curea)
                        val += "%";
                    str = str + ep.ToTypeString() + "  + " + val + "\n";
                }
                lab_addProperty.text = str;
            }
            // GemSuitInfo returns an array indexed by enmKey. The suitcount entry is parsed as an
            // int and shown out of 6, and the strKey entry holds the set bonus text.
            string[] strs = EquipCardHelper.GemSuitInfo(_selectCard, _selectGem, isInlay);
            int sum = int.Parse(strs[(int)EquipCardHelper.enmKey.suitcount]);
            string groupEf = strs[(int)EquipCardHelper.enmKey.strKey];
            lab_propertyNum.text = "[ffff00]仙符属性加成[-]（" + sum + "/6）";
            lab_GroupProAdd.text = groupEf;            
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        // Clearing the view here means the next open starts with nothing selected unless objs
        // passes a card.
        base.OnDisable();
        InitView();

    }
    protected override void OnDisabledFinish()
    {
        // The selector's cached page is dropped only after closing has finished, so reopening
        // within one session keeps the page.
        selectGemUI.ClearPage();
        base.OnDisabledFinish();
    }
    public void InitView()
    {
        _selectCard = null;
        _selectGem = null;
        equipIcon.SetShow(false);
        gemIcon.SetShow(false);
        addPropertyObj.SetActive(false);
        lab_propertyNum.text ="[ffff00]请点击装备槽选择紫色以上品质的装备[-]";
        lab_GroupProAdd.text = string.Empty;
        btnInlay.SetActive(true);
        btnTakeOut.SetActive(false);

    }
    public override void SetShow(bool bshow) 
    {
        // Visibility goes through MonoMainScene.AddSetActive instead of the base SetShow.
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
