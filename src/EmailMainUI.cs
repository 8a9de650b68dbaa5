/// <summary>
/// Hosts the email list and detail view. Opening shows this object, opens the list, and completes
/// the base open only after the list has opened. SetShow(false) hides both child views rather than
/// this object. isOpen is true while either child view is active.
/// </summary>
public class EmailMainUI : UIBase
{
    public UIEmailList uiList;
    public UIEmailView uiView;

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        this.SetShow(true);
        this.uiList.TryOpen(new object[1], delegate(UIBase ui)
        {
            ui.SetShow(true);
            base.OnTryOpen(objs, callback);
        });
        return;
    }

    public override void SetShow(bool bshow)
    {
        if (bshow)
        {
            base.gameObject.SetActive(bshow);
        }
        else
        {
            this.uiView.SetShow(false);
            this.uiList.SetShow(false);
        }
        return;
    }

    public bool isOpen
    {
        get
        {
            if (!this.uiList.activeSelf)
            {
                UIEmailView uiView = this.uiView;
                if (!uiView.activeSelf)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
