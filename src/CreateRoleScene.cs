/*
 * Drives the role creation screen, and the change-job screen when IsTransJob is set. The player
 * cycles through jobs with the arrow buttons or a horizontal drag, picks a sex, gets a name and
 * submits. Job and sex live in selectjob and selectSex, and every change goes through
 * UpdateAvatar, which looks up the role card for the job value plus a female offset. OnCreateClick
 * checks the name and then either sends CreateRole and loads GameMain, or, for a job change,
 * compares the choice with the main card through IsSmJob, which also fills staticID for ChangeJob.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateRoleScene : MonoMainScene
{
    /// <summary>
    /// Offset added to a job value to get its female variant, e.g. 101001 becomes 101101.
    /// UpdateAvatar and OnCreateClick compute it the same way.
    /// </summary>
    private const int SEXRATE = 100;

    public JobBtnType selectjob = JobBtnType.WZ;
    public SexType selectSex = SexType.Male;

    public GameObject btnLeft;
    public GameObject btnRight;
    public UISprite uiJobName;
    public UILabel      username;
    public UISpriteCard jobimg;
    public UILabel      jobinfo;
    public GameObject   createname;
    public UISprite     jobico;
    public GameObject btnDrag;
    public GameObject btnBack;
    public GameObject btnNext;

    public UISprite uiTitle;

    public UIMessage uiMessage;

    private string staticID;
    /// <summary>
    /// Last horizontal drag delta from btnDrag; it is read and cleared when the press is released.
    /// </summary>
    private Vector2 delta = default(Vector2);

    // Use this for initialization
    void Start()
    {

        MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-CreateRole");
        UIEventListener.Get(btnLeft).onClick = delegate (GameObject go)
        {
            SelectJob(true);
        };
        UIEventListener.Get(btnRight).onClick = delegate (GameObject go)
        {
            SelectJob(false);
        };
        UIEventListener.Get(btnDrag).onDrag = delegate (GameObject go, Vector2 currentDelta)
        {
            delta = currentDelta;
        };

        UIEventListener.Get(btnDrag).onPress = delegate (GameObject go, bool state)
        {
            // On release, a nonzero delta picks the direction: positive x acts like the right
            // button and negative x like the left one. A tap without a drag leaves delta at zero
            // and changes nothing.
            if (!state && delta.x != 0)
            {
                if (delta.x > 0)
                {
                    SelectJob(false);
                }
                else
                {
                    SelectJob(true);
                }
                delta = Vector2.zero;
            }
        };


        UpdateAvatar();
        createname.SetActive(false);
        // A new role gets a centred Next button and no Back button. A job change shows both,
        // prefills the current name, starts from male, and Back returns to the main scene without
        // changes.
        if (!IsTransJob)
        {
            uiTitle.spriteName = "创建_创建角色";
            btnNext.transform.localPosition = new Vector3(0, 45);
            btnBack.SetActive(false);
        }
        else
        {
            uiTitle.spriteName = "更换职业与名称_更换角色";
            btnNext.transform.localPosition = new Vector3(125, 45);
            btnBack.transform.localPosition = new Vector3(-140, 45);
            btnBack.SetActive(true);
            username.text = Global.GetInstance().user.name;
            selectSex = SexType.Male;
            UIEventListener.Get(btnBack).onClick = delegate(GameObject go)
            {
                GetNowScene().LoadOpenSecenes(ScenesID.GameMain);
            };
        }
    }

    //选择职业
    public void SelectJob(bool isLeft)
    {
        // Job values step by 1000 and wrap within 101001 to 106001. Moving right from 106001 gives
        // 107001, which is above the top and becomes WZ; any value below 101001 becomes ZJ.
        int job = (int)selectjob + (isLeft ? -1000 : 1000);
        if (job > 106001)
            selectjob = JobBtnType.WZ;
        else if (job < 101001)
            selectjob = JobBtnType.ZJ;
        else
            selectjob = (JobBtnType)job;
        UpdateAvatar();
    }

    //选择性别
    public void SelectSex(SexType type)
    {
        selectSex = type;
        UpdateAvatar();
    }


    //确定按钮
    public void OnClickOk()
    {
        createname.SetActive(true);
        // A job change keeps the prefilled current name, so only new roles get a random name here.
        if (!IsTransJob)
        {
            OnRandomClick();
        }
    }


    //返回
    public void OnBackClick()
    {
        createname.SetActive(false);
    }

    //刷新名字
    public void OnRandomClick()
    {
        // Takes a cached name first. If that gives an empty string, it fetches names for the
        // selected sex from the server, stores them and calls itself again to take one. A failed
        // request is only logged and leaves the label empty.
        username.text = Global.GetInstance().useracc.GetRandomName();
        if (username.text.Length == 0)
        {
            NetManager.GetRandomName(this, selectSex == SexType.Male, delegate (NetReceive receive)
            {
                if (receive.state == E_NetState.done)
                {
                    Global.GetInstance().useracc.DeserializeName(receive.body["names"] as List<object>);
                    OnRandomClick();
                }
                else
                {
                    Trace.Log("GetRandomNameErr:" + receive.state);
                }
            });
        }
    }

    //创建
    public void OnCreateClick()
    {
        Debug.Log(username.text + "  " + username.text.Length);
        // Length counts string characters, so a name must have 1 to 6 of them.
        if (username.text.Length == 0)
        {
            UIAlter.Open("昵称不能为空", UIAlter.AlterICO.Arrow);
            return;
        }
        if (username.text.Length > 6)
        {
            UIAlter.Open("昵称不能超过6个字", UIAlter.AlterICO.Arrow);
            return;
        }
        // Same sex offset as UpdateAvatar, so the created role matches the card on screen.
        int job = (int)selectjob + (selectSex == SexType.Famale ? SEXRATE : 0);
        Debug.Log(selectjob + " " + job);
        if (IsTransJob)
        {
            var card = Global.GetInstance().user.maincard;
            // IsSmJob has to run here, before the confirm callback, because it fills staticID,
            // which ChangeJob parses as an int.
            bool isJob = IsSmJob(card.JobType);
            if (isJob && card.Sex == (int)selectSex)
            {
                // The same job and sex only shows a notice; no request is sent.
                uiMessage.Load("[4d2d09]所选职业，性别与之前相同，无需进行更换[-]", delegate
                {
                    uiMessage.Close();
                });
                
            }
            else
            {
                uiMessage.Load("[4d2d09]更换职业需要花费元宝 [ff3600]"+ TransJobGold+"[-]\n是否确定更换[-]", delegate
                {
                    uiMessage.Close();
                    UIAlter.Open();
                    SpecialSerManager.GetInstance().ChangeJob(username.text, int.Parse(staticID), delegate (bool suc)
                    {
                        if (suc)
                        {
                            ArenaNetManager.arenaShopInfo.itemList = null;
                            LoadOpenSecenes(ScenesID.GameMain);
                        }
                        else
                        {
                            UIAlter.OpenFail();
                        }
                    });
                });
            }
        }
        else
        {
            UIAlter.Open();
            NetManager.CreateRole(this, Global.GetInstance().useracc.userid, username.text, job, delegate (NetReceive receive)
            {
                Trace.Log("CreateRole:" + receive.state);
                if (receive.isComplate)
                {
                    // The new session id and player data are stored before GameMain is loaded.
                    Global.GetInstance().useracc.sessionId = receive.body["sessionId"].ToString();
                    Global.GetInstance().UpdateUserInfo(new MiniJsonData(receive.body["playerDto"]));
                    if (Global.webPlatform == WebPlatform.LJ && Global.IsUseLJSetExt)
                    {
                        PhoneInfo.SetExtData(LJUserExType.createRole);
                    }
                    UIMask.Open();
                    LoadOpenSecenes(ScenesID.GameMain);
                }
                else
                {
                    UIAlter.ShowInfo(receive.errmsg);
                }
            });
        }
    }

    //判断所更换职业和性别是否与之前相同
    private bool IsSmJob(CardJobType jobType)
    {
        // staticID is "10", then a job digit, a sex digit (0 male, 1 female) and the main card
        // quality padded to two digits; `1 + sex` joins them as text. Example: WZ, male, quality 5
        // gives "10"+"1"+"0"+"05" = "101005"; TS, female, quality 12 gives "105112".
        staticID = "10";
        string sex;
        if (selectSex == SexType.Male)
            sex = "0";
        else
            sex = "1";
        var quaility = Global.GetInstance().user.maincard.Quality;
        sex += quaility < 10 ? "0" + quaility : quaility.ToString();

        // The job digits do not follow button order. JX is compared with CardJobType.JXian and
        // JXing with CardJobType.JX. A job not listed returns false and leaves staticID as "10".
        switch (selectjob)
        {
            case JobBtnType.WZ:
                staticID += 1 + sex;
                return jobType == CardJobType.WZ;
            case JobBtnType.JX:
                staticID += 2 + sex;
                return jobType == CardJobType.JXian;
            case JobBtnType.JXing:
                staticID += 4 + sex;
                return jobType == CardJobType.JX;
            case JobBtnType.TY:
                staticID += 3 + sex;
                return jobType == CardJobType.TY;
            case JobBtnType.ZJ:
                staticID += 6 + sex;
                return jobType == CardJobType.ZL;
            case JobBtnType.TS:
                staticID += 5 + sex;
                return jobType == CardJobType.TS;
        }
        return false;
    }



    //更新视图
    void UpdateAvatar()
    {
        // The job value plus the sex offset selects the card text, icon, job name sprite and the
        // large image key, e.g. "101101_B".
        int job = (int)selectjob + (selectSex == SexType.Famale ? SEXRATE : 0);
        var card = Global.GetInstance().roleCardData.GetRoleCard(job);
        Debug.Log(string.Format("job:{0} card.JobType:{1}", job, card.JobType));
        jobinfo.text = card.Description;
        jobico.spriteName = CardStyle.GetJobICOName(card.JobType);
        uiJobName.spriteName = CardStyle.GetJobText(card.JobType);
        jobimg.Load(this, job + "_B", CardSize.Big, delegate
        {
        }, true);
    }
}
