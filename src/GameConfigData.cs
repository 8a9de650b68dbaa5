using System;
using UnityEngine;

/// <summary>
/// 游戏配置表数据类: one row of game-wide settings read from the game tables, plus the fixed
/// names and icons of the currencies and items that the client shows.
/// </summary>
[Serializable]
public class GameConfigData : ScriptableObject
{
    #region 固定名称
    public const string GoldName = "元宝";
    public const string GoldIco = "主界面_元宝";
    public const string SilverName = "银两";
    public const string SilverIco = "主界面_银两";
    public const string FlowerName = "鲜花";
    public const string FlowerIco = "主界面_鲜花";
    public const string StamName = "体力";
    public const string StamIco = "主界面_体力";
    public const string LYName = "灵玉";
    public const string LYIco = "主界面_灵玉";
    public const string STName = "神通";
    public const string STIco = "主界面_神通";
    public const string SWName = "声望";
    public const string SWIco = "主界面_声望";
    public const string YuanDanName = "元丹";
    public const string YuanDanIco = "主界面_元丹";
    public const string ExpIco = "主界面_经验";
    public const string VipExpIco = "主界面_Vip经验";
    public const string SystemIco = "主界面_系统";
    public const string CNameName = "改名卡";
    public const string CNameIco = "主界面_改名卡";
    public const string TJobName = "转职卡";
    public const string TJobIco = "主界面_转职卡";
    /// <summary>
    /// Head image name that marks a player's own uploaded photo.
    /// </summary>
    public const string CustomHead = "custom";
    /// <summary>
    /// Bold font asset loaded before the UI on phones.
    /// </summary>
    public const string FontName = "BoldFont";
    /// <summary>
    /// Width and height, in pixels, of a player photo.
    /// </summary>
    public const int PhotoSize = 128;
    /// <summary>
    /// Lowest card quality that can wake (4 is purple).
    /// </summary>
    public const int WakeQ = 4;
    /// <summary>
    /// Intimacy gained with a friend from one battle together.
    /// </summary>
    public const int Bosom = 5;
    #endregion

    #region 界面
    /// <summary>Drag length, in UI units, that turns a page.</summary>
    public float MovePanelLength;
    /// <summary>Typewriter speed of NPC and guide text, in characters per second.</summary>
    public int DynamicTextSpeed;
    /// <summary>Frames each waiting player photo waits before it loads.</summary>
    public int dynamicPhotoWaitFrame;
    /// <summary>Size of a card picture.</summary>
    public Rect CardDimension;
    /// <summary>Picture rectangle per card UV type (UVType 1 is index 0).</summary>
    public Rect[] UVTypeRect;
    /// <summary>Card icons that get the big splash in battle besides main cards.</summary>
    public string[] BigSpaceOther;
    /// <summary>Shows the FPS counter on the PC test platform.</summary>
    public bool DebugMode;
    /// <summary>Address opened by "forgot password"; empty hides the button.</summary>
    public string ForgetPasssUrl = string.Empty;
    #endregion

    #region 战斗
    public float GameTimeScale;
    /// <summary>Milliseconds before the skip-battle button shows; 0 shows it at once.</summary>
    public int JumpBattleTime;
    /// <summary>Milliseconds between battle rounds.</summary>
    public int RoundTime;
    /// <summary>Milliseconds an attack's flight lasts at least.</summary>
    public int MaxFlyTime;
    #endregion

    #region 卡牌与装备
    public int FastSellQuality;
    public int EquipAutoLv;
    public int EquipGemLv;
    public int JobCount;
    public int WakeEffectLv;
    /// <summary>Green quality and the level from which it can go up, e.g. [2, 20].</summary>
    public int[] GreenUpQ;
    /// <summary>Blue quality and the level from which it can go up, e.g. [3, 40].</summary>
    public int[] BlueUpQ;
    public int ResetAptLv;
    public int ResetAptVIP;
    public int MaxLingYu;
    #endregion

    #region 社交与公会
    public int MaxFriendHelpCount;
    public int MaxChatCacheCount;
    /// <summary>Seconds between chat polls.</summary>
    public int LoadTimeChat;
    public int MaxCacheCount;
    /// <summary>Seconds a guild, babel or guild war cache stays fresh.</summary>
    public int UnLoadTimeGuild;
    public int StarVIP;
    public int StarLV;
    public int StarLastDay;
    public string PlayOffTime = string.Empty;
    public bool HasSendGold;
    public int MaxSendGold;
    public int MaxSendFloor;
    #endregion

    #region 其它
    public int BindAccLV;
    public int LookAdPrayLv;
    /// <summary>Days before its start that an activity shows among the tips.</summary>
    public int ActiveDay;
    /// <summary>Minutes to restore one stamina point.</summary>
    public int RestoreSpTime;
    /// <summary>Ticks (100 ns) between heartbeats.</summary>
    public long LastGameHeart;
    /// <summary>Ticks (100 ns) the task button stays locked after the task list closes.</summary>
    public long taskCloseLockTime;
    #endregion
}
