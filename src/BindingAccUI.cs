/*
 * Runs one account dialog in two modes: binding an email and password to an unbound account, or
 * changing the password of a bound one. OnTryOpen picks the mode from useracc.hasBindAcc, stores
 * it in isUpPassword and relabels the first input. That input holds the email when binding and the
 * masked old password when changing. The confirm button leads to OnBinding, which validates with
 * CheckRule and only then sends the request. On success the inputs are cleared, the credentials
 * are saved through PlayerPrefsHelper and the dialog hides.
 */
using UnityEngine;

public class BindingAccUI : UIBase
{
    public UICardICO userIcon;
    public UILabel userNick;
    public UILabel labEnter;
    public UIInput accName;
    public UIInput password;
    public UIInput password2;
    public GameObject enterClick;
    public GameObject btnForgetPass;
    public UIMessage uiMessage;
    /// <summary>
    /// True while in password-change mode; it is set on every open and read by both OnBinding and
    /// CheckRule, so it must be decided before the button is pressed.
    /// </summary>
    public bool isUpPassword;

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(enterClick).onClick = OnBinding;
    }

    private void Refresh()
    {
        // Reloads the player's icon and name each time the dialog is enabled.
        userIcon.Load(Global.GetInstance().user);
        userNick.text = Global.GetInstance().user.name;
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (Global.GetInstance().useracc.hasBindAcc)
        {
            isUpPassword = true;
            accName.inputType = UIInput.InputType.Password;
            accName.label.text = "输入旧密码";
            labEnter.text = "修改密码";
            // The forget-password button appears only when a URL is configured; its handler opens
            // that URL in the system browser.
            if (Global.GetInstance().gameConfigData.ForgetPasssUrl == string.Empty)
            {
                btnForgetPass.SetActive(false);
            }
            else
            {
                btnForgetPass.SetActive(true);
                UIEventListener.Get(btnForgetPass).onClick = go => Application.OpenURL(Global.GetInstance().gameConfigData.ForgetPasssUrl);
            }
        }
        else
        {
            isUpPassword = false;
            accName.inputType = UIInput.InputType.Standard;
            accName.label.text = "输入邮箱";
            labEnter.text = "确定绑定";
            btnForgetPass.SetActive(false);
        }
        base.OnTryOpen(objs, callback);
    }

    private void OnBinding(GameObject obj)
    {
        if (!CheckRule())
            return;
        UIAlter.Open();
        string acc = accName.value;
        string pwd = password.value;
        if (isUpPassword)
        {
            // In change mode the new password is passed first and the first input's value, the old
            // password, second.
            NetManager.ResetPassword(MonoMainScene.mono, pwd, acc, receive =>
            {
                UIAlter.Close();
                // A reply counts as success only when it is complete and its string payload parses
                // to 1.
                if (receive.isComplate && int.Parse(receive.body.strData) == 1)
                {
                    UIAlter.ShowInfo("修改成功");
                    accName.value = string.Empty;
                    password.value = string.Empty;
                    password2.value = string.Empty;
                    // Saved under the existing account name, since only the password changed.
                    PlayerPrefsHelper.SetUserPrefs(Global.GetInstance().useracc.username, pwd);
                    SetShow(false);
                }
                else
                    UIAlter.ShowInfo("修改失败，请检查旧密码是否正确");
            });
        }
        else
        {
            NetManager.BindUser(MonoMainScene.mono, acc, pwd, receive =>
            {
                UIAlter.Close();
                if (receive.isComplate && int.Parse(receive.body.strData) == 1)
                {
                    UIAlter.ShowInfo("绑定成功");
                    Global.GetInstance().useracc.hasBindAcc = true;
                    accName.value = string.Empty;
                    password.value = string.Empty;
                    password2.value = string.Empty;
                    // Saved under the newly bound email, which becomes the account name.
                    PlayerPrefsHelper.SetUserPrefs(acc, pwd);
                    SetShow(false);
                }
            });
        }
    }

    private bool CheckRule()
    {
        // Checks run in order and stop at the first failure, each showing its own message: the
        // first-field rule for the current mode, then the matching confirmation, then the
        // new-password rule.
        if (isUpPassword)
        {
            if (!VerifyPass(accName.value))
                return false;
        }
        else
        {
            // In bind mode the email must be 1 to 50 characters and pass
            // StringVerify.IsValidEmail.
            if (accName.value.Length < 1)
            {
                UIAlter.ShowInfo("帐号名太短!");
                return false;
            }
            if (accName.value.Length > 50)
            {
                UIAlter.ShowInfo("帐号名太长!");
                return false;
            }
            if (!StringVerify.IsValidEmail(accName.value))
            {
                UIAlter.ShowInfo("请输入正确的邮箱地址!");
                return false;
            }
        }
        if (password.value != password2.value)
        {
            UIAlter.ShowInfo("2次密码输入不相同!");
            return false;
        }
        if (!VerifyPass(password.value))
            return false;
        return true;
    }

    /// <summary>
    /// Accepts 6 to 16 characters made only of letters and digits per StringVerify.IsNumAndChar.
    /// For example, a 5-character entry fails the first check and a 17-character one fails the
    /// second. It is also applied to the old password in change mode, so an old password outside
    /// these rules can't be submitted.
    /// </summary>
    private bool VerifyPass(string pass)
    {
        if (pass.Length < 6)
        {
            UIAlter.ShowInfo("密码太短!");
            return false;
        }
        if (pass.Length > 16)
        {
            UIAlter.ShowInfo("密码太长!");
            return false;
        }
        if (!StringVerify.IsNumAndChar(pass))
        {
            UIAlter.ShowInfo("密码只能包含字母与数字!");
            return false;
        }
        return true;
    }
}
