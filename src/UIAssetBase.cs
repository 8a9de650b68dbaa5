/*
 * Loads and releases a background texture for UI panels through a private copy of an NGUI atlas.
 * LoadSprite clones the template atlas object and material once, marking both with CopyName, then
 * puts BGTexture in as the main texture and sizes the atlas's first sprite and the UISprite.
 * LoadDynamicSprite asks SingleAssetsManage for the image named BGImgName, and UIBackground's
 * callback stores the result in BGTexture before calling LoadSprite. Close destroys the copies and
 * unloads the asset.
 */
using UnityEngine;

public class UIAssetBase : UIBase {
	public string BGAltasPath="/1/BackgroundAtlas.abd";
	public string BGAltasName = "BackgroundAtlas";
	public UnityEngine.Texture2D BGTexture;
	public UIBGType LoadType;
    public AssetType BGImgType = AssetType.Background;
	public string BGImgName=string.Empty;
    /// <summary>
    /// 不关闭图片集资源
    /// </summary>
    public bool NotCloseAtlas=false;
	public bool AutoScale = true;
	
	protected string CopyName="BGCopy";
	
	/// <summary>
	/// 动态加载图片 用于已经有了材质和atlas的sprite
	/// </summary>
	/// <param name="nowSprite">Now sprite.</param>
	/// <param name="BGAltas">BGAltas.</param>
	public void LoadDynamicSprite(UISprite nowSprite,GameObject BGAltas,AssetType BGImgType,MonoBehaviour mono,SingleAssetsManage.OnLoadSingleAssets onBack){
		if(BGAltas==null){
			AssetBundleData data=LoadAssetsMgr.FindAssetBundleData(BGAltasPath);
			BGAltas=data.GetDataByName<GameObject>(BGAltasName);
		}
		// The result arrives only through onBack; the sprite is not changed here.
		SingleAssetsManage.FindSingleAssetData(mono,BGImgName,BGImgType,onBack);
	}
	
	/// <summary>
	/// 加载图片
	/// </summary>
	/// <param name="nowSprite">Now sprite.</param>
	/// <param name="BGAltas">BGAltas.</param>
	public void LoadSprite(UISprite nowSprite,GameObject BGAltas){
		LoadSprite(nowSprite,BGAltas, null);
	}
	
	/// <summary>
	/// 加载图片
	/// </summary>
	/// <param name="nowSprite">Now sprite.</param>
	/// <param name="BGAltas">BGAltas.</param>
	public void LoadSprite(UISprite nowSprite,GameObject BGAltas, RoleCard card){
		// With no texture loaded, the sprite is left unchanged.
		if(BGTexture!=null){
			GameObject nowBG; 
			Material nowMat;
			UIAtlas atlas;
			// A name of CopyName marks an atlas this class already copied, so repeated loads reuse
			// it instead of making a new atlas and material each time.
			if(nowSprite.atlas!=null && nowSprite.atlas.gameObject.name==CopyName){
				nowBG=nowSprite.atlas.gameObject;
				atlas=nowSprite.atlas;
				nowMat=atlas.spriteMaterial;
			}else{
				nowBG=PrefabHelper.InstantiatePrefab(BGAltas);
				nowBG.name=CopyName;
				atlas=nowBG.GetComponent<UIAtlas>();
				// A new material keeps the texture swap from changing the shared template material
				// that other sprites use.
				nowMat=new Material(atlas.spriteMaterial);
				nowMat.name=CopyName;
				atlas.SetSpriteMaterial(nowMat);
			}
			nowMat.SetTexture("_MainTex",BGTexture);
			// By default the first sprite covers the whole texture; the AutoScale branches below
			// may narrow it.
			atlas.spriteList[0].SetRect(0,0,BGTexture.width,BGTexture.height);
			if(AutoScale){
				if(BGImgType == AssetType.Card){
					// UVType is 1-based: a UVType of 2 picks UVTypeRect[1]. A card must be passed
					// in this case.
					Rect rect =Global.GetInstance().gameConfigData.UVTypeRect[card.CardData.UVType-1];
					atlas.spriteList[0].SetRect((int)rect.x,(int)rect.y,(int)rect.width,(int)rect.height);
					nowSprite.width=(int)rect.width;
					nowSprite.height=(int)rect.height;
				}else{
					AssetSizeItem item = Global.GetInstance().assetSizeData.GetAssetSize(BGTexture.name);
					if(item!=null){
						// A Dimension.x of -1 keeps the full texture rectangle, but the sprite
						// still takes Dimension's width and height.
						if(item.Dimension.x==-1)
							atlas.spriteList[0].SetRect(0,0,BGTexture.width,BGTexture.height);
						else
							atlas.spriteList[0].SetRect(0,0,(int)item.Dimension.width,(int)item.Dimension.height);
						nowSprite.width=(int)item.Dimension.width;
						nowSprite.height=(int)item.Dimension.height;
					}else{
						nowSprite.width=BGTexture.width;
						nowSprite.height=BGTexture.height;
					}
					// The collider is resized to match the sprite, so clicks land on the whole
					// image.
					BoxCollider cc =GetComponent<BoxCollider>();
					if(cc!=null){
						Vector3 s=new Vector3(nowSprite.width,nowSprite.height);
						cc.size = s;
					}
				}
			}
			nowSprite.atlas=atlas;	
			nowSprite.spriteName=atlas.spriteList[0].name;
		}
	}
	
	/// <summary>
	/// 关闭图片
	/// </summary>
	/// <param name="nowSprite">Now sprite.</param>
	public virtual void Close(UISprite nowSprite){
		// Only dynamic backgrounds with a texture are released, and clearing BGTexture first makes
		// a second Close do nothing.
		if(LoadType==UIBGType.Dynamic && BGTexture!=null){
			BGTexture=null;
            if (!NotCloseAtlas)
            {
                // The material name check means only copies made by LoadSprite are destroyed,
                // never the template.
                if (nowSprite.atlas != null && nowSprite.atlas.spriteMaterial.name == CopyName)
                {
                    MonoBehaviour.Destroy(nowSprite.atlas.spriteMaterial);
                    if (nowSprite.atlas.gameObject.name == CopyName)
                    {
                        MonoBehaviour.Destroy(nowSprite.atlas.gameObject);
                    }
                    nowSprite.atlas = null;
                }

                SingleAssetsManage.UnLoadAsset(BGImgName, BGImgType);
            }
		}
	}
}
