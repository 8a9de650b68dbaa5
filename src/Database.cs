/*
 * Maps game enums and numeric codes to display data for the NGUI interface: job and guild-role
 * names, quality colors, color-tag strings and sprite names. Several CardStyle lookups on
 * CardBorderType first pass the value through NowColorType, which raises it by one, and then
 * switch on the raised value. Unmatched input falls back to a default entry rather than throwing,
 * so every lookup returns something. Quality numbers become border types through GetBorderType,
 * and the color helpers build NGUI markup of the form [rrggbb]text[-]. All members are static, and
 * the only state is the public static color and icon fields.
 */
using UnityEngine;

/// <summary>
/// Holds the display name for each CardJobType; GetJobName returns the matching constant, and any
/// value outside the six cases falls back to the WZ name.
/// </summary>
public struct CardJobName
{
    public const string WZ = "武尊";
    public const string JXian = "剑仙";
    public const string TY = "天音";
    public const string JX = "将星";
    public const string TS = "逍遥";
    public const string ZL = "咒灵";
    public static string GetJobName(CardJobType type)
    {
        switch (type)
        {
            case CardJobType.WZ:
                return WZ; 
            case CardJobType.JXian:
                return JXian; 
            case CardJobType.TY:
                return TY; 
            case CardJobType.JX:
                return JX; 
            case CardJobType.TS:
                return TS; 
            case CardJobType.ZL:
                return ZL; 
        }
        return WZ; 
    }
}

public struct GuildJobName
{
    public const string Star = "明星";
    public const string Broker = "经纪人";
    public const string Assistant = "助理";
    public const string Normal = "粉丝";
    /// <summary>
    /// Plain role names for places where no markup is wanted; an unknown role is shown as Normal.
    /// </summary>
    public static string GetJobNameNoColor(GuildJobType type)
    {
        switch (type)
        {
            case GuildJobType.Star:
                return Star;
            case GuildJobType.Broker:
                return Broker;
            case GuildJobType.Assistant:
                return Assistant;
            case GuildJobType.Normal:
                return Normal;
        }
        return Normal;
    }
    /// <summary>
    /// Same mapping as GetJobNameNoColor, but Star, Broker and Assistant are wrapped in an NGUI
    /// color tag closed by [-], so Star yields "[ff00ff]明星[-]"; Normal and unknown roles stay
    /// untagged.
    /// </summary>
    public static string GetJobName(GuildJobType type)
    {
        switch (type)
        {
            case GuildJobType.Star:
                return "[ff00ff]"+Star+"[-]";
            case GuildJobType.Broker:
                return "[00ffff]" + Broker + "[-]";
            case GuildJobType.Assistant:
                return "[a2ff00]"+Assistant+"[-]";
            case GuildJobType.Normal:
                return Normal;
        }
        return Normal;
    }
}

public class CardStyle
{
    //卡牌品质颜色值
    public static Color ColorGray = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Channels are 0–1 floats; components written as n/255f convert 8-bit values, so 138/255f in
    /// ColorGold is about 0.54 and 94/255f in ColorPurple about 0.37.
    /// </summary>
    public static Color ColorGreen = new Color(0.57047296f, 1f, 0.022058845f, 1f);
    public static Color ColorBlue = new Color(0f, 1f, 1f, 1f);
    public static Color ColorPurple = new Color(1f, 94 / 255f, 1f, 1f);
    public static Color ColorGold = new Color(1f, 138/255f, 0f, 1f);
    public static Color ColorRed = new Color(251 / 255f, 51 / 255f, 13 / 255f, 1f);

    /// <summary>
    /// Same sprite name that GetPowerLevelIcon returns for border types it does not match.
    /// </summary>
    public static string GrayPowerLevelIcon = "通用控件_灰化";

