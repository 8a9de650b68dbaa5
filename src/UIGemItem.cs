/*
 * A list cell for one gem in the gem selector. SetInfo stores the gem, fills in the icon, colored
 * name, intro and owned count, and makes a click anywhere on the cell call the given callback.
 * DelThis destroys the cell, while DelActive only hides it so UIGemSelect can use it again.
 */
using UnityEngine;

public class UIGemItem : UIListItemMove {

    public UICardICO cardIcon;// 图片
    public UILabel cardName;// 名称
    public UILabel labCount;
    public UILabel labInfo;
    //当前符文
    public Gem _card;

    public string strMaterial = "[ffcc00]拥有数量[-] {0}";
    /// <summary>
    /// 删除自改
    /// </summary>
    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }
    public void DelActive()
    {
        base.DelThis();
        gameObject.SetActive(false);
    }
    public void SetInfo(Gem card, OnBack onSlt)
    {
        _card = card;
        Refresh();
        UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
        {
            onSlt();
        };
    }

    void Refresh()
    {
        // A null gem leaves the labels as they were.
        if (_card == null)
            return;
        
        //加载显示宝石信息   标题 和 内容
        cardIcon.Load(_card);
        cardName.text = CardStyle.ToColorName(_card.GetBorderType(), _card.Name);
        labInfo.text = _card.Intro;
        labCount.text = string.Format(strMaterial, _card.Count);
    }
}
