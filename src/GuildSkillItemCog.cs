/*
 * One row in the guild skill list, showing a skill's current and next effect and its guild level
 * and guild exp requirements. The learn button is active only when both requirements hold, and a
 * mask replaces it otherwise. At max level both are hidden. Learning sends a level-up request and,
 * on success, updates local state without fetching the list again.
 */
using UnityEngine;

public class GuildSkillItemCog : UIListItemMove
{
    public UILabel skillName;

    public UILabel nowEffect;

    public UILabel nextEffect;

    public UILabel needGuildLv;

    public UILabel needGuildExp;

    public UICardICO skillIco;

    public GameObject enterClick;

    public GameObject clickMask;

    GuildSkill _skill;

    void Awake()
    {
        UIEventListener.Get(enterClick).onClick = OnLearnSkill;
    }

    /// <summary>
    /// CanLearn is checked again here against the guild's current values, not the ones from the
    /// last Refresh.
    /// </summary>
    void OnLearnSkill(GameObject obj)
    {
        if (_skill == null || !CanLearn)
            return;

        UIAlter.Open();

        NetManager.GuildSkillLvUp(MonoMainScene.mono, _skill.ID, (receive) =>
        {
            if (receive.isComplate)
            {
                // Guild exp is deducted locally, and the row is rebuilt as a new GuildSkill one
                // level higher (level 3 becomes 4) and redrawn. Other rows keep the requirement
                // colors they last drew.
                Global.GetInstance().userGuild.Exp -= _skill.LevelUpExp;

                _skill = new GuildSkill(_skill.ID, _skill.SkillStaticID, _skill.SkillLevel + 1);

                Refresh();

                UIAlter.ShowInfo("研究技能成功");
            }
            else
                UIAlter.ShowInfo("研究技能失败");
        });
    }

    public void SetInfo(GuildSkill skill)
    {
        _skill = skill;
        Refresh();
    }

    void Refresh()
    { 
        skillName.text = _skill.ToSkillNameString();
        nowEffect.text = _skill.Effect;
        nextEffect.text = _skill.LevelUpEffect;
        skillIco.Load(_skill);

        // Unmet requirements are wrapped in NGUI red color tags. For example, a required guild
        // level of 5 shows in red while the guild is at level 3.
        needGuildLv.text = !HasLevel ? "[FF0000]" + _skill.NeedGuildLevel + "[-]" : _skill.NeedGuildLevel.ToString();
        needGuildExp.text = !HasExp ? "[FF0000]" + _skill.LevelUpExp + "[-]" : _skill.LevelUpExp.ToString();

        RefreshBtn();
    }

    void RefreshBtn()
    {
        if (_skill.IsMaxLevel)
        {
            enterClick.SetActive(false);
            clickMask.SetActive(false);
        }
        else
        {
            enterClick.SetActive(CanLearn);
            clickMask.SetActive(!CanLearn);
        }
    }

    bool CanLearn
    {
        get
        {
            return HasExp && HasLevel;
        }
    }

    bool HasLevel
    {
        get
        {
            return Global.GetInstance().userGuild.Level >= _skill.NeedGuildLevel;
        }
    }

    bool HasExp
    {
        get
        {
            return Global.GetInstance().userGuild.Exp >= _skill.LevelUpExp;
        }
    }
}