    //切换品质显示 如U3D最早的颜色是白色 但是后来改成了 灰色 现在为了直接改变品质值 需要进行类型切换
    public static CardBorderType NowColorType(CardBorderType type)
    {
        // Adds one to the enum's underlying value, so a switch that follows matches the member one
        // step above the value passed in. Each caller here applies it once; applying it a second
        // time on the same path would move two steps and pick the wrong color or sprite.
        type = type + 1; 
        return type; 
    }

    //取出卡牌颜色
    public static Color GetCardColor(CardBorderType type)
    {
        // After the shift, anything past Gold, Red included, falls through to ColorRed.
        type = NowColorType(type); 
        switch (type)
        {
            case CardBorderType.Gray:
                return ColorGray;
            case CardBorderType.Green:
                return ColorGreen;
            case CardBorderType.Blue:
                return ColorBlue;
            case CardBorderType.Purple:
                return ColorPurple;
            case CardBorderType.Gold:
                return ColorGold;
        }
        return ColorRed;
    }

    //取出卡牌颜色字
    public static string GetCardColorString(CardBorderType type)
    {
        // ColorToInt packs the color as 0xRRGGBBAA; the right shift drops alpha and the mask
        // clears sign-extended bits before six hex digits are written. Example: ColorGray packs to
        // 0xFFFFFFFF, which is -1 as an int; shifting keeps -1, the mask turns it into 0xFFFFFF,
        // giving six F digits. ColorBlue packs to 0x00FFFFFF and ends as 00FFFF.
        return NGUIMath.DecimalToHex24(0xFFFFFF & (NGUIMath.ColorToInt(GetCardColor(type)) >> 8));
    }

    //取出卡牌品质颜色字
    public static string GetCardColorByQuality(int quality)
    {
        // Goes quality number to border type to hex string; quality 8 lies in the 7–10 band, so
        // the hex comes from GetCardColor(Purple), which applies its own shift.
        CardBorderType border = GetBorderType(quality);
        return GetCardColorString(border);
    }

    //根据卡牌品质取出品质字符
    public static string GetQualityString(int quality)
    {
        CardBorderType border = GetBorderType(quality);
        // Opens an NGUI color tag with the hex from GetCardColorString; that call shifts
        // internally, and the label switch below shifts its own copy once, so text and color
        // follow the same shifted value. The tag is closed with [-] at the end.
        string result = "[" + GetCardColorString(border) + "]";

        border = NowColorType(border);
        switch (border)
        {
            case CardBorderType.Gray:
                result += "白色品质";
                break;
            case CardBorderType.Green:
                result += "绿色品质";
                break;
            case CardBorderType.Blue:
                result += "蓝色品质";
                break;
            case CardBorderType.Purple:
                result += "紫色品质";
                break;
            case CardBorderType.Gold:
                result += "橙色品质";
                break;
            case CardBorderType.Red:
                result += "红色品质";
                break;
            // Any value past the listed members gets the red label, the same as Red.
            default:
                result += "红色品质";
                break;
        }
        result += "[-]";

        return result;
    }

    //取得卡牌等级
    public static int GetPowerLevel(int quality)
    {
        int index = 0;
        // Reads the step inside a quality band: the bands 3–6, 7–10 and 11–14 from GetBorderType
        // begin at 0 and rise by one per value, so quality 13 gives 2. Qualities 1, 2, the first
        // value of each band and anything above 14 return 0.
        switch (quality)
        {
            //白色 == 0
            //绿色+1 紫色+1 橙色+1 = 1
            case 4:
            case 8:
            case 12:
                index = 1;
                break;
            //绿色+2 紫色+2 橙色+2 = 2
            case 5:
            case 9:
            case 13:
                index = 2;
                break;
            //绿色+3 紫色+3 橙色+3 = 3
            case 6:
            case 10:
            case 14:
                index = 3;
                break;
        }
        return index;
    }
    //取得卡牌最大等级
    public static int GetMaxPowerLevel(int quality)
    {
        // Qualities above 2 get a cap of 3, the highest value GetPowerLevel can return; qualities
        // 1 and 2 have no steps and get 0.
        return quality > 2 ? 3 : 0;
    }

