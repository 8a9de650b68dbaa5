/*
 * Shows one prayer option: its cost, its key-chip count and the cards currently in its roll pool.
 * Refresh copies the option's type, sets the state from whether it costs money, and writes the
 * looked-up chip count back onto the PrayItem. PrayUI.DoPray later reads that count to decide
 * whether a single draw is free.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrayItemCog : MonoBehaviour
{
    private const int MAX_ITEM_SHOW = 4;

    public UILabel needText;
    public UILabel keyText;

    public PrayType Type;
    public PrayState State;

    private PrayItem _pray;

    public List<UICardICO> rollcards=new List<UICardICO>();

    public PrayUI mainUI;

    public PrayItem pray 
    { 
        get { return _pray; }
    }

    void Awake()
    {
    }

    public void SetInfo(PrayItem item)
    {
        _pray = item;
        Refresh();
    }

    public void Refresh()
    {
        Type = _pray.Type;
        // An option with a money cost gets state 0 and shows that cost. Otherwise it gets state 1
        // and shows its gold cost.
        State = (PrayState)(_pray.NeedMoney > 0 ? 0 : 1);

        if (_pray.NeedMoney > 0)
            needText.text = _pray.NeedMoney.ToString();
        else
            needText.text = _pray.NeedGold.ToString();

        int MaterialCount = MaterialManager.GetKeyChip(Type == PrayType.Earth);
        // Stored on the shared PrayItem so DoPray sees the same count the label shows.
        _pray.MaterialCount = MaterialCount;
        keyText.text = MaterialCount.ToString();

        // Slots beyond the number of roll-pool cards are cleared with Init(false).
        for (int i = 0; i < rollcards.Count; i++)
        {
            UICardICO icobg = rollcards[i];
            if (i < _pray.RollNowItem.Count)
            {
                RoleCard card = new RoleCard(_pray.RollNowItem[i]);
                icobg.Load(card);
            }
            else
            {
                icobg.Init(false);
            }
        }
    }
}
