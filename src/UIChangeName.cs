/*
 * Rename dialog. Open fills the name field with the current name, shows the panel once its
 * background loads, and rebinds the back and confirm buttons with the given price. ChangeName
 * rejects names that are empty, longer than six characters or unchanged. It then asks for
 * confirmation, checks gold and sends the new name. On success it stores the name locally, pushes
 * a user-info update and closes.
 */
using UnityEngine;

public class UIChangeName : UIBase
{
    public GameObject btnBack;
    public GameObject btnEnter;
    public UILabel username;
    public UIBackground uiBG;
    public UIMessage uiMessage;

    public void Open(int gold) 
    {
        username.text = Global.GetInstance().user.name;
        uiBG.LoadDynamicSprite(MonoMainScene.mono, () => { SetShow(true); });
        UIEventListener.Get(btnBack).onClick = (go) => { SetShow(false); };
        // Assigning onClick replaces the earlier handler, so repeated opens do not stack handlers
        // and the latest price wins.
        UIEventListener.Get(btnEnter).onClick = (go) => { ChangeName(gold); } ;
    }

    void ChangeName(int gold) 
    {
        if (username.text.Length == 0)
        {
            UIAlter.ShowInfo("昵称不能为空");
                return;
        }
        // Length counts UTF-16 characters, so six Chinese characters pass and seven are rejected.
        if (username.text.Length > 6)
        {
            UIAlter.ShowInfo("昵称不能超过6个字");
            return;
        }
        if (username.text == Global.GetInstance().user.name)
        {
            UIAlter.ShowInfo("昵称没有改变");
            return;
        }

        uiMessage.Load("[4d2d09]更换昵称需要花费元宝 [ff3600]" +gold+ "[-]\n是否确定更换[-]", () =>
            { 
                if (!Global.GetInstance().user.CanDecGold(gold))
                {
                    // When gold is short, the message closes, then the dialog hides and the gold
                    // purchase prompt opens.
                    uiMessage.Close(() => { SetShow(false); 
                    InfoUIHelper.BuyGlod(null); });
                    return;
                }

                uiMessage.Close();
                UIAlter.Open();
                SpecialSerManager.GetInstance().ChangeName(username.text, success =>
                {
                    if (success)
                    {
                        Global.GetInstance().user.name = username.text;
                        Global.GetInstance().UpdateUserInfo(null);
                        SetShow(false);
                        UIAlter.ShowInfo("更改昵称成功");
                    }
                    else
                    {
                        UIAlter.OpenFail();
                    }
                });
            }, true); 
            return;
        
    }
}
