/*
 * Shows a skill's name with its level out of its maximum, and its description, greyed when the
 * skill is not active; null clears the labels and hides pointShow.
 */
using UnityEngine;

/// <summary>
/// 技能信息显示
/// </summary>
public class SkillInfoShowCog : MonoBehaviour
{
    public UILabel skillName;
    public UILabel skillDes;
    public GameObject pointShow;

    private Skill _skill;

    public void SetInfo(Skill skill)
    {
        _skill = skill;
        Refresh();
    }

    void Refresh()
    {
        if (_skill == null)
        {
            skillName.text = string.Empty;
            skillDes.text = string.Empty;
            pointShow.SetActive(false);
            return;
        }
        pointShow.SetActive(true);
        skillName.text = _skill.Name;
        // An inactive skill shows level 0: with a maximum of 5, an active level-3 skill reads
        // (3/5) and an inactive one (0/5).
        skillName.text += "(" + (_skill.IsActive ? _skill.Level : 0) + "/" + _skill.MaxLevel + ")";
        skillDes.text = (_skill.IsActive ? "[EEEEEE]" : "[A0A0A0]") + _skill.Info + "[-]";
    }
}
