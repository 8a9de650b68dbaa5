/*
 * Account login form: Open wires the enter, back and forget-password buttons; Enter checks the
 * typed credentials and passes them to onLogin; Close tweens the form out and then runs its
 * callback.
 */
using UnityEngine;
public class UILogin : UIBase
{
    public UIInput LabEmail;
    public UIInput LabPass;
    public GameObject BtnEnter;
    public GameObject BtnBack;

    public string ErrEmail = "您输入的邮箱地址有误";
    public string ErrPass = "密码需要6-16位以内的字母或数字";
    public string ErrUserPass = "用户名密码错误，请检查输入";
    public UIPanel uiPanel;
    protected override void Awake()
    {
        base.Awake();
        TweenBehavior = new UIOneTween(this);
    }

    public delegate void OnLogin(string UserName, string Password);
    public OnLogin onLogin;
    public OnBack onBack;

    public GameObject btnForgetPass;

    public void Open()
    {
        UIEventListener.Get(BtnEnter).onClick = Enter;
        UIEventListener.Get(BtnBack).onClick = (GameObject obj) =>
        {
            if (onBack != null)
            {
                onBack();
            }
        };

        // The forget-password button is hidden when the configured URL is empty; otherwise it
        // opens that URL in the browser.
        if (Global.GetInstance().gameConfigData.ForgetPasssUrl == string.Empty)
        {
            btnForgetPass.SetActive(false);
        }
        else
        {
            btnForgetPass.SetActive(true);
            UIEventListener.Get(btnForgetPass).onClick = (GameObject go) => 
            {
                Application.OpenURL(Global.GetInstance().gameConfigData.ForgetPasssUrl);
            };
        }
        TweenBehavior.Show(true);
    }

    public void Close(OnBack onBack)
    {
        TweenBehavior.Show(false, onBack);
    }

    void Enter(GameObject obj)
    {
        string UserName = LabEmail.value;
        string Password = LabPass.value;
        // The user name must be 1–50 characters and pass the email check; the password must be
        // 6–16 characters accepted by IsNumAndChar, so a 5-character password such as abc12 shows
        // ErrPass. onLogin is not called after a failed check.
        if (UserName.Length < 1 || UserName.Length > 50 || !StringVerify.IsValidEmail(UserName))
        {
            UIAlter.Open(UIAlter.nowAlter.DefaultTitle, ErrEmail, UIAlter.AlterICO.Arrow);
            return;
        }
        if (Password.Length < 6 || Password.Length > 16 || !StringVerify.IsNumAndChar(Password))
        {
            UIAlter.Open(UIAlter.nowAlter.DefaultTitle, ErrPass, UIAlter.AlterICO.Arrow);
            return;
        }
        if (onLogin != null)
        {
            onLogin(UserName, Password);
        }
    }
}
