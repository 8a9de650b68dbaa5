/*
 * Settlement panel shown after a raid. Init must be called first with the level and experience
 * fraction from before the raid, because Load draws those. Load shows the panel, fills in
 * experience or prestige, silver and the bonus amounts, builds one UIRaidItem per round of
 * rewards, and plays the entry animation. After AniTime the experience bar animates, through a
 * level-up step when the level rose. Then the rewards view and back button slide in, and only then
 * is the back button bound. Close reverses the tweens, destroys the reward rows and hides the
 * panel, but does nothing before ShowLevelAdd has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRaidAccout : UIBase
{
    public Raidfield raidfield;  
	public int OldLevel;
	public float OldExpRate;
	public UISprite SpExpRate;//经验条
	public int MaxExpWithd;

    public GameObject battleAccount;
    List<UIListTween> uiListTween;
    public UIWidget[] uiGOs;
    /// <summary>
    /// 是否升级
    /// </summary>
    public bool hasLvUp;
    /// <summary>
    /// mainBtnBottomMask
    /// </summary>
    public GameObject mainBtnBottomMask;

    private OnBack onLvUpBack;
    /// <summary>
    /// 显示文字
    /// </summary>
    public UILabel labExp;
    public UILabel labPrestige;
    public UILabel labGold;
    public UILabel labLevel;
    public UILabel labExpA;
    public UILabel labPrestigeA;
    public UILabel labGoldA;
    public int AniTime;
    public UISprite BtnBack;
    public GameObject goExp;
    public GameObject goExpLine;
    public GameObject goPrestige;
    public UIRaidItem raidItem;//一场奖励物品
    public GameObject uiGrid;//奖励物品的GRID容器
    public UIScrollView scrollView;
    public GameObject raidView;
    List<UIRaidItem> listShow = new List<UIRaidItem>();//显示的奖励列表

    private UIOneTween scrollViewTween;
    private UIOneTween raidTween;
    private UIOneTween btnBackTween;
                        
    public void Init(float expRate, int lv)
    {
        this.OldExpRate = expRate;
        this.OldLevel = lv;
    }
	/// <summary>
	/// 加载战局界面
	/// </summary>
    public void Load(Raidfield battlefield,OnBack onFinish,OnBack onBack)
    {
        this.SetShow(true);
        // A new tween is created on every Load.
        TweenBehavior = new UIOneTween(this);
        this.raidfield = battlefield;
        ShowAccount();
        this.onLvUpBack = onBack;
        LoadInfo(battlefield);
        LoadRewards(battlefield);
        //防止屏幕自动放大
        GTimer.AddTimer(MonoMainScene.mono,420,obj=>
        {
            // When the timer fires, a scale outside 0.9 to 1.1 on the x axis is reset to 1.
            if (battleAccount.transform.localScale.x > 1.1f || battleAccount.transform.localScale.x < 0.9f)
            {
                battleAccount.transform.localScale = new Vector3(1, 1, 1);
            }
        });

        this.Show(true,delegate
        {
            //出场动画时间
            GTimer.AddTimer(MonoMainScene.mono,AniTime,delegate
            {
            //按钮动画
                this.ShowLV(onFinish);
            });
        });
    }
    /// <summary>
    /// 展示账号面板
    /// </summary>
    void ShowAccount()
    {
        battleAccount.SetActive(true);
        mainBtnBottomMask.SetActive(true);
        // The list tweens are built once on the first Load; later loads replay them.
        if (uiListTween == null)
        {
            uiListTween = new List<UIListTween>();
            for (int i = 0; i < uiGOs.Length; i++)
            {
                UIListTween listTween = UIListTween.Load(uiGOs[i].gameObject);
                listTween.Show(true, true, null);
                uiListTween.Add(listTween);
            }
        }
        else
        {
            uiListTween.ForEach(listTween => listTween.Show(true, true, null));
        }

    }
        
    #region 创建绑定
    void CKBind()
    {
        UIEventListener.Get(BtnBack.gameObject).onClick = delegate(GameObject go)
        {
            // The handler reads onLvUpBack when clicked, so it calls the callback from the latest
            // Load.
            this.onLvUpBack();
        };     
    }
    #endregion

    #region 加载
    void LoadInfo(Raidfield battlefield)
    {
        int AddExp = BattleManager.GetInstance().AddExp;
        int AddPrestige = BattleManager.GetInstance().AddPrestige;
        int AddSilver = BattleManager.GetInstance().AddSilver;
        // A nonzero experience reward shows the experience row and bar and hides prestige;
        // otherwise prestige is shown in its place.
        if (battlefield.RewardExp!=0)
        {
            this.goExp.SetActive(true);
            this.goExpLine.SetActive(true);
            labExp.text = battlefield.RewardExp.ToString();
            // Bonus labels stay empty when the bonus is zero, else show "+N".
            labExpA.text = (AddExp == 0 ? string.Empty : "+" + AddExp.ToString()); 
            this.goPrestige.SetActive(false);
        }
        else
        {
            this.goPrestige.SetActive(true);
            labPrestige.text = battlefield.RewardPrestige.ToString();
            labPrestigeA.text = (AddPrestige == 0 ? string.Empty : "+" + AddPrestige.ToString()); 
            this.goExp.SetActive(false);
            this.goExpLine.SetActive(false);
        }
        labGold.text = battlefield.RewardSilver.ToString();
        labGoldA.text = (AddSilver == 0 ? string.Empty : "+" + AddSilver.ToString()); 
        labLevel.text = OldLevel.ToString();
        // The bar starts at the pre-raid fraction; for example, MaxExpWithd 400 and 0.25 give a
        // width of 100.
        SpExpRate.width = (int)(MaxExpWithd * OldExpRate);
    }
    #endregion

    #region 打开关闭
    public override void Show(bool isShow, OnBack onBack)
    {
        base.Show(isShow, onBack);
    }
    #endregion

    #region 加载奖励 显示
    /// <summary>
    /// 加载奖励物品
    /// </summary>
    public void LoadRewards(Raidfield battlefield)
    {
        raidItem.gameObject.SetActive(false);
        // Rows are numbered from 1 per round and kept in listShow until Close destroys them.
        if (battlefield.FinishRewards != null && battlefield.FinishRewards.Length > 0)
        {
            for (int i = 0; i < battlefield.FinishRewards.Length;i++ )
            {
                List<BagItem> bag = battlefield.FinishRewards[i];
                GameObject go = PrefabHelper.InstantiatePrefab(raidItem.gameObject, uiGrid);
                UIRaidItem item = go.GetComponent<UIRaidItem>();
                item.Load(bag,i+1);
                listShow.Add(item);
                go.SetActive(true);
            }
            // Rows are stacked vertically with 10 units of spacing, using each row's reported
            // height.
            ViewHelper.GridRePosition(listShow, UIGrid.Arrangement.Vertical, 10, false);
        }
    }

    #endregion

    #region 动画
    /// <summary>
    /// 显示升级动画
    /// </summary>
    public void ShowLV(OnBack onFinish)
    {
        User user = Global.GetInstance().user;
        // OldExpRate is updated to the current fraction, so the next Load starts from here unless
        // Init is called again.
        OldExpRate = user.GetExpRate();
        if (user.lv > OldLevel)//如果升级了 会有几段动画
        {
            InfoUIHelper.LoadLvUp();
            OldLevel = user.lv;
            // Example: from level 5 at 0.6 to level 6 at 0.2, the bar grows to full, the label
            // becomes 6, the bar drops to 0, then grows to 0.2 of full.
            TweenWidth tw = TweenWidth.Begin(SpExpRate,0.5f,MaxExpWithd);
            hasLvUp = true;
            // The handler is added as one-shot, so it is removed after it fires once.
            EventDelegate.Add(tw.onFinished, delegate
            {
                labLevel.text = user.lv.ToString();
                SpExpRate.width = 0;
                ShowLevelAdd(user,onFinish);                 
            },true);

        }
        else
        {//如果没有升级的话就走这一步的动画
            hasLvUp = false;
            ShowLevelAdd(user,onFinish);
        }        
        
    }
    /// <summary>
    /// 显示升级过后的动画
    /// </summary>
    public void ShowLevelAdd(User user,OnBack onFinish)
    {
        TweenWidth tw = TweenWidth.Begin(SpExpRate, 0.5f, (int)(MaxExpWithd * user.GetExpRate()));        
        if (raidTween == null)
        raidTween = UIOneTween.Load(raidView);
        if (btnBackTween == null)
        btnBackTween = UIOneTween.Load(BtnBack.gameObject);
        // When the bar already reads 0, OnScrollBar is called directly; the value is then set to
        // 0, so the list ends at the start either way.
        if (scrollView.verticalScrollBar.value==0)
        {
            scrollView.OnScrollBar();
        }
        scrollView.verticalScrollBar.value = 0;
        raidTween.Show(true, true, () =>{
            if (listShow != null && listShow.Count > 0)
            {             
                // Colliders are refreshed only after the rewards view has appeared.
                listShow.ForEach(item=>item.SetCollider());
            }
            BtnBack.gameObject.SetActive(true);
            btnBackTween.Show(true,true,()=>{
                // The back button is bound only after its tween finishes, and onFinish runs after
                // that.
                CKBind();
                if (onFinish != null)
                {
                    onFinish();
                }
            });           
        });
    }
    public void Close(OnBack onBack)
    {
        // btnBackTween exists only once ShowLevelAdd has run; before that, Close neither hides the
        // panel nor calls onBack.
        if (btnBackTween != null)
        {
        btnBackTween.Show(false, true,null);
        raidTween.Show(false, true, null);
        this.Show(false, () =>{
            BtnBack.gameObject.SetActive(false);
            // The back button is left hidden and fully transparent for the next Load.
            BtnBack.alpha = 0;
            if (listShow != null && listShow.Count > 0)
            {
                listShow.ForEach(item=>item.DelThis());
                listShow.Clear();
            }
            battleAccount.SetActive(false);
            mainBtnBottomMask.SetActive(false);
            this.SetShow(false);
            if (onBack != null)
            {
                onBack();
            }
        });
        }
    }
    #endregion
     
}
