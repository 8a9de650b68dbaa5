/*
 * Holds one tutorial line's progress as a GuideID and a current step NowID, where -1 means
 * finished and -2 means sleeping, and lazily loads the step's GuideItem from GuideMgr. Matched
 * targets and level checks call NextGuide, which walks the step's next IDs: IDs that belong to
 * this guide move it forward, and the rest are handed to GuideMgr. SetNewID and Init clear the
 * cached item so it reloads for the new step.
 */
using System.Collections.Generic;

//基础的引导
public class BaseGuide {
	//引导数据
	public int GuideID;
	public int NowID;
	
	private GuideItem _guideItem;

	private static Dictionary<string, int> dic;

	public BaseGuide ()
	{
		GuideID = 0;
		NowID = 0;
	}

	public BaseGuide (int guideid, int nowid)
	{
		GuideID = guideid;
		NowID = nowid;
	}

	public GuideItem guideItem {
		get {
			if (_guideItem == null) {
				_guideItem = GuideMgr.GetInstance ().guideData.GetGuide (NowID);
			}
			return _guideItem;
		}
	}
	
	//是否可以休息,当前状态为-2为休息状态;目前表现为遇到没引导数据的情况进入休息状态
	public bool IsSleep {
		get {
			return NowID == -2;
		}
	}
	
	//是否已经完成,状态-1为完成状态
	public bool IsOver {
		get {
			return NowID == -1;
		}
	}
	
	public void Init (int guideid, int nowid)
	{
		GuideID = guideid;
		NowID = nowid;
		_guideItem = null;
	}
	
	public void SetNewID (int newid)
	{
		// The old step's overlay is closed before the ID changes, while guideItem still refers to
		// that step.
		MonoMainScene.GuideUI.CloseGuide (guideItem);
		Trace.LogWarning ("SetNewID " + NowID + "->" + newid);
		NowID = newid;
		_guideItem = null;
	}
	
	//存盘数据
	public string ToNetString ()
	{
		return "" + GuideID + ":" + NowID;
	}
	
	//检测点击目标(点击回复,按钮回复和事件回复),是否触发 下一阶段
	public virtual bool CheckGuideTarght (string targht)
	{
		if (!IsSleep && guideItem.Targht == targht && CheckCondition ()) {
			return NextGuide ();
		}
		return false;
	}

	
	//跳转到下一步
	public virtual bool NextGuide ()
	{
		// CanSave is read before the loop because SetNewID drops the cached item. For example,
		// with GuideID 8 the next ID 80020 stays in this guide, since 80020 / 10000 is 8; any
		// negative ID also counts as this guide's own.
		bool result = guideItem.CanSave;
		foreach (int nextid in guideItem.NextIDs) {
			if (IsMe (nextid)) {
				if (!IsOver) {
					SetNewID (nextid);
				}
			} else {
				GuideMgr.GetInstance ().SetGuideInfo (nextid);
			}
		}
		return result;
	}
	
	public bool IsMe (int id)
	{
		if (id < 0)
			return true;
		return GuideID == id / 10000;
	}
	
	public bool IsOpenLv (int lv)
	{
		return guideItem.OpenLevel <= lv;
	}

	public bool CheckOverLvTry (int lv)
	{
		checkCount = 0;
		return CheckOverLv (lv);
	}

	private int checkCount;

	//目标等级是否可以激活
	private bool CheckOverLv (int lv)
	{
		bool result = false;
		checkCount++;
		if (!IsSleep && guideItem.OverLevel <= lv) {
			bool a = NextGuide ();
			if (!result) {
				result = a;
			}
			// Each pass advances one step while OverLevel is still reached, and checkCount caps
			// the recursion at the number of guide entries.
			if (!IsOver && checkCount < GuideMgr.GetInstance ().guideData.Count) {
				bool b = CheckOverLv (lv);
				if (!result) {
					result = b;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// 刷新引导
	/// </summary>
	public virtual void Refresh ()
	{
		
	}
	
	public virtual bool CheckCondition ()
	{
		switch (guideItem.Condition) {
		case "回到主界面":
			return UIBaseMgr.GetInstance ().UIIsOpen ("TownMapUI");
		default:
			return true;
		}
	}
}
