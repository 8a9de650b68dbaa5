/*
 * A VIP badge that shows itself, takes the background sprite for the level from CardStyle.GetVipBG
 * and writes the level number.
 */
using UnityEngine;

public class UIVipImg : UIBase 
{
    public UISprite uiVipBG;
    public UILableSprite labVip;
    public void Load(int viplv)
    {
        SetShow(true);
        uiVipBG.spriteName = CardStyle.GetVipBG(viplv);
        labVip.text = viplv.ToString();
    }
}
