/*
 * Lets the user dismiss their guild after choosing to pay its level's cost in gold or in money.
 * Enabling the panel looks up the cost row for the guild's current level, selects gold by default
 * and shows both prices. The dismiss button asks for confirmation, checks the chosen balance and
 * sends the request. A successful reply wipes the local guild data and returns the game to its
 * main window.
 */
using UnityEngine;

public class DismissGuildUI : UIBaseTab
{
    public UIToggle checkBoxMoney;
    public UIToggle checkBoxGold;
    public UILabel money;
    public UILabel gold;

    public GameObject enterClick;
    public GameObject cancelClick;
    public UIMessage uiMessage;

    /// <summary>
    /// Cost row for the guild's current level. It is reloaded on every enable and read again inside
    /// the confirmation callback.
    /// </summary>
    GuildLevelItem _levelInfo;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(enterClick).onClick = OnDismiss;
        UIEventListener.Get(cancelClick).onClick = OnCancel;
        UIEventListener.Get(checkBoxMoney.gameObject).onClick = OnClickMoney;
        UIEventListener.Get(checkBoxGold.gameObject).onClick = OnClickGold;

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    private void Refresh()
    {
        _levelInfo = Global.GetInstance().guildLevelData.GetItemByLevel(Global.GetInstance().userGuild.Level);
        // The two toggles are kept mutually exclusive by hand. Passing null is fine because the
        // handlers ignore their argument.
        OnClickGold(null);
        money.text = _levelInfo.NeedMoney.ToString();
        gold.text = _levelInfo.NeedGold.ToString();

    }

    private void OnClickMoney(GameObject obj)
    {
        checkBoxMoney.value = true;
        checkBoxGold.value = false;
    }
    private void OnClickGold(GameObject obj)
    {
        checkBoxMoney.value = false;
        checkBoxGold.value = true;
    }
    void OnDismiss(GameObject obj)
    {
        // Taken at click time: 1 pays with gold and 2 with money, and the same code is sent to the
        // server.
        int type = checkBoxGold.value ? 1 : 2;
        
           
            uiMessage.Load("[4d2d09]确定要解散粉丝团吗?解散粉丝团将会失去明星身份和特权,所有粉丝将会失去全部贡献和奇术等级![-]", () =>
            {
                if (type == 1)
                {
                    if (!Global.GetInstance().user.CanDecGold(_levelInfo.NeedGold))
                    {
                        // If the cost can't be paid, the dialog closes first and then the matching
                        // purchase screen opens; no request is sent.
                        uiMessage.Close(() =>
                        {
                            InfoUIHelper.BuyGlod(null);
                        });
                        return;
                    }
                }
                else
                {
                    if (!Global.GetInstance().user.CanDecMoney(_levelInfo.NeedMoney))
                    {
                        uiMessage.Close(() =>
                        {
                            InfoUIHelper.BuySilver(null);
                        });
                        return;
                    }
                }

                UIAlter.Open();
                NetManager.DismissGuild(MonoMainScene.mono, type, (receive) =>
                {
                    uiMessage.Close();
                    // strData must be an integer string, since int.Parse throws on anything else.
                    // The reply counts as success only when the request completed and the value is
                    // 1.
                    if (receive.isComplate && int.Parse(receive.body.strData) == 1)
                    {
                        UIAlter.Close();
                        Global.GetInstance().userGuild.Clear();
                        Global.GetInstance().user.guildID = 0;
                        Global.GetInstance().gamewindowstate = GameWindowState.GameMain;  
                    }
                    else
                        UIAlter.ShowInfo("解散失败");
                });
            }, true);
            
        
        
    } 
    void OnCancel(GameObject obj)
    { 

    }
}
