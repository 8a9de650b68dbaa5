/*
 * Pairs an atlas with a sprite name to describe one head-frame image.
 */
using UnityEngine;

#region 名号等头像框
public class HeadPhotoData
{
    public UIAtlas atlas;
    public string spriteName;
    public HeadPhotoData(UIAtlas atlas, string spriteName)
    {
        this.atlas = atlas;
        this.spriteName = spriteName;
    }
}
#endregion
