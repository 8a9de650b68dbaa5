/*
 * Shows one match between two entries with icons, names, popularity or cheer buttons, and replay
 * access. LoadQualifier serves the qualifier list, while Load also takes the cheer state and the
 * flower cost. Both treat a missing side as a bye, which shows popularity and hides the replay
 * button. Replays go through GoFightRecord, which picks a battle record by game index, and
 * cheering spends flowers through NetManager.Cheer.
 */
using UnityEngine;

public class UIVSItem : UIBase
{
    public UICardICO uiICOL;
    public UICardICO uiICOR;
    public UILabel labNameL;
    public UILabel labNameR;
    public UILabel labPopL;
    public UILabel labPopR;
    public GameObject goPopL;
    public GameObject goPopR;
    public GameObject btnPopL;
    public GameObject btnPopR;
    public UILabel labCount;
    public UILabel labTotla;
    public GameObject btnLook;
    public UIStarWarMessage uiStarWarMes;
    public UIMessage uiMessage;
    public GameObject gbBye;

    /// <summary>
    /// The match last loaded. Every click handler reads it at click time, not at load time.
    /// </summary>
    GuildVSInfo card;

    int needFlower;
    /// <summary>
    /// Called once after a successful cheer and then cleared, so a later cheer does not call it
    /// again unless it is set anew.
    /// </summary>
    public OnBack onCheer;

    string strBuyMes = "确定去 [ff3600]商城[-] 购买吗？";
    public string strCheerMes = "确定助威该明星吗？";
    private void Start()
    {
        UIEventListener.Get(uiICOL.gameObject).onClick = GuildWarTeamShowL;
        UIEventListener.Get(uiICOR.gameObject).onClick = GuildWarTeamShowR;
    }

    public void LoadQualifier(GuildVSInfo _card)
    {
        card = _card;
        bool isBye = false;
        if (card.LeftUser == null)
        {
            labNameL.text = "轮空";
            uiICOL.SetShow(false);
            isBye = true;
        }
        else
        {
            uiICOL.SetShow(true);
            labNameL.text = card.LeftUser.PlayerName;
            uiICOL.Load(card.LeftUser, card.LeftUser.ServerID);
        }
        if (card.RightUser == null)
        {
            labNameR.text = "轮空";
            uiICOR.SetShow(false);
            isBye = true;
        }
        else
        {
            uiICOR.SetShow(true);
            labNameR.text = card.RightUser.PlayerName;
            uiICOR.Load(card.RightUser, card.RightUser.ServerID);
        }
        if (isBye)
        {
            SetCheer(true);
            btnLook.SetActive(false);
            return;
        }
        // WinStateL 1 greys the right icon, 0 greys neither, and any other value greys the left.
        if (card.WinStateL == 1)
        {
            uiICOL.SetGray(false);
            uiICOR.SetGray(true);
        }
        else if (card.WinStateL == 0)
        {
            uiICOL.SetGray(false);
            uiICOR.SetGray(false);
        }
        else
        {
            uiICOL.SetGray(true);
            uiICOR.SetGray(false);
        }

        UIEventListener.Get(btnLook).onClick = (go) =>
        {
            GoFightRecord(0);
        };


    }
    public void Load(GuildVSInfo card, bool isCheer, int needFlower)
    {
        this.card = card;
        this.needFlower = needFlower;
        bool isBye = false;
        if (card.LeftUser == null)
        {
            labNameL.text = "轮空";
            uiICOL.SetShow(false);
            isBye = true;
        }
        else
        {
            uiICOL.SetShow(true);
            labNameL.text = card.LeftUser.PlayerName;
            uiICOL.Load(card.LeftUser, card.LeftUser.ServerID);
        }
        if (card.RightUser == null)
        {
            labNameR.text = "轮空";
            uiICOR.SetShow(false);
            isBye = true;
        }
        else
        {
            uiICOR.SetShow(true);
            labNameR.text = card.RightUser.PlayerName;
            uiICOR.Load(card.RightUser, card.RightUser.ServerID);
        }

        labTotla.text = "比赛分数 " + card.StrScore;

        if (isBye)
        {
            SetCheer(true);
            btnLook.SetActive(false);
            return;
        }
        SetCheer(isCheer);
        // Icons are greyed only when Count is 3. Then WinStateL 1 greys the right side and any
        // other value greys the left.
        if (card.Count != 3)
        {
            uiICOL.SetGray(false);
            uiICOR.SetGray(false);
        }
        else if (card.WinStateL == 1)
        {
            uiICOL.SetGray(false);
            uiICOR.SetGray(true);
        }
        else
        {
            uiICOL.SetGray(true);
            uiICOR.SetGray(false);
        }

        // The replay button appears only when the first game has a winner. Its dialog lists each
        // game's winner and maps its three replay actions to games 0, 1 and 2.
        if (GetWinName(0) == string.Empty)
            btnLook.SetActive(false);
        else
        {
            btnLook.SetActive(true);
            UIEventListener.Get(btnLook).onClick = (go) =>
            {
                uiStarWarMes.Load(GetWinName(0), GetWinName(1), GetWinName(2),
                    () =>
                    {
                        GoFightRecord(0);
                    },
                    () =>
                    {
                        GoFightRecord(1);
                    },
                    () =>
                    {
                        GoFightRecord(2);
                    }, true);
            };
        }
    }