    //取出卡牌等级图标
    public static string GetPowerLevelIcon(CardBorderType type)
    {
        type = NowColorType(type);
        // Unmatched types after the shift return the greyed-out sprite, the name also held in
        // GrayPowerLevelIcon.
        switch (type)
        {
            case CardBorderType.Gray:
                return "通用控件_白";
            case CardBorderType.Green:
                return "通用控件_绿";
            case CardBorderType.Blue:
                return "通用控件_蓝";
            case CardBorderType.Purple:
                return "通用控件_紫";
            case CardBorderType.Gold:
                return "通用控件_橙";
            case CardBorderType.Red:
                return "通用控件_红";
        }
        return "通用控件_灰化";
    }

    //取出卡牌品质
    public static CardBorderType GetBorderType(int BG)
    {
        // Groups quality numbers into borders: 1 Gray, 2 Green, 3–6 Blue, 7–10 Purple, 11–14 Gold.
        // Zero, negatives and values above 14 also come back as Gray.
        switch (BG)
        {
            case 1:
                return CardBorderType.Gray;
            case 2:
                return CardBorderType.Green;
            case 3:
            case 4:
            case 5:
            case 6:
                return CardBorderType.Blue;
            case 7:
            case 8:
            case 9:
            case 10:
                return CardBorderType.Purple;
            case 11:
            case 12:
            case 13:
            case 14:
                return CardBorderType.Gold;
        }
        return CardBorderType.Gray;
    }

