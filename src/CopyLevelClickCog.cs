/*
 * Map marker for one level of a chapter. SetInfo only stores the data. The next Update reads the
 * level state from the user copy data, places and scales the marker, and sets its name and stars,
 * then loads the enemy icon. Locked icons are greyed, and the first Now level refreshed while the
 * user copy flag is set plays a thunder effect before its icon appears. Clicking opens the active
 * or the ordinary level info window, depending on state.
 */
using UnityEngine;

public class CopyLevelClickCog : MonoBehaviour
{
	public bool doHideLevel = false;

	public UISpriteCard copylevelicon;
	public GameObject newOpenImg;
	public UILabel copylevelname;
    private CopyLevelState _levelstate;

    public CopyLevelInfoUI copyLevelInfoUI;
    public ActiveCopyLevelInfoUI activeLevelInfoUI;
    public CopyStarCog starCog;

	private CopyLevelData _copyleveldata;

    private bool _canrefresh = false;

    public CopyLevelState levelstate{
        get{
            return _levelstate;
        }

        set{
            _levelstate = value;
            RefreshState();
        }
    }

	public int CopyLevelID{
		get{
				return _copyleveldata.nowid;
		}
	}

	public EffectControl thunedEffect;

	private void Start()
    {

    }

	private void Update()
	{
		if (_canrefresh)
		{
			// Refresh waits until data exists. The flag stays set until then, so Refresh runs on
			// the first Update after SetInfo, once per call.
			if (_copyleveldata == null) return;
				_canrefresh = false;
			Refresh();
		}
		
	}

	public void SetInfo(CopyLevelData item)
	{
		_copyleveldata = item;
		_canrefresh = true;
	}

    private void OnClick()
    {
        if(levelstate == CopyLevelState.Active)
        {
            activeLevelInfoUI.TryOpen(_copyleveldata, (ui) =>
            {
                ui.SetShow(true);
            });
            return;
        }
        if (levelstate == CopyLevelState.Now || levelstate == CopyLevelState.Clear)
        {
            copyLevelInfoUI.TryOpen(_copyleveldata, (ui) =>
            {
                if (_copyleveldata.nowid == 1101)
                {
                    GuideMgr.GetInstance().SendGuideMsg("点击[C1101]关卡");
                }

                ui.SetShow(true);
            });
        }
    }

	private void Refresh()
	{
		levelstate = Global.GetInstance().usercopy.GetCopyLevelState(_copyleveldata);
		// Stars are hidden for active levels and for levels with zero stars.
		if (_levelstate == CopyLevelState.Active)
		{
			starCog.gameObject.SetActive(false);
		}
		else if(_copyleveldata.StarCount == 0)
		{
            starCog.gameObject.SetActive(false);
		}
		else
		{
            starCog.gameObject.SetActive(true);
            starCog.SetStar(_copyleveldata.StarCount);
		}

		// The icon must parse as an int, or this throws before the marker is placed.
		RoleCard ico = new RoleCard(int.Parse(_copyleveldata.icon));

		Vector3 icopos = gameObject.transform.localPosition;

		icopos.x = _copyleveldata.itempos.x;
		icopos.y = _copyleveldata.itempos.y;
		
		gameObject.transform.localPosition = icopos;
		
		// Boss levels are drawn at 1.2 scale; all others are reset to 1.
		if(_copyleveldata.isBoss){
			gameObject.transform.localScale = new UnityEngine.Vector3(1.2f, 1.2f, 1.2f);
		}else{
            gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        }

		copylevelname.text = "[" + _copyleveldata.GetNameColor() +"]" + _copyleveldata.levelname + "[-]";

        // The final argument is true exactly for the states the callback does not show itself,
        // that is, neither Lock nor Now.
        copylevelicon.Load(MonoMainScene.mono, ico, CardSize.Small, () =>
        {
            if (_levelstate == CopyLevelState.Lock)
            {
                ViewHelper.SetAshing(copylevelicon.SpriteCard);
                copylevelicon.Show(true);
            }
            if(_levelstate == CopyLevelState.Now)
            {
                UserCopy copy = Global.GetInstance().usercopy;
                // The flag is cleared at once, so only one level plays the effect each time the
                // flag is set.
                if (copy.hasEffect)
                {
                    copy.hasEffect = false;
                    Debug.Log(_copyleveldata.levelname + " 雷击");
                    thunedEffect.SetPlay(false, () =>
                    {
                        thunedEffect.gameObject.SetActive(false);
                        copylevelicon.Show(true);
                    });
                }
                else
                {
                    copylevelicon.Show(true);
                }
            }
        }, (_levelstate != CopyLevelState.Lock && _levelstate != CopyLevelState.Now));

    }
    
    private void RefreshState()
    {
        if(doHideLevel == true)
        {
            // With doHideLevel set, Lock and None markers are hidden and skip the new-open image.
            if (levelstate == CopyLevelState.Lock || levelstate == CopyLevelState.None)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        // The new-open image marks a Now level that has not yet earned any star.
        newOpenImg.SetActive(levelstate == CopyLevelState.Now && _copyleveldata.StarCount == 0);
    }
}
