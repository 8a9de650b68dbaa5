/*
 * Shows the name, count, description and icon of a general item such as an experience book or
 * breakthrough material. OnTryOpen accepts only a CardMaterial. It makes sure the chip list is
 * loaded, then looks the item up by StaticID among equipment chips and then general materials. If
 * neither has it, the passed object is shown with a count of zero. Refresh runs from OnEnable, so
 * _material is set before the base open.
 */
using UnityEngine;

/// <summary>
/// 经验书，突破材料等
/// </summary>
public class ExItemInfoUI : UIBase
{
    #region Control
    /// <summary>
    /// 素材数量
    /// </summary>
    public UILabel itemCount;
    /// <summary>
    /// 素材名字
    /// </summary>
    public UILabel itemName;
    /// <summary>
    /// 信息
    /// </summary>
    public UILabel itemInfo;

    public UICardICO itemIco;
    #endregion

    public CardMaterial _material;
    /// <summary>
    /// Set when neither manager knows the item. The count then shows zero, whatever the passed
    /// object holds.
    /// </summary>
    private bool materialNull = false;

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    private void Refresh()
    {
        itemName.text = _material.Name;
        if (materialNull)
        {
            itemCount.text = "0";
        }
        else
        {
            itemCount.text = _material.Count.ToString();
        }
        // Gems show their Gem.Info text, and other items show their intro text.
        if (_material.GetItemType() == RewardType.Gem)
        {
            Gem _gem = _material as Gem;
            itemInfo.text = _gem.Info;
        }
        else
        {
            itemInfo.text = _material.Intro;
        }
        itemIco.Load(_material);
    }

    #region 界面打开

    protected override void OnTryOpen(object[] objs,opencallback callback)
    {
        if (objs[0] == null || !(objs[0] is CardMaterial))
        {
            UIAlter.ShowInfo("未知错误!");
            return;
        }
        CheckAndLoadChip((bool loadok) =>
            {
                if(loadok)
                {
                    materialNull = false;
                    _material = MaterialManager.GetEquipChip((objs[0] as CardMaterial).StaticID);
                    if (_material == null)
                    {
                        _material = MaterialManager.GetMaterial((objs[0] as CardMaterial).StaticID);
                        if (_material == null)
                        {
                            _material = objs[0] as CardMaterial;
                            materialNull = true;
                        }
                    }
                    base.OnTryOpen(objs,callback);
                }
                else
                {
                    UIAlter.ShowInfo("获取碎片信息失败，请重新尝试!");
                    return;
                }
            });
    }

    /// <summary>
    /// Loads the chip list from the network only when none are held locally, and passes the load
    /// result on. Otherwise it reports success at once.
    /// </summary>
    void CheckAndLoadChip(OnFinish onfinish)
    {
        if (MaterialManager.GetChipsCount() == 0)
        {
            MaterialManager.LoadNetChip(MonoMainScene.mono, (bool isSuc) =>
            {
                onfinish(isSuc);
            });
        }
        else
        {
            onfinish(true);
        }
    }
    #endregion
}
