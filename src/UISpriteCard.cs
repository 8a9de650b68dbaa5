/*
 * Shows a card or background image on a UITexture that uses its own copy of a shared material.
 * Each Load overload resolves a RoleCard, an id or a name, scales the object by CardSize, and
 * fetches the texture asynchronously while raising the asset's use count. For dynamic loads, Close
 * lowers that count and destroys the material copy and unloads the asset only when no user
 * remains. A wake effect with a tinted wing appears once the card's WakeLV reaches the configured
 * threshold.
 */
using UnityEngine;public class UISpriteCard : UIAssetBase {public UITexture SpriteCard;public RoleCard NowCard;public CardSize SizeType;public Material BGMaterial;
//背景卡牌特效
public GameObject WakeEffect;public UISprite Wing;
/// <summary>
/// nowdata is the asset whose use count this component raised. Start defaults the image type to
/// Card.
/// </summary>
SingleAssetData nowdata;void Start() {BGImgType=AssetType.Card;}

/// <summary>
/// The RoleCard and id overloads record NowCard, which the wake effect uses, and then load its
/// CardData.Image.
/// </summary>
public void Load(MonoBehaviour mono,RoleCard card,CardSize sizeType,OnBack onBack,bool isShow)
{NowCard=card;Load(mono,card.CardData.Image,sizeType,onBack,isShow);}public void Load(MonoBehaviour mono,RoleCard card,CardSize sizeType,OnBack onBack,bool isShow,bool isMoveAni){NowCard=card;Load(mono,card.CardData.Image,sizeType,onBack,isShow,isMoveAni);}public void Load(MonoBehaviour mono,int cardid,CardSize sizeType,OnBack onBack,bool isShow){NowCard=new RoleCard(cardid);Load(mono,NowCard.CardData.Image,sizeType,onBack,isShow);}public void Load(MonoBehaviour mono,int cardid,CardSize sizeType,OnBack onBack,bool isShow,bool isMoveAni){NowCard=new RoleCard(cardid);Load(mono,NowCard.CardData.Image,sizeType,onBack,isShow,isMoveAni);}public void Load(MonoBehaviour mono,string img,AssetType assetType,CardSize sizeType,OnBack onBack,bool isShow)
{if(nowdata!=null)Close();BGImgType=assetType;Load(mono,img,sizeType,onBack,isShow);}public void Load(MonoBehaviour mono,string img,CardSize sizeType,OnBack onBack,bool isShow){Load(mono,img,sizeType,onBack,isShow,false);}public void Load(MonoBehaviour mono,string img,CardSize sizeType,OnBack onBack,bool isShow,bool isMoveAni){if(nowdata!=null)Close();TweenBehavior=new UIOneTween(this);Init(false);
// Item scales to 0.15625, Small to 0.6, and every other size to 1. The shared material is loaded
// once from the atlas bundle. If no asset is found, the use count is skipped. With isShow and
// isAnimaShow, onBack waits for the Show tween; otherwise it runs at once.
BGImgName=img;SizeType=sizeType;switch(sizeType){case CardSize.Item:transform.localScale=new Vector3(0.15625f,0.15625f,0.15625f);break;case CardSize.Small:transform.localScale=new Vector3(0.6f,0.6f,0.6f);break;case CardSize.Middle:transform.localScale=new Vector3(1,1,1);break;case CardSize.Middle2:transform.localScale=new Vector3(1,1,1);break;default:transform.localScale=new Vector3(1,1,1);break;}if(BGMaterial==null){AssetBundleData data=LoadAssetsMgr.FindAssetBundleData(BGAltasPath);BGMaterial=data.GetDataByName<Material>(BGAltasName);}if(WakeEffect!=null){WakeEffect.SetActive(false);}SingleAssetsManage.FindSingleAssetData(mono,BGImgName,BGImgType,delegate(SingleAssetData data) {if(data!=null){BGTexture=data.GetData<Texture2D>();data.AddUse();nowdata=data;}LoadSprite();if(isMoveAni){Init(true);}if(isShow){if(isAnimaShow){Show(true,delegate {ShowWakeEffect();if(onBack!=null)onBack();});}else{Init(true);if(onBack!=null)onBack();ShowWakeEffect();}}else{if(onBack!=null)onBack();}ShowWakeEffect();
});}void ShowWakeEffect(){if(WakeEffect!=null){if(NowCard!=null&&NowCard.WakeLV>=Global.GetInstance().gameConfigData.WakeEffectLv){Wing.depth=SpriteCard.depth/2;Wing.color=NowCard.GetWingColor();WakeEffect.SetActive(true);}else{WakeEffect.SetActive(false);}}}
/// <summary>
/// LoadSprite destroys the previous CopyName material before building a new one, so copies don't
/// pile up. With AutoScale on card images, a texture over 512 on any side (for example 600×400)
/// displays at 1024×1024, and smaller ones use CardDimension. Close returns early while CutUse
/// reports remaining users.
/// </summary>
void Update(){
}public void LoadSprite(){if(BGTexture!=null){if(SpriteCard.material!=null&&SpriteCard.material.name==CopyName){Destroy(SpriteCard.material);}Material mat=new Material(BGMaterial);mat.name=CopyName;mat.SetTexture("_MainTex",BGTexture);if(AutoScale&&BGImgType==AssetType.Card){if(BGTexture.width>512||BGTexture.height>512){SpriteCard.width=1024;SpriteCard.height=1024;}else{Rect rect=Global.GetInstance().gameConfigData.CardDimension;SpriteCard.width=(int)rect.width;SpriteCard.height=(int)rect.height;}}SpriteCard.material=mat;}}public virtual void Init(bool isShow){if(SpriteCard!=null){SpriteCard.alpha=isShow?1:0;}}public void Close(){if(LoadType==UIBGType.Dynamic&&BGTexture!=null){if(nowdata!=null){int i=nowdata.CutUse();nowdata=null;if(i>0)return;}BGTexture=null;if(SpriteCard.material!=null&&SpriteCard.material.name==CopyName){Destroy(SpriteCard.material);}SingleAssetsManage.UnLoadAsset(BGImgName,BGImgType);}Init(false);}protected override void OnDisable (){base.OnDisable ();if(isAutoClose){Close();}}
/// <summary>
/// By default, showing animates and disabling closes the image.
/// </summary>
public bool isAnimaShow=true;public bool isAutoClose=true;}
