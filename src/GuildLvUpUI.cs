/*
 * Shows the guild's current level and experience next to the next level's requirements, and asks
 * the server to raise the level. A missing row for level + 1 marks the top level. In that case the
 * next-level labels are blanked, and the upgrade button reports the limit instead of sending a
 * request.
 */
using UnityEngine;

public class GuildLvUpUI : UIBaseTab
{
    public UILabel nowLv;
    public UILabel nowExp;
    public UILabel nextLv;
    public UILabel needExp;
    public UILabel openSkill;

    public GameObject enterClick;

    /// <summary>
    /// Read through the global each time, so every use sees the current guild object.
    /// </summary>
    Guild guild
    {
        get { return Global.GetInstance().userGuild; }
    }
    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(enterClick).onClick = OnLvUp;
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    private void Refresh()
    {
        nowLv.text = guild.Level.ToString();
        nowExp.text = guild.Exp.ToString();
        var levelinfo = Global.GetInstance().guildLevelData.GetItemByLevel(guild.Level + 1);
        var curLevel= Global.GetInstance().guildLevelData.GetItemByLevel(guild.Level);
        if (levelinfo == null)
        {
            nextLv.text = string.Empty;
            needExp.text = string.Empty;
            openSkill.text = string.Empty;
        }
        else
        {
            nextLv.text = (guild.Level + 1).ToString() + string.Empty;
            // The experience shown comes from the current level's row, while the unlocked skill
            // comes from the next level's row.
            needExp.text = curLevel.NeedExp.ToString();
            openSkill.text = levelinfo.OpenSkill;
        }
    }

    private void OnLvUp(GameObject obj)
    {
        var levelinfo = Global.GetInstance().guildLevelData.GetItemByLevel(guild.Level + 1);
        if (levelinfo == null)
        {
            UIAlter.ShowInfo("已经到达最高级");
            return;
        }

        UIAlter.Open();
        NetManager.GuildLvUp(MonoMainScene.mono, (receive) =>
        {
            if (receive.isComplate && int.Parse(receive.body.strData) == 1)
            {
                // Only the local level is incremented; experience is left as it was.
                Global.GetInstance().userGuild.Level++;
                UIAlter.ShowInfo("升星成功");
            }
            else
                UIAlter.ShowInfo("升星失败");
        });
    }
}
