/*
 * Lays out child items vertically inside a box. The box height comes from defHeightObj or from
 * height times Config.NowScale, and the offsets are scaled the same way. Only FloorCenter is
 * handled: the space left after the items is split into equal gaps. Layout runs on Start and on
 * each Update while autoAlignment is set. Each run turns that flag off, so another pass needs the
 * flag set again or a direct AutoAlignment call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自适应物体在该for子物体中间的位置，子物体会按父物体顶部锚点对齐
/// </summary>
[ExecuteInEditMode]
public class UIAlignment : MonoBehaviour
{

    public bool autoAlignment = true;
    /// <summary>
    /// 对齐方式
    /// </summary>
    public AlignmentType alignmentType;
    /// <summary>
    /// 高度
    /// </summary>
    public float width, height;
    public UIBG defHeightObj;

    /// <summary>
    /// 固定宽高
    /// </summary>
    public float staticWidth, staticHeight;

    public bool forceRevise;

    /// <summary>
    /// 子UI集合
    /// </summary>
    public List<UIAlignmentItem> items = new List<UIAlignmentItem>();
    void Awake()
    {

    }
    private float _height;
    //自适应高度
    private void AutoScaleHeight()
    {
        // With defHeightObj, the height is its current height minus 8 plus height, and height is
        // not scaled. Otherwise height is multiplied by NowScale. The layout below reads only
        // ExtermalOffset.y and .w and InternalSpacing.y.
        _height = defHeightObj != null ? defHeightObj.height - 8 + height : height * Config.NowScale;
        _ExtermalOffset.x = ExtermalOffset.x * Config.NowScale;
        _ExtermalOffset.y = ExtermalOffset.y * Config.NowScale;
        _ExtermalOffset.z = ExtermalOffset.z * Config.NowScale;
        _ExtermalOffset.w = ExtermalOffset.w * Config.NowScale;

        _InternalSpacing.x = InternalSpacing.x * Config.NowScale;
        _InternalSpacing.y = InternalSpacing.y * Config.NowScale;
    }
    /// <summary>
    /// 如果前两个及最后的组件高度与普通一样则，固定默认位置
    /// </summary>
    public float topItemHeight;//第一个组件
    public float bottomItemHeight;//最后一个组件

    
    /// <summary>
    /// 外部偏移量
    /// </summary>
    public Vector4 ExtermalOffset = new Vector4();
    /// <summary>
    /// 内部偏移量
    /// </summary>
    public Vector2 InternalSpacing = new Vector2();
    private Vector4 _ExtermalOffset = new Vector4();
    private Vector2 _InternalSpacing = new Vector2();
    void Start()
    {
        AutoAlignment();
    }
    void Update()
    {
        if(autoAlignment)
        {
            AutoAlignment();
        }
    }

    public void AutoAlignment()
    {
        autoAlignment = false;
        AutoScaleHeight();
        if (items.Count == 0)
        {
            return;
        }
        switch (alignmentType)
        {
            case AlignmentType.FloorCenter:
                {
                    // Lenght starts as the space below the fixed staticHeight block, minus the top
                    // and bottom offsets; sPos is where that space begins.
                    float Lenght = _height - staticHeight;
                    Lenght -= _ExtermalOffset.y + _ExtermalOffset.w;
                    float sPos = staticHeight + _ExtermalOffset.y;
                    if (items.Count == 1)
                    {
                        // A single item is centred in that space.
                        items[0].MoveTo(new Vector3(items[0].x, -(sPos + (Lenght - items[0].height) / 2f), 0));
                    }
                    else
                    {
                        foreach (UIAlignmentItem item in items)
                        {
                            Lenght -= item.height;
                        }

                        int kout = 0;
                        if(topItemHeight != 0)
                        {
                            kout++;
                        }
                        if(bottomItemHeight != 0)
                        {
                            kout++;
                        }

                        // kd is the gap between items and around the optional top and bottom
                        // slots. For example, with Lenght 100 left after 3 items and only
                        // topItemHeight set, kout is 1 and kd is 100 / 3 plus the spacing.
                        float kd = Lenght / (items.Count - 1 + kout) + _InternalSpacing.y;
                        // With forceRevise, gaps never go negative when the items overflow.
                        if(forceRevise && kd < 0)
                        {
                            kd = 0;
                        }
                        float curH = 0;
                        // A nonzero topItemHeight reserves a leading slot of that height plus one
                        // gap; bottomItemHeight only adds a gap through kout.
                        if(topItemHeight != 0)
                        {
                            curH += kd + topItemHeight;
                        }
                        for (int i = 0; i < items.Count; i++)
                        {
                            items[i].MoveTo(new Vector3(items[i].x, -(sPos + curH), 0));
                            curH += kd + items[i].height;
                        }

                        // posi is how far the last item's bottom edge, found from its top y and
                        // height, lies past _height. When it is positive, every item is moved up
                        // by that amount.
                        if (forceRevise)
                        {
                            UIAlignmentItem infofinal = items[items.Count - 1];
                            float posi = -infofinal.y + infofinal.height - _height;
                            if (posi > 0)
                            {
                                foreach (UIAlignmentItem item in items)
                                {
                                    item.MoveTo(new Vector3(item.x, item.y + posi, 0));
                                }
                            }
                        }

                    }
                    break;
                }
        }
    }

    
}
