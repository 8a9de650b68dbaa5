/*
 * Runs a prize wheel tab. Opening waits for both the server's prize info and three chained
 * background loads, and whichever finishes last fills in the cards, the cost, the gold and the
 * refresh countdown. The pray button checks the VIP level and asks the server for the drawn item.
 * SetRound then picks the slot that holds that item, and Update spins the wheel frame by frame,
 * slowing over the last rounds while it steps the top lights and ticks the sound. When the rounds
 * run out, the wheel snaps to the drawn slot, the lights flash and the prize effect is shown.
 */
using UnityEngine;
public class AdPrayUI : UIBaseTab
{
	public UIBuyMessage buyMessage;
	public UIStopWatch refreshTime;//刷新倒计时
    public UILabel labGold; //玩家元宝

    public UIBackground goBG1;
    public UIBackground goBG11;
    public UIBackground goBG2;
    public UIBackground goBG3;
    public UIBackground goBGBtn;

    public GameObject btnPray; //开始祈福按钮
    public UITweener lightEf; //灯动画

    public UISprite[] topLight;//灯

    public UICardICO[] cards;//8个卡牌


    public UILabel labUseGold; //消耗的元宝

    public GameObject goRound;// 转盘


    /// <summary>
    /// Number of slots filled from BagList and the divisor in GetRound, so each slot spans 360 / 5
    /// = 72 degrees of the wheel.
    /// </summary>
    private int MaxCount	 = 5;//卡牌最大个数
	private int DefRound	 = 4;	//默认的转动圈数
	/// <summary>
	/// Once CurRound drops to this value, Update starts subtracting slowSpeed from the speed each
	/// frame.
	/// </summary>
	private float DefSlowRound = 4f;//开始减速的圈数
	
	
	private int AddRound	 = 1; //最终减速的额外圈数

    /// <summary>
    /// Rounds turned per frame at the start; 0.1 is 36 degrees a frame. Update counts frames, not
    /// elapsed time, so the spin's duration depends on frame rate.
    /// </summary>
    public float MaxSpeed = 0.1f; //最高转动速度
    /// <summary>
    /// Update never lets CurSpeed fall below 0.004 rounds a frame, so the wheel keeps moving until
    /// CurRound reaches zero.
    /// </summary>
    public float slowSpeed = 0.0013f;//每次转速减去的速度


    public AdParyEffect adParyEffect;//抽中后的效果
    public UISound uiSound;//音效

    /// <summary>
    /// LoadInfo runs its body only when this flag and assetok are both true, and then clears both.
    /// </summary>
    private bool netok;//网络数据是否加载来了

    private bool assetok;//资源是否加载完了

    private AdPrayInfo adPrayInfo;


    private BagItem adParyItem;//祈福抽到的卡片

    private bool isStart; //是否开始
    private float NowRound;//转动圈数
	private float CurRound;	//本次的转动圈数
	private float CurSpeed;//当前速度

    private int cacheLightCount;//icache的灯

    /// <summary>
    /// curAngle counts down the degrees turned since the last tick; at zero or below it refills
    /// from sAngle, so the sound plays about every 60 degrees.
    /// </summary>
    private float sAngle = 60;
    private float curAngle = 60;

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // The network reply and the background chain below finish in any order; each sets its flag
        // and calls LoadInfo, and only the later one gets past its check.
        GoldShopMgr.GetInstance().GetAdPrayInfo(new OnFinish((bool loadok) =>
        {
            if (loadok)
            {
                netok = true;
                LoadInfo(callback);
            }
        }));
        uiSound.Load("praymove", SoundType.Audio,false);
        goBG11.LoadDynamicSprite(MonoMainScene.mono, delegate
        {

        });

