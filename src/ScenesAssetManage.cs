/*
 * Loads and unloads the per-scene asset lists held in Global's ScenesAssetData. LoadScenesAsset
 * starts up to two batch loads, one through SingleAssetsManage and one through LoadAssetsMgr, and
 * a counter shared by their callbacks fires onFinish(true) once the last batch reports back. Some
 * scene transitions also fetch a background image before their batch counts as done.
 * UnLoadScenesAsset releases the scene's unload lists and then asks Unity to free unused assets.
 * StrError collects progress text during one load.
 */
using UnityEngine;

public class ScenesAssetManage
{
    /// <summary>
    /// Result of a scene load; false is passed when no scene asset data exists or an exception is
    /// caught.
    /// </summary>
    public delegate void OnFinish(bool isSuccess);
  
    /// <summary>
    /// Reset at the start of each LoadScenesAsset call and appended to by the batch callbacks, so
    /// it describes only the most recent load.
    /// </summary>
    public static string StrError = string.Empty;


    public static void LoadScenesAsset(MonoBehaviour mono, ScenesID scene, OnFinish onFinish)
    {
        try
        {
 
            StrError = string.Empty;
            ScenesAssetData assets = Global.GetInstance().ScenesAssetData;
            if (assets != null)
            {

                // A scene with no entry is treated as an empty item, which leaves loadCount at 0
                // and reports success at once through the final else branch.
                ScenesAssetItem item = assets.GetAssetItem(scene) ?? new ScenesAssetItem();
                // Number of batches still pending, 0 to 2; it is fully counted before either load
                // starts, so a batch that completes at once cannot drive it to zero while the
                // other batch has not begun. Example: both lists non-empty gives 2, and onFinish
                // fires on the second completion.
                int loadCount = 0;
                if (item.LoadAsset != null && item.LoadAsset.Count > 0)
                {
                    loadCount += 1;
                }
                if (item.LoadAssets != null && item.LoadAssets.Count > 0)
                {
                    loadCount += 1;
                }

                if (item.LoadAsset != null && item.LoadAsset.Count > 0)
                {
                    SingleAssetsManage.LoadResByPathList(mono, item.LoadAsset, (obj) =>
                    {
                        // Entering GameMain from any scene other than BattleMain waits for one of
                        // two backgrounds, picked by NewGameHelper.IsLockToTaskMap(), before this
                        // batch counts as finished.
                        if (MonoMainScene.NowScene != ScenesID.BattleMain && scene == ScenesID.GameMain)
                        {
                            SingleAssetsManage.FindSingleAssetData(MonoMainScene.mono, 
                                NewGameHelper.IsLockToTaskMap() ? "2014" : "2001", AssetType.Background, (data) =>
                            {
                                loadCount -= 1;
                                if (loadCount == 0)
                                {
                                    onFinish(true);
                                }
                            });
                        }
                        else if (MonoMainScene.NowScene == ScenesID.LoginMain && scene == ScenesID.CreateRole)
                        {
                            SingleAssetsManage.FindSingleAssetData(MonoMainScene.mono, "CreateRoleBG", AssetType.Background, (data) =>
                            {
                                loadCount -= 1;
                                if (loadCount == 0)
                                {
                                    onFinish(true);
                                }
                            });
                        }
                        else if (MonoMainScene.NowScene == ScenesID.Welcome && scene == ScenesID.LoginMain)
                        {
                            SingleAssetsManage.FindSingleAssetData(MonoMainScene.mono, "LoginBG", AssetType.Background, (data) =>
                            {
                                loadCount -= 1;
                                if (loadCount == 0)
                                {
                                    onFinish(true);
                                }
                            });
                        }
                        else
                        {
                            // The batch-size text is recorded only on this path, where no
                            // background fetch is made.
                            StrError += " 单资源批量加载:" + loadCount + "," + item.LoadAsset.Count;
                            loadCount -= 1;
                            if (loadCount == 0)
                            {
                                onFinish(true);
                            }
                        }
                    }, true);
                }

                if (item.LoadAssets != null && item.LoadAssets.Count > 0)
                {
                    LoadAssetsMgr.LoadResByPathList(mono, item.LoadAssets, (obj) =>
                    {
                        StrError += " 批量资源加载:" + loadCount + "," + item.LoadAssets.Count;
                        loadCount -= 1;
                        if (loadCount == 0)
                        {
                            onFinish(true);
                        }
                    });
                }
                else
                {
                    // Reached when there is no LoadAssets batch; if there is no LoadAsset batch
                    // either, loadCount is 0 and success is reported here, otherwise the
                    // single-asset callback finishes the load.
                    if (loadCount == 0)
                    {
                        onFinish(true);
                    }
                }
          
            }
            else
            {
                onFinish(false);    
            }
        }
        catch (System.Exception ex)
        {
            // The exception is logged with its stack trace and inner exception, and the caller is
            // told the load failed.
            Trace.LogError(ex.Message + "; "+"Data:"+ex.Data+";"+ "Source: " + ex.Source +
                ";Source:" + ex.StackTrace +
                ";InnerException:" + ex.InnerException);
            onFinish(false);
        }
    }

    /// <summary>
    /// Unlike loading, this runs synchronously and has no completion callback.
    /// </summary>
    public static void UnLoadScenesAsset(ScenesID scene)
    {
        ScenesAssetData assets = Global.GetInstance().ScenesAssetData;
        if (assets != null)
        {
            ScenesAssetItem item = assets.GetAssetItem(scene) ?? new ScenesAssetItem();

            //资源卸载

            if (item.UnLoadAssets != null && item.UnLoadAssets.Count > 0)
            {
                LoadAssetsMgr.DelAssetBundlgByPath(item.UnLoadAssets);
            }
            if (item.UnLoadAsset != null && item.UnLoadAsset.Count > 0)
            {
                item.UnLoadAsset.ForEach((data) => {

                    // While the current scene is CreateRole or LoginMain, NGUI-type entries are
                    // skipped so they stay loaded; every other entry is unloaded immediately.
                    if (MonoMainScene.NowScene == ScenesID.CreateRole || MonoMainScene.NowScene == ScenesID.LoginMain)
                    {
                        if (data.type == AssetType.NGUI)
                        {
                            return;
                        }
                    }
                    SingleAssetsManage.UnLoadAssetNow(data.name, data.type);
                });

            }

        }
        // Runs even when no scene asset data exists, and is skipped whenever Global.IsAppStore is
        // set.
        if (!Global.IsAppStore)
        {
            Resources.UnloadUnusedAssets();
        }
    
    }
}
