/*
 * Decides which pre-fight screen opens and holds the helper list and the formation screen as two
 * child screens. OnTryOpen checks the fight mode's entry conditions, may start the fight at once,
 * and otherwise opens the helper list or the formation screen, recording the choice in
 * _canOpenHelperUI. SetShow then shows only that child.
 */
using UnityEngine;

public class TeamSortMainUI : UIBase {
	public UIBuyMessage uiBuyMessage;
	public TeamSortSelectHelperUI selectHelperUI;
	public TeamSortUI softUI;
	
	/// <summary>
	/// True only when the helper list opened with helpers in it; SetShow reads it to pick which
	/// child to show.
	/// </summary>
	private bool _canOpenHelperUI = false;
	
	public bool isOpen {
		get {
			if(selectHelperUI.activeSelf || softUI.activeSelf) {
				return true;
			}
			return false;
		}
	}
	
	protected override void Awake() {
		base.Awake ();
	}
	
	public override void RecvUIEvent (string evename, object data)
	{

	}
	
	protected override void OnTryOpen (object[] objs, opencallback callback)
	{
		// objs[1] is the fight mode: SINGLE and NEWGUIDE skip the checks, COPY needs only the
		// HasSPCopy check, and any other mode also fails when BagCountView returns true.
		if(objs.Length > 1 && ((int)objs[1] == (int)ServerHelp.BEAT_MODE.SINGLE ||(int)objs[1] == (int)ServerHelp.BEAT_MODE.NEWGUIDE))
		{
			
		}
		else if(objs.Length > 1 && (int)objs[1] == (int)ServerHelp.BEAT_MODE.COPY)
		{
			if(!InfoUIHelper.HasSPCopy(uiBuyMessage))
			{
				// When a check fails the callback is never called, so this screen does not open.
				UIAlter.Close();
				return;
			}
		}
		else
		{
			if(InfoUIHelper.BagCountView() || !InfoUIHelper.HasSPCopy(uiBuyMessage))
			{
				UIAlter.Close();
				return;
			}
		}
		
		if (NewGameHelper.NeedSkipTeamSort()) {
			softUI.StartFight ();
			return;
		}
		
		_canOpenHelperUI = false;
		// objs[0] set to true asks for the helper list first; a null ui back from it means there
		// were no helpers, so the formation screen opens instead.
		if(objs[0] != null && (bool)objs[0]) {
			selectHelperUI.TryOpen(new object[1], (ui) => {
				if(ui != null) {
					_canOpenHelperUI = true;
					base.OnTryOpen (null, callback);
				}
				else {
					softUI.TryOpen(new object[1], (ui2) => {
						base.OnTryOpen (null, callback);
					}, false);
				}
			}, false);
		} else  {
			softUI.TryOpen(new object[1], (ui2) => {
				base.OnTryOpen (null, callback);
			}, false);
		}
	}
	
	public override void SetShow (bool bshow)
	{
		if (bshow) {
			MonoMainScene.GetNowScene<GameMainScene>().CloseMainUI ();
		}
		MonoMainScene.AddSetActive (gameObject, bshow);
		if(bshow) {
			// Exactly one child is shown, chosen by the result OnTryOpen recorded.
			selectHelperUI.SetShow(_canOpenHelperUI);
			softUI.SetShow(!_canOpenHelperUI);
		} else {
			selectHelperUI.SetShow(false);
			softUI.SetShow(false);
		}
	}
}