        goBGBtn.LoadDynamicSprite(MonoMainScene.mono, delegate
        {

        });
        goBG1.LoadDynamicSprite(MonoMainScene.mono, delegate
        {
            goBG2.LoadDynamicSprite(MonoMainScene.mono, delegate
            {
                goBG3.LoadDynamicSprite(MonoMainScene.mono, delegate
                {
                    assetok = true;
                    LoadInfo(callback);
                });
            });
        });
    }
   
    /// <summary>
    /// Called when the refresh countdown ends; passes a null callback so LoadInfo does not reopen
    /// the tab. The assets are already loaded, so both flags are set again here before LoadInfo
    /// runs its body.
    /// </summary>
    void LoadRerfersh()
    {
        UIAlter.Open();
        GoldShopMgr.GetInstance().GetAdPrayInfo(new OnFinish((bool loadok) =>
        {
            UIAlter.Close();
            if (loadok)
            {
                netok = true;
                assetok = true;
                LoadInfo(null);
            }
        }));
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="callback">读完数据后回调</param>
    public void LoadInfo(opencallback callback)
    {

        if (netok && assetok)
        {
            netok = false;
            assetok = false;
            labGold.text = Global.GetInstance().user.GetAllGold().ToString();

            adPrayInfo = GoldShopMgr.GetInstance().adPrayInfo;

            labUseGold.text = adPrayInfo.CostGold.ToString();
            // Only the first MaxCount card slots are filled; if BagList is shorter, the remaining
            // slots keep what they showed before.
            for (int i = 0; i < MaxCount; i++)
            {
                if (adPrayInfo.BagList.Count > i)
                {
                    BagItem data = adPrayInfo.BagList[i];
                    cards[i].Load(data.CardData, data.Count);
                }
            }
            // Countdown length is the server refresh timestamp minus the current server time.
            refreshTime.BeginToEasy(MonoMainScene.mono, adPrayInfo.RefreshTime - GameHeartMgr.GetInstance().ServerTime, () => {
                LoadRerfersh();
            });
            

            InitEffect();

            UIEventListener.Get(btnPray).onClick = delegate(GameObject obj)
            {
                // A player below UseVip is stopped here before any request is sent.
                if (Global.GetInstance().user.viplv < adPrayInfo.UseVip)
                {
                    UIAlter.ShowInfo("[00FFFF][EEEEEE]VIP" + adPrayInfo.UseVip + "[-] 玩家才可以使用“五谷丰登”[-]");
                    return;
                }

                UIAlter.Open();
                GoldShopMgr.GetInstance().GetAdPrayItem(new OnFinish((bool loadok) =>
                {
                    if (loadok)
                    {
                        UIAlter.Close();
                        SetRound();
                    }
                    else
                    {
                        UIAlter.OpenFail();
                    }
                }));
               
            };

            if(callback!=null)
                base.OnTryOpen(null, callback);
        } 
    }

    private float GetRound(int i)
    {
        // Slot 2 gives 1 - 2/5 = 0.6, plus 5 turns is 5.6 rounds; Update later sets (1 - 0.6) *
        // 360 = 144 degrees, which is 2 * 72, so slot i ends at i * 72 degrees.
        float f = 1 - ((float)i / (float)(MaxCount));
        // For i from 0 to MaxCount - 1, f lies in (0, 1], always below DefSlowRound of 4, so this
        // branch is the one taken.
        if (f < DefSlowRound)
            f += (DefRound + AddRound);
        else
            f += DefRound;
        return f;
    }
	
    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }

    /// <summary>
    /// 设定转盘的圈数
    /// </summary>
    void SetRound()
    {
        UIMask.Open();
        InitEffect();

        adParyItem = GoldShopMgr.GetInstance().adPrayItem;

        // Stays 0 if no entry matches the drawn item's Type and StaticID, so the wheel then stops
        // on the first slot.
        int count = 0;

        for (int i = 0; i < MaxCount; i++)
        {
            if (adPrayInfo.BagList.Count > i)
            {
                BagItem data = adPrayInfo.BagList[i];
                if (data.Type == adParyItem.Type && data.StaticID == adParyItem.StaticID)
                {
                    count = i;
                    break;
                }
            }
        }

        
        NowRound = GetRound(count);
        CurRound = NowRound;
        CurSpeed = MaxSpeed;
        isStart = true;
    }

    void RoundOver()
    {
        // The prize effect opens only after the flash timer ends; UIMask closes right after Show
        // is called, while the gold label refresh waits for Show's callback.
        PlayEffect(()=>{
            adParyEffect.Show(adParyItem, () =>
            {
                labGold.text = Global.GetInstance().user.GetAllGold().ToString();
                InitEffect();
            });
            UIMask.Close();
        });
    }



    void PlayEffect(OnBack onback)
    {

        lightEf.gameObject.SetActive(true);
        lightEf.PlayForward();

        bool defClose = true;

        BeTopLight(topLight[cacheLightCount], true);


        // Each tick flips every top light between sprites, starting with the active one; the end
        // callback removes the timer before running onback.
        GTimer.AddTimer(MonoMainScene.mono, 90, 7, delegate(object obj)
        {
            if (defClose)
            {
                defClose = false;
                AllTopLight(defClose);
            }
            else
            {
                defClose = true;
                AllTopLight(defClose);

            }
        }, delegate(object obj)
        {
            (obj as GTimer).DelThis();
            if (onback != null)
                onback.Invoke();
        }, true); 
        
    }

    void InitEffect()
    {
        SetDefRound();
        lightEf.gameObject.SetActive(false);
        lightEf.ResetToForward(true);
        AllTopLight(true);
        
    }

    void Update()
    {
        if(isStart)
        {
            if (CurRound <= DefSlowRound)
            {
                float speed = CurSpeed - slowSpeed;
                if(speed<=0.004f)
                {
                    speed = 0.004f;
                }
                
                CurSpeed = speed;
            }

            CurRound -= CurSpeed;
            SetTopLight();
            SetSound();

          
            if (CurRound <= 0)
            {
                // The final angle is set from NowRound's fraction rather than from the summed
                // per-frame rotations: 5.6 gives (1 - 0.6) * 360 = 144 degrees.
                float dd = NowRound-(int)NowRound;
                Quaternion flagQ = goRound.transform.localRotation;
                flagQ.eulerAngles = new Vector3(0, 0, (1 - dd) * 360);
                goRound.transform.localRotation = flagQ;
                isStart = false;
                RoundOver();
            }
            else
            {
                goRound.transform.Rotate(new Vector3(0, 0, - CurSpeed * 360));
            }

        }
    }


    void SetDefRound()
    {
        Quaternion flagQ = goRound.transform.localRotation;
        flagQ.eulerAngles = new Vector3(0, 0, 0);
        goRound.transform.localRotation = flagQ;
    }

    void SetSound()
    {
        if (curAngle > 0)
        {
            curAngle -= CurSpeed*360;
        }
        else
        {
            curAngle = sAngle;
            uiSound.Play();
        }
    }

    void SetTopLight()
    {
        // As CurRound falls, num drops toward 0 and the lit index moves forward; with 8 lights and
        // num 0.6, the index is (int)(0.4 * 8) = 3.
        float num = CurRound - (int)CurRound;
        int lightCount = (int)((1 - num) * topLight.Length);
        if (lightCount != cacheLightCount)
        {
            // When num is exactly 0, the index equals topLight.Length, and this check skips it.
            if (lightCount < topLight.Length)
            {

                BeTopLight(topLight[cacheLightCount], true);
                cacheLightCount = lightCount;

                BeTopLight(topLight[lightCount], false);
            }
        }
    }

    void AllTopLight(bool isClose)
    {
        for (int i = 0; i < topLight.Length; i++)
        {
            BeTopLight(topLight[i], isClose);
        }
    }

    void BeTopLight(UISprite spr,bool isClose)
    {
        if (isClose)
            spr.spriteName = "通用控件_分页1未激活";
        else
            spr.spriteName = "通用控件_分页1激活";
    }


    protected override void OnDisable()
    {

        ActiveShow.SetActive(false);
        
        base.OnDisable();

    }




}
