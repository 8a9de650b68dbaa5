/*
 * Lets the player pick silver or contribution auto-play, or cancel it by clicking the status
 * label. Each choice sets Status, and Refresh shows either both buttons or the label with the
 * matching text.
 */
using UnityEngine;

public class UIScoutTrustee : UIBase {
    public GameObject BtnPrestige;     //贡献托管
    public GameObject BtnSilver;       //银两托管
    public UILabel   LabTrustee;       //托管后的标签
    public TrusteeType Status;         //托管状态
    public string strSilver = "银两托管中......";   //托管显示的文本
    public string strPrestige = "贡献托管中......";

    public override void SetShow(bool bshow) {
        base.SetShow(bshow);
        if (bshow) {
            Refresh();
            // Handlers are reassigned every time the panel is shown, replacing the earlier ones.
            // Showing the panel refreshes the display from the current Status.
            UIEventListener.Get(BtnSilver).onClick = delegate(GameObject go) {
                                                  Status=TrusteeType.Silver;
                                                  // Refresh would hide this button anyway; only the
                                                  // silver handler hides it directly.
                                                  BtnSilver.SetActive(false);
                                                  Refresh();
                                              };
            UIEventListener.Get(BtnPrestige).onClick = delegate(GameObject go)
                                                  {
                                                      Status = TrusteeType.Prestige;
                                                      Refresh();
                                                  };   
            UIEventListener.Get(LabTrustee.gameObject).onClick = delegate(GameObject go)
                                                  {
                                                      Status = TrusteeType.None;
                                                      Refresh();
                                                  };


            
        }
    }
    public void Refresh() {
        // None shows both buttons and hides the label. Any other status hides the buttons and
        // shows the label. Every status other than Silver gets the contribution text.
        if (Status == TrusteeType.None) {
            BtnSilver.SetActive(true);
            BtnPrestige.SetActive(true);
            LabTrustee.gameObject.SetActive(false);
        } else {
            BtnSilver.SetActive(false);
            BtnPrestige.SetActive(false);
            LabTrustee.gameObject.SetActive(true);
            if (Status == TrusteeType.Silver) {
                LabTrustee.text = strSilver;
            } else {
                LabTrustee.text = strPrestige;
            }
        }
    
    }

}
