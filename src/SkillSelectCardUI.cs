/*
 * Card selection list for the skill screens that forwards picks to callbacks set by its owner. A
 * single pick goes to onSelectOnce, and confirm reaches onClickEnter only when the list is not in
 * Many mode. Unset callbacks are ignored.
 */
using UnityEngine;
using System.Collections.Generic;


public class SkillSelectCardUI : SelectCardUI
{
    public delegate void ClickEnter(List<RoleCard> selectList);
    public delegate void SelectOnce(RoleCard card);
    public SkillSelectCardUI.ClickEnter onClickEnter;
    public SkillSelectCardUI.SelectOnce onSelectOnce;

    public override void OnClickEnter(GameObject obj)
    {
        if (this.selectType == CardSelectType.Many)
        {
            return;
        }
        if (this.onClickEnter != null)
        {
            this.onClickEnter(this.selectList);
        }
    }
    public override void SelectOnceCard(RoleCard card)
    {
        if (this.onSelectOnce != null)
        {
            this.onSelectOnce(card);
        }
    }
}
