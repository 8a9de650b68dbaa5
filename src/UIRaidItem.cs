/*
 * Shows one round's rewards in the settlement list: a title with the round number and a grid of
 * item icons. Its height, reported through IGridItem for vertical layout, is InitHeight plus
 * InitItemH per row of four icons, with at least two rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRaidItem : UIBase, IGridItem
{
    public UILabel uiTitle;
    public Raidfield raidfield;
    public UIGrid uiGrid;
    public string strTitle = "第 {0} 场结算";
    public UICardICO uiPrefabItme;
    private int itemHeight;
    public int InitHeight = 50;
    public int InitItemH = 98;
    private int LineCount = 4;
    private List<UICardICO> uiItems = new List<UICardICO>();

    #region 布局
    public GameObject go()
    {
        return base.gameObject;
    }
    public int height()
    {
        return InitHeight + itemHeight;
    }
    public int width()
    {
        // Width is reported as 0; only height is used for the vertical stacking.
        return 0;
    }
    #endregion
    /// <summary>
    /// 加载
    /// </summary>
    public void Load(List<BagItem> bags,int i)
    {
        uiTitle.text = string.Format(strTitle, i);      
        int lines = 0;     
        if (bags != null && bags.Count > 0) 
        {
            bags.ForEach(card =>
            {
                GameObject item = PrefabHelper.InstantiatePrefab(uiPrefabItme.gameObject, uiGrid.gameObject, true);
                UICardICO ico = item.GetComponent<UICardICO>();
                ico.Load(card.CardData, card.Count);
                uiItems.Add(ico);
            });
            // Ceiling division: 5 items give (5 - 1) / 4 + 1 = 2 rows, and 9 give 3.
            lines = (bags.Count - 1) / LineCount + 1;
        }
        if (lines < 2)//保证多余的框框撑满
        {
            lines = 2;
        }
        // With the default values, 9 items give 98 × 3 = 294, so height() returns 344.
        itemHeight = InitItemH * lines;  
        uiGrid.Reposition();
    }
    /// <summary>
    /// 更新碰撞 
    /// </summary>
    public void SetCollider()
    {
        // Meant to run once the row is laid out, so the collider matches its final size.
        NGUITools.UpdateWidgetCollider(go());
    }
    /// <summary>
    /// 删除
    /// </summary>
    public void DelThis()
    {        
        Destroy(base.gameObject);
    }
}