    /// <summary>
    /// WinCount holds the winner of game i: 1 is the left user and 2 the right. Any other value
    /// means no winner and gives an empty name.
    /// </summary>
    private string GetWinName(int i)
    {
        var w = card.WinCount[i];
        if (w == 1)
            return card.LeftUser.PlayerName;
        if (w == 2)
            return card.RightUser.PlayerName;
        return string.Empty;
    }

    /// <summary>
    /// Same mapping as GetWinName, but it returns UserName, which GoFightRecord hands to the battle
    /// manager.
    /// </summary>
    private string GetWinNameNC(int i)
    {
        var w = card.WinCount[i];
        if (w == 1)
            return card.LeftUser.UserName;
        if (w == 2)
            return card.RightUser.UserName;
        return string.Empty;
    }

    private void GoFightRecord(int i)
    {
        // An index past the end of Battlefields is skipped, as is a game whose record is "0" or
        // empty.
        if (i > card.Battlefields.Length - 1 || card.Battlefields[i] == "0" || card.Battlefields[i] == string.Empty)
            return;
        if (uiStarWarMes != null)
        {
            uiStarWarMes.Close();
            BattleManager.GetInstance().WinName = GetWinNameNC(i);
        }
        else
            BattleManager.GetInstance().WinName = null;
        // The record string must parse as an integer. It becomes the record ID before BeAttack
        // starts the replay.
        Global.GetInstance().NormalFightRecordID = int.Parse(card.Battlefields[i]);
        InfoUIHelper.BeAttack();
    }

    public void SetCheer(bool isCheer)
    {
        if (isCheer)
        {
            // A bye side shows 0 popularity.
            labPopL.text = card.LeftUser == null ? "0" : card.LeftUser.Populartiy.ToString();
            labPopR.text = card.RightUser == null ? "0" : card.RightUser.Populartiy.ToString();
            goPopL.SetActive(true);
            goPopR.SetActive(true);
            btnPopL.SetActive(false);
            btnPopR.SetActive(false);
            return;
        }
        else
        {
            goPopL.SetActive(false);
            goPopR.SetActive(false);
            btnPopL.SetActive(true);
            btnPopR.SetActive(true);
            UIEventListener.Get(btnPopL).onClick = (go) =>
            {
                Cheer(card.LeftUser);
            };
            UIEventListener.Get(btnPopR).onClick = (go) =>
            {
                Cheer(card.RightUser);

            };
        }
    }

    private void Cheer(FightUserItem user)
    {
        var flowrenum = Global.GetInstance().user.flowernum;
        // With needFlower 5 and 3 flowers owned, isEnough is false. The message then ends with the
        // shop prompt, and confirming opens the gold shop instead of cheering.
        bool isEnough = needFlower <= flowrenum;
        uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
        uiMessage.Load(string.Format("[4d2d09]助威需要消耗 {0} 朵鲜花，您还有 {1} 朵鲜花，{2}[-]", "[ff3600]" + needFlower + "[-]", "[ff3600]" + flowrenum + "[-]", isEnough ? strCheerMes : strBuyMes),
            () =>
            {
                uiMessage.Close();
                if (isEnough)
                {
                    // The request names the user's GuildId, and onCheer runs only on success.
                    NetManager.Cheer(MonoMainScene.mono, user.GuildId, (isfinish) =>
                    {
                        if (isfinish && onCheer != null)
                        {
                            onCheer();
                            onCheer = null;
                        }
                    });
                }
                else
                    InfoUIHelper.ShowGoldShop();
            }, true);
    }

    public void DelThis()
    {
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Hides the row so a pooling owner can reuse it. DelThis destroys it instead.
    /// </summary>
    public void UnActiveThis()
    {
        this.gameObject.SetActive(false);
    }

    private void GuildWarTeamShowL(GameObject obj)
    {
        InfoUIHelper.GetUITips().SetGuildWarTeamShow(true,card.LeftUser);
    }
    private void GuildWarTeamShowR(GameObject obj)
    {
        InfoUIHelper.GetUITips().SetGuildWarTeamShow(true,card.RightUser);
    }
}
