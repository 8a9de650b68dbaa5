/*
 * Tab for choosing the team's matrix. The chosen id drives the check state of every option, the
 * bonus and penalty texts, the matrix name and the name of its restraint matrix, and the team's
 * skills are shown as cloned rows. An id of -1 means none is chosen, so enabling loads the team's
 * saved matrix; Clear puts it back to -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildTeamSelectMatrixUI : UIBaseTab {

    public List<GuildTeamMatrixSelectClick> matrixSelectList;

    public UILabel addInfo;

    public UILabel decInfo;

    public UILabel matrixName;

    public UILabel restraintName;

    public GuildTeamSkillItemCog skillShow;

    public UIGrid skillGrid;

    public UIScrollView skillView;

    /// <summary>
    /// Becomes true the first time the setter changes the id; nothing shown here sets it back to
    /// false.
    /// </summary>
    protected bool _doChgMatrix = false;

    public UIBG uiBg;

    private List<GuildTeamSkillItemCog> _showList = new List<GuildTeamSkillItemCog>();

    public bool doChgMatrix{
        get{return _doChgMatrix;}
    }

    protected int _matrixMethodId = -1;

    public int matrixMethodId {
        get { return _matrixMethodId; }
        set {
            // Setting the same id is ignored; a new id marks the matrix as changed and redraws.
            if (_matrixMethodId == value) {
                return;
            }
            _matrixMethodId = value;
            _doChgMatrix = true;
            RefreshMatrix();
        }
    }

	public void Clear(){
		this._matrixMethodId = -1;
	}

    protected override void OnEnable() {
        uiBg.downLeft.SetActive(false);
        base.OnEnable();
        if (_matrixMethodId == -1) {
            // Assigning the field directly means loading the saved id does not count as a change.
            _matrixMethodId = GuildBattleTeamMgr.TeamInfo.MatrixMethodId;
        }
        RefreshMatrix();
        RefreshSkill();
    }

    protected override void OnEnabledFinish() {
        base.OnEnabledFinish();
        if (_matrixMethodId == -1) {
            _matrixMethodId = GuildBattleTeamMgr.TeamInfo.MatrixMethodId;
        }
        RefreshMatrix();
        RefreshSkill();
    }
    protected override void OnDisabledFinish() {
        base.OnDisabledFinish();
        DestroyItem();
    }

    private void RefreshSkill() {
        // Skill rows are rebuilt from scratch on each call and destroyed again when the tab is
        // disabled.
        DestroyItem();

        skillShow.gameObject.SetActive(true);
        for (int i = 0; i < skillList.Count; i++) {
            GuildSkill skill = skillList[i];

            GameObject npcObj = PrefabHelper.InstantiatePrefab(skillShow.gameObject, skillGrid.gameObject);

            GuildTeamSkillItemCog cog = npcObj.GetComponent<GuildTeamSkillItemCog>();
            cog.SetInfo(skill);
            _showList.Add(cog);
        }
        skillShow.gameObject.SetActive(false);

        skillGrid.repositionNow = true;
    }

    private List<GuildSkill> skillList {
        get { return GuildBattleTeamMgr.TeamInfo.SkillList; }
    }

    protected void RefreshMatrix() {
        // Option buttons are updated before the lookup, so they reflect the id even when GetMatrix
        // finds nothing and the labels keep their old text.
        RefreshMatrixBtn();
        MatrixMethod m = Global.GetInstance().matrixData.GetMatrix(_matrixMethodId);
        if (m == null) {
            return;
        }
        addInfo.text = m.addInfo;
        decInfo.text = m.decInfo;
        matrixName.text = m.Name;
        restraintName.text = m.restraintMatrix.Name;
    }

    private void RefreshMatrixBtn() {
        foreach (var m in matrixSelectList) {
            m.CheckShow(_matrixMethodId);
        }
    }

    protected override void OnDisable() {
        DestroyItem();
        base.OnDisable();
    }

    public void DestroyItem() {
        foreach (GuildTeamSkillItemCog item in _showList) {
            Destroy(item.gameObject);
        }

        _showList.Clear();
    }
}
