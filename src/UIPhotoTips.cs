/*
 * Lets the player pick a new head image from the photo library or camera, preview it, upload it,
 * or restore the default head. A picked texture is held in editUpLoadTex. It is previewed by
 * building a fresh copy of the head atlas whose material points at that texture. With no picked
 * texture, the preview shows the current custom or default head. Uploading waits for the end of
 * the frame, scales the image to the configured square size and sends it as Base64 JPEG. On
 * success it sends a second confirming request before updating the user and refreshing both user
 * info views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPhotoTips : UIBase 
{
    /// <summary>
    /// 程序创建出来图集名称
    /// </summary>
    const string PHOTONAME = "HeadAltas_photo";
    /// <summary>
    /// 截图相机
    /// </summary>
    public Camera uiCamera;

    public GameObject photoBtn;

    public GameObject cameraBtn;

    public GameObject RestoreDefBtn;

    public GameObject upLoadBtn;

    public UserInfoCog userInfo;

    public UserInfoUI userInfoUI;

    public UISprite photo;

    /// <summary>
    /// 头像控件原本使用的图集
    /// </summary>
    UIAtlas defaultAtlas;

    /// <summary>
    /// 动画
    /// </summary>
    public UITweener tweener;

    /// <summary>
    /// 用于编辑上传的头像图片
    /// </summary>
    public Texture2D editUpLoadTex;

    protected override void Awake()
    {
        base.Awake();
        // The atlas the sprite has at wake is kept so the preview can return to the default head
        // after a custom atlas has been assigned.
        defaultAtlas = photo.atlas;
        UIEventListener.Get(photoBtn).onClick = OnPhoto;
        UIEventListener.Get(cameraBtn).onClick = OnCamera;
        UIEventListener.Get(upLoadBtn).onClick = OnUpLoad;
        UIEventListener.Get(RestoreDefBtn).onClick = OnRestoreDef;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        tweener.ResetToBeginning();
        tweener.PlayForward();
        Refresh();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Dropping the picked texture on close means the next open previews the saved head rather
        // than an unsent pick.
        editUpLoadTex = null;
    }

    void OnPhoto(GameObject obj)
    {
        PhotoManager.LoadPhoto((tex)=>{
            editUpLoadTex = tex;
            Refresh();
        });
    }

    void OnCamera(GameObject obj)
    {
        PhotoManager.LoadPhotoByCamera((tex) =>
        {
            editUpLoadTex = tex;
            Refresh();
        });
    }

    void Refresh()
    {
        if (editUpLoadTex == null)
        {
            if (Global.GetInstance().user.IsCustomHeader)
            {
                var maincom = MonoMainScene.GetNowScene<MonoMainScene>();
                maincom.GetHeaderAtlas(Global.GetInstance().user.PlayerID, (atlas, sprname) =>
                {
                    photo.atlas = atlas;
                    photo.spriteName = sprname;
                });
            }
            else
            {
                photo.atlas = defaultAtlas;
                photo.spriteName = Global.GetInstance().user.maincard.GetIcon();
            }
        }
        else
        {
            // The previous preview atlas and its material are destroyed only if they carry the
            // PHOTONAME name, so a shared atlas such as defaultAtlas is left alone.
            if (photo.atlas != null && photo.atlas.spriteMaterial.name == PHOTONAME)
            {
                UnityEngine.Object.Destroy(photo.atlas.spriteMaterial);
            }
            if (photo.atlas != null && photo.atlas.gameObject.name == PHOTONAME)
            {
                UnityEngine.Object.Destroy(photo.atlas.gameObject);
            }

			GameObject obj = PrefabHelper.InstantiatePrefab(MonoMainScene.GetNowScene().headAtlas) as GameObject;
			obj.name = PHOTONAME;
            UIAtlas uiatlas = obj.GetComponent<UIAtlas>();
            // The material is copied so that setting _MainTex does not change the head atlas
            // prefab's shared material. The first sprite is then resized to cover the whole picked
            // texture.
            Material newmaterial = new Material(uiatlas.spriteMaterial);
            newmaterial.name = obj.name;
            newmaterial.SetTexture("_MainTex", editUpLoadTex);
            uiatlas.spriteMaterial = newmaterial;
            uiatlas.spriteList[0].SetRect(0, 0, editUpLoadTex.width, editUpLoadTex.height);
            photo.atlas = uiatlas;
            photo.spriteName = uiatlas.spriteList[0].name;

        }
    }

    void OnUpLoad(GameObject obj)
    {
        // Nothing is uploaded until a texture has been picked from the library or the camera.
        if (editUpLoadTex == null)
        {
            return;
        }

        StartCoroutine(GetWindowPhoto());
    }

    void OnRestoreDef(GameObject obj)
    {
        UIAlter.Open();
        NetManager.RestoreDefHeader(MonoMainScene.mono, (receive) =>
            {
                if (receive.isComplate)
                {
                    PhotoManager.ClearMeHead();

                    Global.GetInstance().user.headimg = string.Empty;
                    userInfo.Refresh();
                    userInfoUI.Refresh();
                    UIAlter.ShowInfo("恢复成功!");
                    SetShow(false);
                }
            });
    }
    
    IEnumerator GetWindowPhoto()
    {
        //等待渲染线程结束 
        yield return new WaitForEndOfFrame();

        Texture2D t;
        // A texture that is already PhotoSize by PhotoSize is sent as is; any other size is first
        // scaled bilinearly by length.
        if (editUpLoadTex.width != GameConfigData.PhotoSize || editUpLoadTex.height != GameConfigData.PhotoSize)
        {
            t = Texture2DHelper.ScaleTextureBilinearByLength(editUpLoadTex, GameConfigData.PhotoSize, true);
        }
        else
        {
            t = editUpLoadTex;
        }
        t.Apply();
        string imgstr = Convert.ToBase64String(t.EncodeToJPG());
        UIAlter.Open();
        Debug.LogWarning(imgstr.Length);
        //如果是会长，则清空公会当前页面数据
        if (Global.GetInstance().userGuild.guildJob == GuildJobType.Star)
        {
            GuildDataManager.guildPageList = new List<GuildPage>();
        }
        NetManager.UpLoadUserHeader(MonoMainScene.mono, imgstr, OnUpFinished);   
    }

    void OnUpFinished(NetReceive receive)
    {
        // The server signals acceptance with body text that parses to 1. int.Parse throws if the
        // body is not a number.
        if (receive.isComplate && int.Parse(receive.body.strData) == 1)
        {
            // The upload alone does not change the head. A second request confirms the change, and
            // only its success updates headimg and refreshes the views.
            NetManager.EnterChgHeader(MonoMainScene.mono, (receive1) =>
            {
                if (receive1.isComplate && int.Parse(receive1.body.strData) == 1)
                {
                    PhotoManager.ClearMeHead();

                    Global.GetInstance().user.headimg = "custom";
                    
                    userInfo.Refresh();
                    userInfoUI.Refresh();
                    UIAlter.ShowInfo("上传成功!");
                    SetShow(false);
                }
                else
                {
                    UIAlter.ShowInfo("上传确认失败,请重试!");
                }
                SetShow(false);
            });
        }
        else
        {
            UIAlter.ShowInfo("上传失败,请重试!");
        }
    }

}
