/*
 * Mail-compose dialog. Open sends text plus optional gold and flowers to one user, and OpenGuild
 * sends text only to the whole guild. DeterCount sets the most of each that can be sent.
 * BingSlider resets both amounts to zero and wires the sliders and the hold-to-repeat +/- buttons.
 * While a button is held, operType names the action, and Update repeats UpValue at a rate that
 * HasUpdate raises the longer the press lasts. SetHight lays out the dialog for the send type and
 * for whether gold sending is allowed.
 */
using UnityEngine;

public class UISendEmail : UIBase {
    /// <summary>
    /// Format strings whose {0} receives a count.
    /// </summary>
    private string strGold = "[ffff00]赠送元宝[-] [eeeeee]{0}[-]";
    private string strFloor = "[ffff00]赠送鲜花[-] [eeeeee]{0}[-]";
    private string strHas = "[ffff00]拥有[-] [eeeeee]{0}[-]";
    public UILabel labUserName;
    public UIInput txtEmail;
    public UISlider slGold;
    public UISlider slFloor;
    public GameObject addGold;
    public GameObject cutGold;
    public GameObject addFloor;
    public GameObject cutFloor;
    public UILabel labGoldSend;
    public UILabel labFloorSend;
    public UILabel labGoldCount;
    public UILabel labFloorCount;
    public GameObject btnSend;
    public GameObject goSendGold;
    public GameObject goSendFloor;
    public GameObject attGO;

    /// <summary>
    /// Background heights for three layouts: all attachments, flowers only, and no attachments.
    /// </summary>
    public int fullHight;
    public int noGoldHight;
    public int noneHight;

    private SendType type;

    public int MaxSendGold;
    public int MaxSendFloor;
    private int sendGold = 0;
    private int sendFloor = 0;
    /// <summary>
    /// The gold slider ignores its first onChange. Nothing sets this back to true, so only one
    /// change per object is skipped.
    /// </summary>
    bool isFirst = true;
    
    private OperType operType;
    enum OperType {
        Null,
        AddFloor,
        CutFloor,
        AddGold,
        CutGold,
    }

    public UISprite bgLeft;
    public UISprite bgRight;

    public UIMessage uiMessage;

    public void Open(int userID, string userName, SendType type, bool isChat, int reId)
    {
        labUserName.text = userName;
        txtEmail.value = string.Empty;
        this.type = type;
        DeterCount();
        BingSlider();
        // The handler is replaced on every Open, so it captures this call's userID, isChat and
        // reId.
        UIEventListener.Get(btnSend).onClick = delegate(GameObject go) {
            UIAlter.Open();
            try
            {
                // A mail with empty text and no gold or flowers is refused.
                if (txtEmail.value == string.Empty
                    && sendGold == 0
                    && sendFloor == 0
                )
                {
                    UIAlter.ShowInfo("请填写邮件内容");
                    return;
                }
                // A chat mail with attachments but no text is sent with reId 0.
                if (isChat && txtEmail.value == string.Empty)
                {
                    if (sendGold != 0 || sendFloor != 0)
                    {
                        reId = 0;
                    }
                }
                NetManager.SendEmail(MonoMainScene.mono, userID, txtEmail.value, sendGold, sendFloor, string.Empty, reId, delegate(NetReceive receive) { 
                    if (receive.isComplate)
                    {
                        UIAlter.Open(UIAlter.nowAlter.DefaultTitle, "发送邮件成功", UIAlter.AlterICO.Arrow);
                        // After the success alert finishes, the dialog hides and clears this hook
                        // so it fires only once.
                        UIAlter.onFinsh = delegate(){
                            UIAlter.onFinsh = null;
                            SetShow(false);
                        };
                    }
                    else
                    {
                        UIAlter.Open(UIAlter.AlterType.LoadFail);
                    }
                });
            }
            catch
            {
                UIAlter.Close();
            }
        };        
        SetHight(type);
        SetShow(true);
    }

    /// <summary>
    /// Caps each amount at the config maximum. Below that, the player's balance is rounded down to
    /// its leading digit.
    /// </summary>
    private void DeterCount()
    {
        User user = Global.GetInstance().user;
        labGoldCount.text = string.Format(strHas, user.gold.ToString());
        labFloorCount.text = string.Format(strHas, user.flowernum.ToString());
        int floor;
        int gold;

        GameConfigData configData = Global.GetInstance().gameConfigData;
        if (user.gold > configData.MaxSendGold)
        {
            gold = configData.MaxSendGold;
        }
        else {
            gold = GetSendCount(user.gold);
        }

        if (user.flowernum > configData.MaxSendFloor)
        {
            floor = configData.MaxSendFloor;
        }
        else {
            floor = GetSendCount(user.flowernum);
        }
        MaxSendGold = gold;
        MaxSendFloor = floor;
    }