    /// <summary>
    /// 取得品质名字
    /// </summary>
    /// <param name="Quality">品质</param>
    public static string GetQualityName(int Quality)
    {
        // Uses its own numbering, separate from GetBorderType's bands: values 1 and 2 name one
        // tier each, then 3–14 run in groups of four with +1 to +4. Any other value returns the
        // label for 1.
        switch (Quality)
        {
            case 1:
                return "绿色+1";
            case 2:
                return "蓝色+1";
            case 3:
                return "紫色+1";
            case 4:
                return "紫色+2";
            case 5:
                return "紫色+3";
            case 6:
                return "紫色+4";
            case 7:
                return "橙色+1";
            case 8:
                return "橙色+2";
            case 9:
                return "橙色+3";
            case 10:
                return "橙色+4";
            case 11:
                return "红色+1";
            case 12:
                return "红色+2";
            case 13:
                return "红色+3";
            case 14:
                return "红色+4";
        }
        return "绿色+1";
    }
    /// <summary>
    /// 获取品质类的颜色
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetICOColor(CardBorderType type)
    {
        // Item icon frame sprite by shifted border; the shifted Red value and anything beyond it
        // share the red frame.
        type = NowColorType(type);
        switch (type)
        {
            //普通碎片色
            case CardBorderType.Gray:
                return "控件_道具-白";
            case CardBorderType.Green:
                return "控件_道具-绿";
            case CardBorderType.Blue:
                return "控件_道具-蓝";
            case CardBorderType.Purple:
                return "控件_道具-紫";
            case CardBorderType.Gold:
                return "控件_道具-橙";
        }
        return "控件_道具-红";
    }
    public static string GetICOMarkColor(CardBorderType type)
    {
        type = NowColorType(type);
        // Lower strip under item icons, mapped the same way as GetICOColor, with the same red
        // fallback.
        switch (type)
        {
            //普通碎片底
            case CardBorderType.Gray:
                return "控件_下-白";
            case CardBorderType.Green:
                return "控件_下-绿";
            case CardBorderType.Blue:
                return "控件_下-蓝";
            case CardBorderType.Purple:
                return "控件_下-紫";
            case CardBorderType.Gold:
                return "控件_下-橙";
        }
        return "控件_下-红";
    }
    //战斗中NPC卡背景
    public static string GetBCardBG(CardBorderType type)
    {
        type = NowColorType(type);
        // NPC battle backgrounds distinguish only four colors after the shift; Gold and every
        // value above it share the orange cloud.
        switch (type)
        {
            case CardBorderType.Gray:
                return "神将-白云";
            case CardBorderType.Green:
                return "神将-绿云";
            case CardBorderType.Blue:
                return "神将-蓝云";
            case CardBorderType.Purple:
                return "神将-紫云";
        }
        return "神将-橙云";
    }
    //战斗中MainCard背景
    public static string GetMainCardBG(CardBorderType type)
    {
        type = NowColorType(type);
        // Main-card battle background, following the same four-color mapping and orange fallback
        // as GetBCardBG.
        switch (type)
        {
            case CardBorderType.Gray:
                return "主角-白云";
            case CardBorderType.Green:
                return "主角-绿云";
            case CardBorderType.Blue:
                return "主角-蓝云";
            case CardBorderType.Purple:
                return "主角-紫云";
        }
        return "主角-橙云";
    }
    //战斗中Boos背景
    public static string GetBoosCardBG(CardBorderType type)
    {
        return "血云";
    }
    //战斗中Mobs背景
    public static string GetMobsCardBG(CardBorderType type)
    {
        return "乌云";
    }
    //战斗职业背景图
    public static string GetJobBG(CardBorderType type)
    {
        return "战斗_战斗职业底";
    }
    //五行图标
    public static string GetFightICO(int type)
    {
        // Icon for the five element codes 1–5; any other code shows the icon for code 1.
        switch (type)
        {
            case 1:
                return "阵法_金";
            case 2:
                return "阵法_木";
            case 3:
                return "阵法_水";
            case 4:
                return "阵法_火";
            case 5:
                return "阵法_土";
        }
        return "阵法_金";
    }
    //胜负判定
    public static string GetFightVS(int type)
    {
        // Result codes are 0 draw, 1 win, 2 loss; any other code is displayed as a draw.
        switch (type)
        {
            case 0:
                return "平";
            case 1:
                return "胜";
            case 2:
                return "负";
        }
        return "平";
    }
    //排名图标
    public static string GetRankImg(int Ranking)
    {
        // Only ranks 1–3 have a medal sprite; every other rank yields string.Empty instead of a
        // sprite name.
        switch (Ranking)
        {
            case 1:
                return "仙斗场_第一名";
            case 2:
                return "仙斗场_第二名";
            case 3:
                return "仙斗场_第三名";
        }
        return string.Empty;
    }
    //明星排名
    public static string GetGuildRank(int Ranking)
    {
        // The top three get numbered sprites; every other rank, 0 and negatives included, shares
        // the generic rank sprite.
        switch (Ranking)
        {
            case 1:
                return "明星_1";
            case 2:
                return "明星_2";
            case 3:
                return "明星_3";
        }
        return "明星_通用排名";
    }
    //VIP类型图标
    public static string GetVipBG(int viplv)
    {
        // Groups VIP levels in threes: 1–3, 4–6 and 7–9 each have a badge; everything else,
        // including 0 and negative levels, falls through to the 10–12 badge.
        if (viplv > 0 && viplv <= 3) { return "聊天_1-3"; }
        if (viplv > 3 && viplv <= 6) { return "聊天_4-6"; }
        if (viplv > 6 && viplv <= 9) { return "聊天_7-9"; }
        return "聊天_10-12";
    }

