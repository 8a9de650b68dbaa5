/*
 * Animates one line of the reward popup through a show step, a crit badge step and a close step.
 * SetInfo fills the line and plays the show tween. When that tween ends, OnShow hands the
 * multiplier to RewardCritCog, whose callback plays the close tween, and the end of the close
 * tween deactivates the object, which is what IsClear reports. SetInfoEx copies another line's
 * text, icon and badge without replaying any tweens.
 */
using UnityEngine;

public class RewardItemCog : MonoBehaviour
{
    public UILabel text;
    public UILabel textIcon;
    public UISprite bg;
    public RewardUI mainUI;
    public UITweener tween;
    public UITweener closeTween;
    public RewardCritCog critCog;

    public UICardICO icon;
    public GameObject iconShow;

    ICard _cardinfo;
    int _crit = 1;

    public ICard cardinfo { get { return _cardinfo; } }

    void Awake () {
        tween.onFinished.Add (new EventDelegate (this.OnShow));
        closeTween.onFinished.Add(new EventDelegate(this.OnFinish));
	}

    public void OnShow(){
        critCog.Show(_crit, delegate {
            closeTween.ResetToBeginning();
            closeTween.PlayForward();
        });
	}

    public void SetInfo(string info, ICard cardinfo)
    {
        SetInfo(info, cardinfo, 1);
    }

    public void SetInfo(string info, ICard cardinfo, int cr)
    {
        _cardinfo = cardinfo;
        _crit = cr;

        // A null card puts the text in the plain label and hides the icon; otherwise the text goes
        // beside the loaded icon.
        if (cardinfo == null)
        {
            text.text = info;
            textIcon.text = string.Empty;
            iconShow.SetActive(false);
        }
        else
        {
            text.text = string.Empty;
            textIcon.text = info;
            iconShow.SetActive(true);
            icon.Load(cardinfo);
        }

        gameObject.SetActive(true);
        critCog.gameObject.SetActive(false);
        tween.ResetToBeginning();
        tween.PlayForward();
        // closeTween is reset here but not played; OnShow starts it after the badge step.
        closeTween.ResetToBeginning();
    }

    public void SetInfoEx(RewardItemCog item)
    {
        _cardinfo = item.cardinfo;
        if (cardinfo == null)
        {
            text.text = item.Info;
            textIcon.text = string.Empty;
            iconShow.SetActive(false);

        }
        else
        {
            text.text = string.Empty;
            textIcon.text = item.Info;
            iconShow.SetActive(true);
            icon.Load(cardinfo);
        }
        critCog.SetCr(item.Crit);
        gameObject.SetActive(true);
    }

    void OnFinish(){
        gameObject.SetActive (false);
    }

    public string Info
    {
        // Reads whichever label SetInfo or SetInfoEx filled, chosen by the same null-card test.
        get { return cardinfo == null ? text.text : textIcon.text; }
    }

    public int Crit
    {
        get { return _crit; }
    }

    public bool IsClear{
        get{ return !gameObject.activeSelf; }
    }
}
