/*
 * Packs head images into one growing NGUI atlas. The first AddTexture instantiates the prefab and
 * gives it a new material showing that head. Later calls paste each head into a new texture at the
 * next cell from MathHelper.NextVector2 and swap that texture in. Each head is then added as a
 * sprite, with spriteList[0] resized to the whole texture.
 */
using UnityEngine;
public class HeadsAtlas
{
    /// <summary>
    /// Shared across instances so that each atlas gets a distinct name.
    /// </summary>
    private static int Count = 0;

    public UIAtlas atlas;
    private Vector2 _curHeadPos = new Vector2(0f, 0f);

    public HeadsAtlas()
    {
        Count++;
    }

    public bool isMaxTexture
    {
        get { return true; }
    }

    // 添加新的贴图
    public void AddTexture(GameObject headAtlas, Texture2D tex, string texname)
    {
        //需要创建新的图集
        if (atlas == null)
        {
            GameObject go = PrefabHelper.InstantiatePrefab(headAtlas);
            go.name = "HeadsAltas" + Count;
            atlas = go.GetComponent<UIAtlas>();
            Material newMat = new Material(atlas.spriteMaterial);
            newMat.name = go.name;
            newMat.mainTexture = tex;
            atlas.SetSpriteMaterial(newMat);
            atlas.spriteList[0].SetRect(0, 0, tex.width, tex.height);
        }
        //需要插入贴图
        else
        {
            Texture2D srcTexture = atlas.spriteMaterial.mainTexture as Texture2D;
            _curHeadPos = MathHelper.NextVector2(_curHeadPos);
            // Cells scale by the head's size: cell (1, 0) with 64x64 heads puts the head at x 64,
            // y 0.
            Rect newHeadRect = new Rect(_curHeadPos.x * tex.width, _curHeadPos.y * tex.height, tex.width, tex.height);
            Texture2D newTexture = Texture2DHelper.InsertTexture2D(srcTexture, tex, newHeadRect);
            newTexture.filterMode = FilterMode.Trilinear;
            newTexture.Apply();
            atlas.spriteMaterial.mainTexture = newTexture;
            atlas.spriteList[0].SetRect(0, 0, newTexture.width, newTexture.height);
        }

        UISpriteData headSprite = new UISpriteData();
        headSprite.x = (int)_curHeadPos.x * tex.width;
        headSprite.y = (int)_curHeadPos.y * tex.height;
        headSprite.width = tex.width;
        headSprite.height = tex.height;
        headSprite.name = texname;
        atlas.spriteList.Add(headSprite);
    }
}