    /// <summary>
    /// Example: 3456 has 4 digits, so 3456 % 1000 = 456 and the result is 3000. Single-digit values
    /// are returned unchanged.
    /// </summary>
    private int GetSendCount(int num)
    {
        return num - (int)(num % Mathf.Pow(10, GetIntLenght(num) - 1));
    }

    /// <summary>
    /// Counts decimal digits. Any value below 10, including negatives, counts as 1.
    /// </summary>
    public int GetIntLenght(int num)
    {
        var count = 1;
        while (num >= 10)
        {
            num /= 10;
            count++;
        }
        return count;
    }

    private bool canSendGold() {
        return hasSendGold();
    }

    public static bool hasSendGold()
    {
        return !Global.IsAppStore && Global.GetInstance().gameConfigData.HasSendGold;
    }
    
    /// <summary>
    /// Every branch sets the amounts to 0, so each Open starts from zero. onChange lists are
    /// cleared before adding, and the press handlers are assigned rather than added, so reopening
    /// does not stack handlers.
    /// </summary>
    private void BingSlider() {
        if (type == SendType.Gold && MaxSendGold >= 100)
        {
            if (canSendGold()){
                sendGold= 0;
            }
            else 
            {
                sendGold = 0;
            }
        }
        else
        {
            sendGold = 0;
        }
        if (type == SendType.Floor && MaxSendFloor >= 100)
        {
            sendFloor = 0;
        }
        else
        {
            sendFloor = 0;
        }
        labGoldSend.text = string.Format(strGold, sendGold.ToString());
        labFloorSend.text = string.Format(strFloor, sendFloor.ToString());
        UpSlider();
        slGold.onChange.Clear();
        EventDelegate.Add(slGold.onChange, delegate {
            if (!isFirst)
            {
                // Example: max 3000 with the slider at 0.25 gives 750, truncated toward zero.
                sendGold = (int)(MaxSendGold * slGold.value);
                vSendGold();
                labGoldSend.text = string.Format(strGold, sendGold.ToString());
            }
            else
            {
                isFirst = false;
            }
        });

        slFloor.onChange.Clear();
        EventDelegate.Add(slFloor.onChange, delegate {
            sendFloor = (int)(MaxSendFloor * slFloor.value);
            vSendFlower();
            labFloorSend.text = string.Format(strFloor, sendFloor.ToString());
        });

        // A press applies one step at once and starts the repeat. Release sets Null, which makes
        // Update reset the ramp.
        UIEventListener.Get(addGold).onPress = delegate(GameObject go, bool onPress) {
            if (onPress)
            {
                operType = OperType.AddGold;
                UpValue(1);
            }
            else
            {
                operType = OperType.Null;
            }
        };
        UIEventListener.Get(cutGold).onPress = delegate(GameObject go, bool onPress) {
            if (onPress)
            {
                operType = OperType.CutGold;
                UpValue(1);
            }
            else
            {
                operType = OperType.Null;
            }
        };
        UIEventListener.Get(addFloor).onPress = delegate(GameObject go, bool onPress) {
            if (onPress)
            {
                operType = OperType.AddFloor;
                UpValue(1);
            }
            else
            {
                operType = OperType.Null;
            }
        };
        UIEventListener.Get(cutFloor).onPress = delegate(GameObject go, bool onPress) {
            if (onPress)
            {
                operType = OperType.CutFloor;
                UpValue(1);
            }
            else
            {
                operType = OperType.Null;
            }
        };
    }

    void UpSlider()
    {
        // UIProgressBar.current is set only while the slider values are assigned, then cleared. A
        // zero maximum leaves that slider untouched.
        UIProgressBar.current = slGold;
        if (MaxSendGold != 0)
            slGold.value = (float)sendGold / MaxSendGold;
        if (MaxSendFloor != 0)
            slFloor.value = (float)sendFloor / MaxSendFloor;
        UIProgressBar.current = null;
    }

    /// <summary>
    /// Text only: the attachment area is hidden and the amounts are not sent.
    /// </summary>
    public void OpenGuild() {
        labUserName.text = "粉丝团全体成员";
        txtEmail.value = string.Empty;
        UIEventListener.Get(btnSend).onClick = delegate(GameObject go) {
            UIAlter.Open();
            try
            {
                NetManager.GuildSendMails(MonoMainScene.mono, txtEmail.value, delegate(NetReceive receive) {
                    if (receive.isComplate)
                    {
                        UIAlter.ShowInfo("发送成功");
                        SetShow(false);
                    }
                    else
                    {
                        UIAlter.ShowInfo("发送失败");
                    }
                });
            }
            catch
            {
                UIAlter.Close();
            }
        };
        SetHight(SendType.None);
        SetShow(true);
    }

