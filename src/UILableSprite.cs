/*
 * Renders a label's text as a row of sprites, one per character, each named strPrefix followed by
 * that character, using the label's spacingX and pivot for layout. Setting the text hides the
 * pool, reuses or clones uiSprite for each character, sizes each sprite to its atlas entry plus
 * padding, sums the width, then positions the row. Pooled sprites are hidden, never destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 用来将文字转化为图片的UI，仅用于显示不用于点击。
/// 支持left，center，right三个对齐方式。
/// </summary>
public class UILableSprite : UIBase
{
    public bool isAwakeLoad = true;
    public UILabel uiLable;
    public UISprite uiSprite;
    public string strPrefix;
    public UIWidget uiWidget;
    /// <summary>
    /// Sum of sprite widths with spacingX after each one; widths 20 and 24 with spacing 2 give 48.
    /// </summary>
    public float tolalWidth;
    public bool HasCenter;

    private int NowCount = 0;
    private List<UISprite> uiSprites = new List<UISprite>();
    /// <summary>
    /// Added to a sprite's depth only when it is cloned, so a later change does not reach sprites
    /// already in the pool.
    /// </summary>
    private int labelDepth;

    protected override void Awake()
    {
        base.Awake();

        // Builds the sprites from the label's existing text.
        if (isAwakeLoad)
            SetText();
    }

    public string text
    {
        set
        {
            uiLable.text = value;
            //将文字逐个拆开
            SetText();
        }
        get
        {
            return uiLable.text;
        }
    }

    /// <summary>
    /// 设置文字
    /// </summary>
    public void SetText(string text, string prefix, int depth)
    {
        labelDepth = depth;
        strPrefix = prefix;
        // The setter triggers the rebuild, so prefix and depth have to be stored first.
        this.text = text;
    }

    /// <summary>
    /// 设置文字
    /// </summary>
    private void SetText()
    {
        //清空sprite
        Clear();
        char[] txt = uiLable.text.ToCharArray();
        // Empty text leaves every sprite hidden and the positions unchanged.
        if (txt.Length > 0)
        {
            tolalWidth = 0;
            //逐个生成物体
            for (int i = 0; i < txt.Length; ++i)
            {
                UISprite sprite;
                if (i >= uiSprites.Count)
                {
                    var go = PrefabHelper.InstantiatePrefab(uiSprite.gameObject, gameObject);
                    go.gameObject.SetActive(true);
                    go.name = i.ToString();
                    sprite = go.GetComponent<UISprite>();
                    sprite.depth += labelDepth;
                    uiSprites.Add(sprite);
                }
                else
                {
                    sprite = uiSprites[i];
                }
                sprite.spriteName = strPrefix + txt[i].ToString();
                // A TopLeft pivot makes localPosition the sprite's left edge, so x can advance by
                // its width.
                sprite.pivot = UIWidget.Pivot.TopLeft;
                var data = sprite.GetAtlasSprite();
                sprite.width = data.width + data.paddingLeft + data.paddingRight;
                sprite.height = data.height + data.paddingTop + data.paddingBottom;
                tolalWidth += sprite.width + uiLable.spacingX;

                sprite.enabled = true;
                sprite.gameObject.SetActive(true);
                NowCount++;
            }
            //确定位置
            ResetPositions();
        }
    }

    /// <summary>
    /// 确定位置
    /// </summary>
    private void ResetPositions()
    {
        float x = 0.0f;
        switch (uiLable.pivot)
        {
            case UIWidget.Pivot.Left: break;
            // Centred: total width 48 starts the row at -24.
            case UIWidget.Pivot.Center: x = -tolalWidth / 2; break;
            case UIWidget.Pivot.Right: x = -tolalWidth; break;
        }
        foreach (var uiSprite in uiSprites)
        {
            SetPosition(uiSprite, ref x);
        }
    }

    /// <summary>
    /// 确定位置
    /// </summary>
    private void SetPosition(UISprite sprite, ref float nowWidth)
    {
        // y is 0 with HasCenter, otherwise the sprite's height.
        var nowPosition = new Vector3(nowWidth, HasCenter ? 0 : sprite.height);
        sprite.transform.localPosition = nowPosition;
        nowWidth += sprite.width + uiLable.spacingX;
    }

    /// <summary>
    /// 清空sprite
    /// </summary>
    public void Clear()
    {
        NowCount = 0;
        if (uiSprites == null)
            return;
        uiSprites.ForEach(delegate(UISprite uiSprite)
        {
            uiSprite.gameObject.SetActive(false);
        });
    }
}
