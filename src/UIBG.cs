/*
 * Sizes a full-screen background when it wakes, and also runs in the editor. It stretches
 * canScaleImg to Config.NowScale times a reference height, subtracts downBG's height, and makes
 * the side masks 70 shorter. It also shows or hides the help button and sends its click to the
 * current GameMainScene.
 */
using UnityEngine;
/// <summary>
/// UI背景图
/// </summary>
[ExecuteInEditMode]
public class UIBG : MonoBehaviour {
    private const int DEF_WEIGHT = 988;
    private const int BIG_DEF_WEIGHT = 1014;
    /// <summary>
    /// 顶部UI节点
    /// </summary>
    public UIAnchor topUI;
    /// <summary>
    /// 底部背景
    /// </summary>
    public UISprite downBG;
    /// <summary>
    /// 可伸缩背景节点
    /// </summary>
    public UISprite canScaleImg;
    /// <summary>
    /// 底部左边节点
    /// </summary>
    public GameObject downLeft;
    /// <summary>
    /// 底部右边节点
    /// </summary>
    public GameObject downRight;
    /// <summary>
    /// 底部左边文字
    /// </summary>
    public UILabel dlText;
    /// <summary>
    /// 底部右边文字
    /// </summary>
    public UILabel drText;
    /// <summary>
    /// 左边遮挡节点
    /// </summary>
    public UISprite leftMask;
    /// <summary>
    /// 右边遮挡节点
    /// </summary>
    public UISprite rightMask;
    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject backBtn;
    /// <summary>
    /// 帮助类型
    /// </summary>
    public E_GameHelpType helpType;
    public UnityEngine.GameObject helpBtn;

    public bool isBigUI;
    public bool isAutoScale = true;

    public int defWeight {
        get {
            // The reference height is 1014 for big panels and 988 otherwise.
            return isBigUI ? BIG_DEF_WEIGHT : DEF_WEIGHT;
        }
    }

	void OnEnable() {
		topUI.pixelOffset.y = 3f;
	}
	
	void OnDisable() {
	}
    void Awake() {
        if (isAutoScale)
        {
            AutoScale();
        }
        //是否有帮助按钮
        if (helpType != E_GameHelpType.None)
        {
            // helpBtn must be assigned whenever helpType is not None.
            helpBtn.SetActive(true);
            UIEventListener.Get(helpBtn).onClick = OnShowHelp;
        }
        else if(helpBtn!=null)
        {
          	helpBtn.SetActive(false);
        }
	}

    void OnShowHelp(GameObject obj)
    {
        mainScene.SetHelpInfoShow(true, helpType);
    }
	
	private void AutoScale(){
		// Example: NowScale 1.2 gives 1185 after truncating 1185.6; with downBG 100 tall this is
		// 1085, and the masks become 1015.
		canScaleImg.height=(int)(Config.NowScale * defWeight) - downBG.height;
        RefreshMask();
	}

    public void SetUseScale(bool used)
    {
        if (used)
        {
            canScaleImg.height = (int)(Config.NowScale * defWeight);
        }
        else
        {
            // The unscaled version uses the reference height as is, before downBG is subtracted
            // below.
            canScaleImg.height = defWeight;
        }
        canScaleImg.height-=downBG.height;
        RefreshMask();
    }

    private void RefreshMask()
    {
        leftMask.height = rightMask.height = canScaleImg.height - 70;
    }

	public int height{
		get{
			return canScaleImg.height;
		}
	}
	
	public bool isWideScreen{
		get{
            return true;
		}
	}

    public GameMainScene mainScene
    {
        get {
            return MonoMainScene.GetNowScene<GameMainScene>();
        }
    }
}
