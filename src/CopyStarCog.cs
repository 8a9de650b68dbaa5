/*
 * Shows a star rating. The first num sprites in starList get the lit star and the rest get the
 * grey one, so 0 greys them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopyStarCog : MonoBehaviour
{
    public List<UISprite> starList;

    public void SetStar(int num)
    {
        for (int i = 0; i < this.starList.Count; i++)
        {
            this.starList[i].spriteName = (i < num) ? "通用控件_星星" : "通用控件_星星-灰态";
        }
        return;
    }
}
