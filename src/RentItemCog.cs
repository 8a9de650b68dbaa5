/*
 * Row for a card that is rented out. It shows the name, remaining time, gain and icon, and
 * forwards its button click to UIRentHire.OnReagin. A one-second OTimer, created on the first
 * SetInfo, rewrites the time label while a rent is shown; the timer stops for an empty row and
 * whenever the object is disabled.
 */
using UnityEngine;

public class RentItemCog : MonoBehaviour
{
    public UILabel cardName;
    public UILabel rentTime;
    public UILabel gain;
    public UICardICO icon;
    public GameObject regainClick;
    public UIRentHire mainUI;

    RentItem _rentItem;
    OTimer _timer;

    void Awake()
    {
        UIEventListener.Get(regainClick).onClick = OnRegain;
    }

    void OnDisable()
    {
        if (_timer != null)
            _timer.Stop();
    }
    void OnRegain(GameObject obj)
    {
        mainUI.OnReagin(_rentItem);
    }

    public void SetInfo(RentItem item)
    {
        // The timer is built once and reused by later SetInfo calls, so OnUpdateTime is registered
        // only once.
        if(_timer == null)
        {
            _timer = new OTimer(MonoMainScene.mono, 1000);
            _timer.onTimer.add(OnUpdateTime);
        }
        _rentItem = item;
        Refresh();
    }

    void Refresh()
    {
        if(_rentItem == null)
        {
            cardName.text = string.Empty;
            rentTime.text = string.Empty;
            gain.text = string.Empty;
            icon.Init(false);
            regainClick.SetActive(false);
            // Stopping here keeps OnUpdateTime from reading a null _rentItem.
            _timer.Stop();
        }
        else
        {
            cardName.text = _rentItem.Card.ToColorName();
            rentTime.text = _rentItem.ToRentTimeString();
            gain.text = _rentItem.Gain.ToString();
            icon.Load(_rentItem.Card, true);
            regainClick.SetActive(true);
            _timer.Start();
        }

    }

    void OnUpdateTime(object obj)
    {
        rentTime.text = _rentItem.ToRentTimeString();
    }
    
}
