/*
 * Shows a gift pack's name and its icon with count. Any exception while loading is caught and
 * logged with its message, data, source, stack trace and inner exception instead of propagating.
 */
using UnityEngine;
using System;

public class UIGiftPack : UIBase 
{
    public UILabel labTitle;
    public UICardICO uiCardICO;

    public void Load(BagItem item)
    {
        try
        {
            labTitle.text = item.Name;
            uiCardICO.Load(item.CardData, item.Count);
        }
        catch (Exception excep)
        {
            Trace.Log(excep.Message + "; Data:" + excep.Data + ";Source: " + excep.Source + ";Source:" + excep.StackTrace
               + ";InnerException:" + excep.InnerException);
        }
    }
}
