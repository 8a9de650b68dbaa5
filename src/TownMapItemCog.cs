/*
 * Drives one building on the town map: SetInfo fills its sprite, icon, name and position from a
 * TownMapItem, and a click opens the screen or window state that belongs to its type. While
 * enabled it listens for new-state updates and shows or hides its marker.
 */
using UnityEngine;

public class TownMapItemCog : MonoBehaviour {
	public UILabel text;
	public UISprite bg;
	public GameObject textShow;
	public TownMapItemType type;
	public GameMainScene mainscene;
	public GameObject newStateShow;
	public UISprite itemIco;

	private TownMapItem _towninfo;
	public TownMapItem towninfo {
		get {
			return _towninfo;
		}
	}

	// Use this for initialization
	void Start () {
		// A collider is added so the building receives clicks; the yinmishanghui building then
		// gets a box of its own size and offset.
		NGUITools.AddWidgetCollider (gameObject);

		if(type == TownMapItemType.yinmishanghui) {
			BoxCollider bc = gameObject.GetComponent<BoxCollider>();
			bc.center = new Vector3(124, -90);
			bc.size = new Vector3(200, 180);
		}
	}

	void OnEnable() {
		newStateShow.SetActive (NewStateMgr.GetInstance ().HasNewState (this));
		// The handler is added here and removed in OnDisable, so it runs only while the building
		// is enabled.
		Global.GetInstance ().Event_NewStateUpdate.add (OnRefreshState);
	}
	
	void OnDisable() {
		Global.GetInstance ().Event_NewStateUpdate.remove (OnRefreshState);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnRefreshState(object obj) {
		newStateShow.SetActive (NewStateMgr.GetInstance ().HasNewState (this));
	}
	
	private void Init() {
		// The type comes from the data, replacing the one set on the component, and OnClick
		// switches on it.
		type = _towninfo.itemtype;
		SetBG (_towninfo.icon);
		SetSmallIcon (_towninfo.smallicon);
		SetName (_towninfo.itemname, _towninfo.namepos);
		SetPos (_towninfo.itempos);
		// The marker is checked again because the type may have changed.
		newStateShow.SetActive (NewStateMgr.GetInstance ().HasNewState (this));
	}
	
	public void SetBG(string icon) {
		bg.spriteName = icon;
		bg.MakePixelPerfect ();
	}

	public void SetSmallIcon(string icon) {
		itemIco.spriteName = icon;
	}
	
	public void SetInfo(TownMapItem item) {
		_towninfo = item;
		Init ();
	}
	
	/// <summary>
	/// The Vector4 packs the position in x and y and the background's width and height in z and w.
	/// </summary>
	public void SetPos(Vector4 newpos) {
		Vector3 pos = gameObject.transform.localPosition;
		pos.x = newpos.x;
		pos.y = newpos.y;
		gameObject.transform.localPosition = pos;
		bg.width = (int)newpos.z;
		bg.height = (int)newpos.w;
	}
	
	public void SetName(string name, Vector2 namepos) {
		text.text = name;
		// Shorter names get wider line spacing: 2 characters give 10, 4 give 0, and 5 give -5.
		text.spacingY = (4-name.Length) * 5;
		Vector3 textpos = textShow.gameObject.transform.localPosition;
		textpos.x = namepos.x;
		textpos.y = namepos.y;
		textShow.gameObject.transform.localPosition = textpos;
	}
	
	public void OnClick() {	
		switch(type) {
		case TownMapItemType.yinmishanghui:
			mainscene.SetSShopShow(true);
			break;
		case TownMapItemType.xianfu:
			mainscene.SetGemUIShow(true);
			break;
		case TownMapItemType.kezhan:
			Global.GetInstance().gamewindowstate = GameWindowState.Inn;
			break;
		case TownMapItemType.xiuxiantan:
					mainscene.SetCardLvUpShow(true);
			break;
		case TownMapItemType.tiejiangpu:
			mainscene.SetEquipUIShow(true);
			break;
		case TownMapItemType.lianhunge:
			mainscene.SetResetAptitudeUIShow(true);
			break;
		case TownMapItemType.hanlinyuan:
					mainscene.SetSkillUIShow(true);
			break;
		case TownMapItemType.xiandouchang:
			GuideMgr.GetInstance().SendGuideMsg("打开仙斗场界面");
			Global.GetInstance().gamewindowstate = GameWindowState.Arena;
			break;
			case TownMapItemType.tongtianta:
			GuideMgr.GetInstance()
				.SendGuideMsg("打开通天塔界面");
			Global.GetInstance().gamewindowstate = GameWindowState.Babel;
			break;
		case TownMapItemType.mingxing:
			// A guildID of 0 opens the guild screen; otherwise the guild data is loaded first,
			// with a waiting box, and the map opens only on success.
			int guildId=Global.GetInstance().user.guildID;
			if(guildId==0)
			{
				mainscene.SetGuildUIShow(true);
			}
			else
			{
				UIAlter.Open();
				GuildDataManager.LoadGuild(MonoMainScene.mono,Global.GetInstance().userGuild,delegate(bool loadok) {
					if(loadok)
					{
						UIAlter.Close();
						Global.GetInstance().gamewindowstate = GameWindowState.GuildMap;
					}
					else
					{
						// On failure the waiting box is replaced by a message and the window state
						// is left unchanged.
						UIAlter.ShowInfo("进入明星失败,请重新尝试!");
					}
				});
			}
			break;
		case TownMapItemType.huanggong:
			mainscene.SetHuangGongUIShow(true);
			break;
		case TownMapItemType.nanbeishanghui:
			// nanbeishanghui opens the arena equipment screen through the arena UI.
			mainscene.arenaMainUI.OpenArenaEquip();
			break;
		case TownMapItemType.chucun:
			mainscene.SetBagUIShow(true);
			break;
		}
	}
}