    /// <summary>
    /// With no send type, attachments are hidden. Otherwise, if gold cannot be sent, the gold row
    /// hides and the flower row moves up to y 88 with the shorter height. If it can, the flower row
    /// sits at y -8 below the gold row.
    /// </summary>
    private void SetHight(SendType type)
    {
        if (type != SendType.None)
        {
            attGO.SetActive(true);
            if (!hasSendGold())
            {
                goSendGold.SetActive(false);
                Vector3 temp = goSendFloor.transform.localPosition;
                goSendFloor.transform.localPosition = new Vector3(temp.x, 88, temp.z);
                bgLeft.height = noGoldHight;
                bgRight.height = noGoldHight;
            }
            else
            {
                goSendGold.SetActive(true);
                Vector3 temp = goSendFloor.transform.localPosition;
                goSendFloor.transform.localPosition = new Vector3(temp.x, -8, temp.z);
                bgLeft.height = fullHight;
                bgRight.height = fullHight;
            }
        }
        else
        {
            bgLeft.height = noneHight;
            bgRight.height = noneHight;
            attGO.SetActive(false);
        }
    }

    /// <summary>
    /// Runs each frame: resets the ramp when nothing is held, otherwise steps once whenever
    /// HasUpdate reports that the next interval has passed.
    /// </summary>
    public void Update()
    {
        if (operType == OperType.Null)
        {
            ClearUp();
            return;
        }
        int dtCount = HasUpdate();
        if (dtCount > 0)
            UpValue(dtCount);
    }

    /// <summary>
    /// Each call moves the chosen amount by one, whatever value is passed. Both amounts are then
    /// clamped to 0..max, relabelled and synced to the sliders.
    /// </summary>
    private void UpValue(int value)
    {
        switch (operType)
        {
            case OperType.AddFloor:
                sendFloor++;
                vSendFlower();
                break;
            case OperType.CutFloor:
                sendFloor--;
                break;
            case OperType.AddGold:
                sendGold++;
                vSendGold();
                break;
            case OperType.CutGold:
                sendGold--;
                break;
            default:
                break;
        }
        if (sendFloor > MaxSendFloor)
        {
            sendFloor = MaxSendFloor;
        }
        else if (sendFloor < 0)
        {
            sendFloor = 0;
        }
        labFloorSend.text = string.Format(strFloor, sendFloor.ToString());
        if (sendGold < 0)
        {
            sendGold = 0;
        }
        else if (sendGold > MaxSendGold)
        {
            sendGold = MaxSendGold;
        }
        labGoldSend.text = string.Format(strGold, sendGold.ToString());
        UpSlider();
    }

    /// <summary>
    /// When gold sending is not allowed, shows the requirement notice and resets gold to 0. When
    /// the sendable gold is 0, it offers the recharge page instead.
    /// </summary>
    void vSendGold()
    {
        if (!canSendGold())
        {
            UIAlter.ShowInfo("[ffcc00][ff3600]40级[-] , [ff3600]VIP6[-] 以上的玩家可以赠送[-]");
            sendGold = 0;
            UpSlider();
        }
        else if (MaxSendGold == 0)
        {
            uiMessage.Load("[4d2d09]只能赠送“非绑定元宝”，可通过商城充值，是否前往充值[-]", delegate
            {
                InfoUIHelper.ShowAddGold();
                uiMessage.Close();
            }, true);
        }
    }

    /// <summary>
    /// Offers the shop when no flowers can be sent.
    /// </summary>
    void vSendFlower()
    {
        if (MaxSendFloor == 0)
        {
            uiMessage.Load("[4d2d09]鲜花已不足，可通过商城购买，是否前往[-]", delegate
            {
                InfoUIHelper.ShowGoldShop();
                uiMessage.Close();
            }, true);
        }
    }
    
    #region frameInvle
    /// <summary>
    /// With mRealTime false, mDelta uses Time.deltaTime while msDelta always uses RealTime.
    /// </summary>
    bool mRealTime = false;
	float mDelta = 0f;
	float msDelta = 0f;
    int minFPS = 1;
    int maxFPS = 30;
    int space = 3;

    /// <summary>
    /// msDelta measures how long the press has lasted, capped at space. fps goes from 1 to 30
    /// across those 3 seconds. Example: at 1.5 s, Lerp gives 15.5, which becomes 15 with a delay of
    /// about 0.067. At the start fps is 1, so the delay is 1 second. A positive return means one
    /// step is due, and that delay is taken off mDelta.
    /// </summary>
    int HasUpdate()
    {
        if (mRealTime)
        {
            mDelta += RealTime.deltaTime;
            msDelta += RealTime.deltaTime;
        }
        else
        {
            mDelta += Time.deltaTime;
            msDelta += RealTime.deltaTime;
        }
        if (msDelta > space) msDelta = space;
        int fps = (int)Mathf.Lerp(minFPS, maxFPS, msDelta / space);
        float delay = 1f / fps;
        if (delay < mDelta)
        {
            mDelta = (delay > 0f) ? mDelta - delay : 0f;
            return fps;
        }
        return 0;
    }

    /// <summary>
    /// Resets both accumulators so the next press starts at the slowest rate.
    /// </summary>
    private void ClearUp()
    {
        mDelta = 0f;
        msDelta = 0f;        
    }
    #endregion
}