    //玩家职业图标
    public static string GetJobICOName(CardJobType JobType)
    {
        // Job icon sprite per CardJobType; unknown jobs get the WZ icon.
        switch (JobType)
        {
            case CardJobType.WZ:
                return "通用控件_武" ;
            case CardJobType.JXian:
                return "通用控件_剑";
            case CardJobType.TY:
                return "通用控件_天";
            case CardJobType.JX:
                return "通用控件_将";
            case CardJobType.TS:
                return "通用控件_逍";
            case CardJobType.ZL:
                return "通用控件_咒";
        }
        return "通用控件_武" ;
    }
    //玩家职业文字
    public static string GetJobText(CardJobType JobType)
    {
        // Character-creation text sprite per job; unknown jobs fall back to WZ, as in
        // GetJobICOName.
        switch (JobType)
        {
            case CardJobType.WZ:
                return "创建_武尊";
            case CardJobType.JXian:
                return "创建_剑仙";
            case CardJobType.TY:
                return "创建_天音";
            case CardJobType.JX:
                return "创建_将星";
            case CardJobType.TS:
                return "创建_天师";
            case CardJobType.ZL:
                return "创建_咒灵";
        }
        return "创建_武尊";
    }

    public static string ToColorName(CardBorderType type,string name)
    {
        // Wraps a name in its border's color tag and closes it, so when GetCardColor yields
        // ColorBlue the result is the 00FFFF tag, the name, then [-].
        return "[" + GetCardColorString(type) + "]" + name + "[-]";
    }

    public static string ToUserColor(int count,int use)
    {
        // Compares an owned count against a required amount: short counts show in red-orange,
        // while equal or larger counts show in green. Example: count 3 with use 5 gives
        // "[ff3600]3[-]".
        if (count < use)
        {
            return "[ff3600]" + count + "[-]";
        }
        return "[00ff00]" + count + "[-]";
    }

    public static string GetMaterialMask(RewardType type)
    {
        // Only card chips and equipment chips have their own mask; every other reward type gets
        // the card-chip mask.
        switch (type)
        {
            case RewardType.CardChip:
                return "通用控件_卡牌碎片遮罩";
            case RewardType.EquipChip:
                return "通用控件_装备碎片遮罩";
        }
        return "通用控件_卡牌碎片遮罩";
    }

    public static string GetGemEImg(GemType type)
    {
        // Inlay image per gem type; unknown types fall back to the Dragon image.
        switch (type)
        {
            case GemType.Dragon:
                return "仙符镶嵌_青龙";
            case GemType.Tiger:
                return "仙符镶嵌_白虎";
            case GemType.Suzaku:
                return "仙符镶嵌_朱雀";
            case GemType.Basaltic:
                return "仙符镶嵌_玄武";
            case GemType.Kirin:
                return "仙符镶嵌_麒麟";
            case GemType.Snake:
                return "仙符镶嵌_腾蛇";
        }
        return "仙符镶嵌_青龙";
    }
    //翅膀
    public static Color GetWingColor(CardJobType job)
    {
        // Wing tint per job, built from 8-bit RGB values divided by 255; unknown jobs get white.
        switch (job)
        {
            case CardJobType.JX:
                return new Color(139f / 255f, 93f / 255f, 197f / 255f, 1f);
            case CardJobType.JXian:
                return new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
            case CardJobType.TS:
                return new Color(197f / 255f, 212f / 255f, 212f / 255f, 1f);
            case CardJobType.TY:
                return new Color(140f / 255f, 240f / 255f, 7f / 255f, 1f);
            case CardJobType.WZ:
                return new Color(231f / 255f, 10f / 255f, 10f / 255f, 1f);
            case CardJobType.ZL:
                return new Color(242f / 255f, 52f / 255f, 158f / 255f, 1f);
        }
        return new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
    }
    public static Color GetWingColor(int lv)
    {
        // Wing tint by level 1–5. Levels 2–5 reuse the TY, JX, ZL and WZ colors of the job
        // overload, and level 1 or any other level gives white.
        switch (lv)
        {
            case 1:
                return new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
            case 2:
                return new Color(140f / 255f, 240f / 255f, 7f / 255f, 1f);
            case 3:
                return new Color(139f / 255f, 93f / 255f, 197f / 255f, 1f);
            case 4:
                return new Color(242f / 255f, 52f / 255f, 158f / 255f, 1f);
            case 5:
                return new Color(231f / 255f, 10f / 255f, 10f / 255f, 1f);
        }
        return new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
    }
}
