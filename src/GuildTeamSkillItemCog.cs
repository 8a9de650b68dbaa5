/*
 * Shows one team skill. SetInfo stores it and fills its icon, name, level and effect; the last two
 * are NGUI colour-tagged text, with a gold caption and a light grey value.
 */
using UnityEngine;

public class GuildTeamSkillItemCog : MonoBehaviour {

    public UICardICO skillIcon;

    public UILabel skillName;

    public UILabel skilllv;

    public UILabel skillEffect;
    
    public void SetInfo(GuildSkill skill) {
        _skill = skill;
        Refresh();
    }

    private void Refresh() {
        skillIcon.Load(_skill);
        skillName.text = _skill.GetName();
        skilllv.text = "[FFCC00]战术等级  [-][EEEEEE]" + _skill.SkillLevel + "[-]";
        skillEffect.text = "[FFCC00]效果  [-][EEEEEE]" + _skill.Effect + "[-]";
    }

    private GuildSkill _skill;
}
