using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡牌、阵容、装备、宝石、技能与背包相关的服务器调用
/// </summary>
public partial class NetManager
{
    #region 卡牌

    /// <summary>
    /// 玩家全部神将：body is the list of RoleCard data.
    /// </summary>
    public static void GetUserCard(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 吞噬：swallowIds is the eaten cards' IDs joined by commas; body is the grown card.
    /// </summary>
    public static void SwallowCard(MonoBehaviour mono, int id, string swallowIds, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("swallowIds", swallowIds);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!swallow", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 分解神将：the card leaves Global's cards; update "items" holds the materials gained.
    /// </summary>
    public static void SplitCard(MonoBehaviour mono, int id, OnFinish onFinish)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!split", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               Global.GetInstance().rolecards.DelCards(new List<object> { id });
                               onFinish(true);
                           }
                           else
                           {
                               onFinish(false);
                           }
                       });
    }

    /// <summary>
    /// 炼化神将或装备（type Card or Equip）：the card or equipment leaves Global's lists; update
    /// "items" holds the materials gained.
    /// </summary>
    public static void BreakUp(MonoBehaviour mono, int id, RewardType type, OnFinish onFinish)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("type", RewardCode.GetRewardType(type));
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/bag!breakUp", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               if (type == RewardType.Equip)
                               {
                                   Global.GetInstance().equipcards.DltEquip(id);
                               }
                               else
                               {
                                   Global.GetInstance().rolecards.DelCards(new List<object> { id });
                               }
                               onFinish(true);
                           }
                           else
                           {
                               onFinish(false);
                           }
                       });
    }

    /// <summary>
    /// 觉醒：update "cards" holds the awakened card (its new wake level), "items" the used materials.
    /// </summary>
    public static void CardWake(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!wake", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 主角觉醒后的战斗力：body is the force as a plain number.
    /// </summary>
    public static void CardWakeForce(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!getWakeForce", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 境界突破：items is the used items' string; body is the card afterwards.
    /// </summary>
    public static void CardCrossing(MonoBehaviour mono, int id, string items, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("items", items);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!crossing", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 批量进阶：ids joined by commas; body is the list of resulting cards; update "delCards" and
    /// "cards" hold the cards used and made.
    /// </summary>
    public static void CardBatchEvolution(MonoBehaviour mono, string ids, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("ids", ids);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!batchEvolution", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 洗练成长：body {"dto": aptitude info, "aptitude": new growth}.
    /// </summary>
    public static void ResetCardAptitude(MonoBehaviour mono, int id, int count, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("count", count);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!resetAptitude", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 保存洗练结果：body is the card with its saved growth.
    /// </summary>
    public static void EnterResetCard(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!saveAptitude", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 洗练次数信息：body {"maxSilverCount","silverCount","silver"}.
    /// </summary>
    public static void GetAptitudeInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!getAptitudeInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 设置神将状态（闲置、保护等）
    /// </summary>
    public static void SetCardState(MonoBehaviour mono, int id, int state, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("state", state);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!setState", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 设置阵容 flag (1 to 3): cards is the slots' card IDs joined by commas; body {"state":bool}.
    /// </summary>
    public static void SetCardFormation(MonoBehaviour mono, int friendLocation, string cards, int matrixMethodId, int flag, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("friendLocation", friendLocation);
        send.AddMessage("cards", cards);
        send.AddMessage("matrixMethodId", matrixMethodId);
        send.AddMessage("flag", flag);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!setFormation", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 设置阵法：body {"state":bool}.
    /// </summary>
    public static void SetMatrixMethodId(MonoBehaviour mono, int matrixMethodId, int flag, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("matrixMethodId", matrixMethodId);
        send.AddMessage("flag", flag);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!setMatrixMethod", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 技能升级：update "cards" holds the card afterwards (its skills and force), "user" the cost.
    /// </summary>
    public static void SkillUpLV(MonoBehaviour mono, int id, int skillId, OnFinish onFinish)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("skillId", skillId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!skillUp", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               onFinish(true);
                           }
                           else
                           {
                               onFinish(false);
                           }
                       });
    }

    /// <summary>
    /// 图鉴：body is the collected cards' static IDs, each followed by a comma.
    /// </summary>
    public static void GetAtlasInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/hero!getAtlas", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 副本助战玩家：body is the list of HelperUser data.
    /// </summary>
    public static void GetHelper(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/copy!getHelper", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 装备与宝石

    /// <summary>
    /// 穿装备；heroId 0 takes it off. body {"state":bool}.
    /// </summary>
    public static void WearEquip(MonoBehaviour mono, int heroId, int equipId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("heroId", heroId);
        send.AddMessage("equipId", equipId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/equip!wear", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 一键穿装备：equipIds joined by commas.
    /// </summary>
    public static void OneKeyWearEquip(MonoBehaviour mono, int heroId, string equipIds, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("heroId", heroId);
        send.AddMessage("equipIds", equipIds);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/equip!oneKeyWear", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 装备升星 count stars: body {"state":bool}.
    /// </summary>
    public static void UpEquipStar(MonoBehaviour mono, int id, int count, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("count", count);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/equip!upStar", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 镶嵌符文：one gem of gemId (static id) into the equipment.
    /// </summary>
    public static void GemInlay(MonoBehaviour mono, int equipId, int gemId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("equipId", equipId);
        send.AddMessage("gemId", gemId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/gem!inlay", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 取下符文
    /// </summary>
    public static void GemTakeOut(MonoBehaviour mono, int equipId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("equipId", equipId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/gem!takeOut", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 合成符文 count times from gems of staticId, with or without the aid and burst items.
    /// </summary>
    public static void GemSynth(MonoBehaviour mono, int staticId, int count, bool hasAid, bool hasBurst, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("staticId", staticId);
        send.AddMessage("count", count);
        send.AddMessage("hasAid", hasAid);
        send.AddMessage("hasBurst", hasBurst);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/gem!synth", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 背包

    /// <summary>
    /// 背包物品（装备、材料、宝箱、宝石）：body is the list of bag items ("ic" code, "iid", "sid", "in" ...).
    /// </summary>
    public static void GetMaterial(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/bag!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 碎片：body is the list of card and equipment chips.
    /// </summary>
    public static void GetChips(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/bag!getChips", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 碎片合成（useUniv: make up the lack with universal chips）：update "items" holds the used
    /// chips, "cards" or "items" the card or equipment made, "user" the silver paid.
    /// </summary>
    public static void SyntheFrag(MonoBehaviour mono, int id, bool useUniv, OnFinish onFinish)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("useUniv", useUniv);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/bag!synthe", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               onFinish(true);
                           }
                           else
                           {
                               onFinish(false);
                           }
                       });
    }

    /// <summary>
    /// 出售一整叠物品（isCard: a card）：it leaves the bag; update "user" holds the silver gained.
    /// </summary>
    public static void SaleBag(MonoBehaviour mono, int id, bool isCard, OnFinish onFinish)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("isCard", isCard);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/bag!sale", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               if (isCard)
                               {
                                   Global.GetInstance().rolecards.DelCards(new List<object> { id });
                               }
                               else
                               {
                                   RemoveBagItem(id);
                               }
                               onFinish(true);
                           }
                           else
                           {
                               onFinish(false);
                           }
                       });
    }

    /// <summary>
    /// 批量出售神将（isCard）或装备：ids joined by commas; they leave Global's lists; update "user"
    /// holds the silver gained.
    /// </summary>
    public static void SaleBags(MonoBehaviour mono, string ids, bool isCard, OnFinish onFinish)
    {
        NetSender send = new NetSender();
        send.AddMessage("ids", ids);
        send.AddMessage("isCard", isCard);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/bag!sales", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               List<object> idList = new List<object>();
                               foreach (string one in ids.Split(','))
                               {
                                   int cardId;
                                   if (int.TryParse(one, out cardId))
                                   {
                                       idList.Add(cardId);
                                   }
                               }
                               if (isCard)
                               {
                                   Global.GetInstance().rolecards.DelCards(idList);
                               }
                               else
                               {
                                   foreach (object equipId in idList)
                                   {
                                       Global.GetInstance().equipcards.DltEquip((int)equipId);
                                   }
                               }
                               onFinish(true);
                           }
                           else
                           {
                               onFinish(false);
                           }
                       });
    }

    /// <summary>
    /// 打开宝箱：body is the list of rewards (BagItem data), handed to onBack as List&lt;BagItem&gt;
    /// (null on failure); update "items", "cards" and "user" hold the chest used and what was gained.
    /// </summary>
    public static void OpenChest(MonoBehaviour mono, int id, OnBackData onBack)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/bag!openChest", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           if (receive.isComplate)
                           {
                               List<BagItem> rewards = JsonListBase<BagItem>.Deserializes(
                                   receive.body == null ? null : receive.body.listData);
                               onBack(rewards);
                           }
                           else
                           {
                               onBack(null);
                           }
                       });
    }

    #endregion
}
