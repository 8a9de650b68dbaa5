/*
 * Child element placed by UIAlignment. Positions are passed in and read back as the item's top
 * edge, and centerType converts them to the pivot the object actually uses.
 */
using UnityEngine;

/// <summary>
/// UIAlignment对齐子物体等级
/// </summary>
public class UIAlignmentItem : MonoBehaviour 
{
    /// <summary>
    /// 长与宽
    /// </summary>
    public float width, height;
    public CenterType centerType;

    void Start()
    {

    }
    /// <summary>
    /// For example, with height 40 a top y of -100 puts the pivot at -120 for Center and at -140
    /// for Bottom.
    /// </summary>
    public void MoveTo(Vector3 pos)
    {
        switch (centerType)
        {
            case CenterType.Center:
                {
                    pos.y -= height / 2f;
                    break;
                }
            case CenterType.Bottom:
                {
                    pos.y -= height;
                    break;
                }
        }
        gameObject.transform.localPosition = pos;
    }

    public float x { get { return gameObject.transform.localPosition.x; } }
    /// <summary>
    /// 返回子物体的Y轴 根据 centerType 
    /// </summary>
    public float y
    {
        // Inverse of MoveTo: returns the top edge, so positions compare the same way for any
        // centerType.
        get
        {
            switch (centerType)
            {
                case CenterType.Top:
                    {
                        return gameObject.transform.localPosition.y;
                    }
                case CenterType.Center:
                    {
                        return gameObject.transform.localPosition.y + height / 2f;
                    }
                case CenterType.Bottom:
                    {
                        return gameObject.transform.localPosition.y + height;
                    }
            }
            return gameObject.transform.localPosition.y;
        }
    }
}
