/*
 * List row for one copy level in the evolution card selection. SetInfo stores the level, and
 * Refresh draws its icon, coloured name and opening level. A click passes the level to
 * mainui.OnSelectCopy unless the level is locked or hidden.
 */
using UnityEngine;

public class CardESelectItemCog : UIListItemMove
{

    public UICardICO cardIcon;
    public UILabel cardName;
    public UILabel evolutionInfo;

    public SelectEvolutionCardUI mainui;

    public GameObject selectClick;

    CopyLevelData _copy;
    CopyLevelState _state = CopyLevelState.Lock;

    void Start()
    {
        UIEventListener.Get(selectClick).onClick = OnClickItem;
    }

    bool islock
    {
        get { return _state == CopyLevelState.Lock || _state == CopyLevelState.Hide; }
    }

    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    public void SetInfo(CopyLevelData copy)
    {
        _copy = copy;
        Refresh();
    }

    void OnClickItem(GameObject obj)
    {
        if (islock) return;
        if (_copy == null) return;
        mainui.OnSelectCopy(_copy);
    }

    void Refresh()
    {
        if (_copy == null) return;
        _state = Global.GetInstance().usercopy.GetCopyLevelState(_copy);
        // The level's icon field is parsed as a card static ID, so a non-numeric value throws
        // here.
        RoleCard role = new RoleCard(int.Parse(_copy.icon));
        cardIcon.Load(role);
        cardName.text = "[" + CardStyle.GetCardColorString(role.GetBGType) + "]" + _copy.levelname + "[-]";
        evolutionInfo.text = islock ? "[FF0000]开启等级:" + _copy.openlevel + "[-]" : "开启等级:" + _copy.openlevel;
    }
}
