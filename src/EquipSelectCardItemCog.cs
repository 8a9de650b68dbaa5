/*
 * List row for one EquipCardSelect in the equip selection list. It shows the icon, name, use level
 * and two effect strings. It also shows a badge when the card is equipped or inlaid. The selected
 * state is written back into the wrapped EquipCardSelect.
 */
using UnityEngine;

public class EquipSelectCardItemCog : UIListItemMove {

    public UICardICO cardIcon;

    public UILabel cardName;

    public UILabel cardLv;
    public UILabel cardProperty1;
    public UILabel cardProperty2;

    public EquipSelectUI mainui;

    public UILabel isEquipText;

    public GameObject usedShow;

    public UISelectItem checkBox;

    public EquipCard card { get { return _card.card; } }

    private bool _selected;

    /// <summary>
    /// The setter writes to _card, so SetInfo must have been called before it is used. checkBox is
    /// optional.
    /// </summary>
    public bool selected {
        get { return _selected; }
        set {
            _selected = value;
            _card.selected = _selected;
            if (checkBox != null) {
                checkBox.SetSelected(_selected);
            }
        }
    }

    public EquipCardSelect _card;

    public override void DelThis() {
        base.DelThis();
        Destroy(this.gameObject);
    }

    public void SetInfo(EquipCardSelect card) {
        _card = card;
        Refresh();
    }

    /// <summary>
    /// When mainui has an onSltOne callback it receives the card, and OnClickEquip is skipped.
    /// </summary>
    protected virtual void OnClick() {
        if (mainui.onSltOne != null) {
            mainui.onSltOne(card);
        } else {
            mainui.OnClickEquip(this);
        }
    }

    private void Refresh() {
        if (_card == null) {
            return;
        }
        cardIcon.Load(_card.card);
        cardName.text = _card.card.ToNameString();
        cardLv.text = "[FFCC00]使用等级  [-][EEEEEE]" + _card.card.EquipLv + "[-]";
        cardProperty1.text = _card.card.firstEffectString;
        cardProperty2.text = _card.card.secondEffectString;
        selected = _card.selected;

        UISprite usedspr = usedShow.GetComponent<UISprite>();
        // Equipped cards show the hero name when there is one, and the equipped or inlaid badge.
        // Idle cards show the badge only when inlaid.
        if (!card.isidle) {
            RoleCard rcard = card.HeroCard;
            if (rcard != null) {
                isEquipText.text = rcard.ToNameString();
            }
            usedShow.SetActive(true);
            if (card.isInlay) {
                usedspr.spriteName = "仙符镶嵌_已镶嵌";
            } else {
                usedspr.spriteName = "背包_已装备";
            }
        } else {
            isEquipText.text = string.Empty;
            if (card.isInlay) {
                usedShow.SetActive(true);
                usedspr.spriteName = "仙符镶嵌_已镶嵌";
            } else {
                usedShow.SetActive(false);
            }
        }
    }
}
