/*
 * Popup message box with confirm and cancel buttons. Every Load overload ends in the five-argument
 * one, which activates the box, makes the panel opaque, sets the text, rebinds the button handlers
 * and optionally tweens in. Cancel closes the box unless a cancel handler is given; confirm only
 * runs onBack, so the caller closes it. The remaining methods set button labels and layout.
 */
using UnityEngine;

/// <summary>
/// 系统弹框信息提示
/// </summary>
public class UIMessage : UIBase
{
    public UILabel labMessage;
    public GameObject btnEnter;
    public GameObject btnCencel;
    public UILabel labCancel;
    public UILabel labEnter;
    public GameObject mask;
    public UIPanel Panel;

    //========== 设置弹框的默认Title
    private string title = "提示信息";

    public void Load(OnBack onBack, bool isShow, string title,string message, params object[] args)
    {
        // message is a format string: "{0} left" with 5 gives "5 left", and literal braces have to
        // be doubled.
        Load(title, string.Format(message, args), onBack, null, isShow);
    }

    //====== 默认标题的弹出错 
    public void Load(string message, OnBack onBack, bool isShow = true)
    {
        Load(title, message, onBack, null, isShow);
    }

    public void Load(string message, OnBack onBack, OnBack onCencel, bool isShow)
    {
        Load(title, message, onBack, onCencel, isShow);
    }

    //======== 有特定标题的
    public void Load(string title, string message, OnBack onBack, bool isShow)
    {
        Load(title, message, onBack, null, isShow);
    }

    public void Load(string title, string message, OnBack onBack, OnBack onCencel, bool isShow)
    {
        SetShow(true);
        Init(true);
        // The tween is created once and then reused.
        if (TweenBehavior == null)
        {
            TweenBehavior = new UIOneTween(this);
        }
        if (labMessage != null)
        {
            labMessage.text = message;
        }

        if (btnCencel != null)
        {
            // Assigned rather than added, so each Load replaces the previous handler.
            UIEventListener.Get(btnCencel).onClick = delegate(GameObject go)
            {

                if (onCencel == null)
                {
                    Close();
                }
                else
                {
                    onCencel();
                }
            };
        }

        UIEventListener.Get(btnEnter).onClick = delegate(GameObject go)
        {
            if (onBack != null)
            {
                onBack();
            }
        };

        if (isShow)
            Show(true,null);
    }

    /// <summary>
    /// One-button mode hides cancel and centres confirm at x 0; two-button mode places confirm at x
    /// 110.
    /// </summary>
    public void SetBtnType(bool isOEnter)             
    {
        if (isOEnter)
        {
            btnCencel.SetActive(false);
            Vector3 LocalPosition = btnEnter.transform.localPosition;
            LocalPosition.x = 0f;
            btnEnter.transform.localPosition = LocalPosition;
        }
        else
        {
            btnCencel.SetActive(true);
            Vector3 LocalPosition = btnEnter.transform.localPosition;
            LocalPosition.x = 110f;
            btnEnter.transform.localPosition = LocalPosition;
        }
    }

    public void SetLabCancel(bool isClose)
    {
        if (isClose)
        {
            labCancel.text = "关闭";
        }
        else
        {
            labCancel.text = "取消";
        }
    }

    public void SetLabEnter(bool isClose)
    {
        if (isClose)
        {
            labEnter.text = "关闭";
        }
        else
        {
            labEnter.text = "确定";
        }
    }

    public void SetLab(string enterLab, string cancelLab)
    {
        labEnter.text = enterLab;
        labCancel.text = cancelLab;
    }

    public void SetDefLab()
    {
        labCancel.text = "取消";
        labEnter.text = "确定";
    }

    public void Init(bool Show = true)
    {
        if (null != Panel)
        {
            Panel.alpha = Show ? 1 : 0;
        }
    }
    /// <summary>
    /// Hides the object only after the closing tween finishes.
    /// </summary>
    public void Close()
    {
        Show(false, delegate
                    {
                        SetShow(false);
                    });
    }

    /// <summary>
    /// onBack runs after hiding and is called without a null check.
    /// </summary>
    public void Close(OnBack onBack)
    {
        Show(false, delegate
        {
            SetShow(false);
            onBack();
        });
    }
}
