/*
 * Colours a row of stage titles indexed by the PlayoffsType value and reports title clicks through
 * a callback.
 */
using UnityEngine;

public class UIStarTitle : UIBase
{
    public UILabel[] titleUnActive;
    public int baseWidth;
    public OnSltTitle onSltTitle;

    /// <summary>
    /// Index of the title last highlighted by SetStatus. It stays -1 until the first call, so
    /// nothing is restored then.
    /// </summary>
    public int lastCount = -1;
    public void SetStatus(PlayoffsType state)
    {
        int temp = (int)state;
        titleUnActive[temp].color = NGUIText.ParseColor("fff799", 0);
        if (lastCount > -1 && lastCount != temp)
            titleUnActive[lastCount].color = NGUIText.ParseColor("ffcc00", 0);
        lastCount = temp;
    }

    public void SetStep(PlayoffsType state, OnSltTitle onSltTitle)
    {
        int temp = (int)state;
        this.onSltTitle = onSltTitle;
        for (int i = 0; i < titleUnActive.Length; i++)
        {
            var title = titleUnActive[i];
            // Stages up to the given one are coloured and clickable, and later ones are greyed.
            // For stage value 2, titles 0 to 2 take clicks. The index copy gives each handler its
            // own value.
            if (temp >= i)
            {
                title.color = NGUIText.ParseColor("ffcc00", 0);
                int index = i;
                UIEventListener.Get(title.gameObject).onClick = (obj) =>
                {
                    if (onSltTitle != null)
                        onSltTitle((PlayoffsType)index);
                };
            }
            else
                title.color = NGUIText.ParseColor("bfbfbf", 0);
        }
    }

    public delegate void OnSltTitle(PlayoffsType state);
}
