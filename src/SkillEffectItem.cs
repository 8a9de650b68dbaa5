/*
 * Configures how one skill's effects play: moving and placement; release, flight and hit effects
 * with their sizes, offsets and sounds; screen shake; AOE timing; and combo repeats. The integer
 * flag fields are read through boolean properties that are true only when the flag equals 1, so 0
 * or any other value counts as off. Init scales the three effect sizes on the WP platform.
 */
using System;
using UnityEngine;
/// <summary>
/// 功能：技能特效ItemClass
/// </summary>
[Serializable]
public class SkillEffectItem
{
    public int SkillID;
    public int MoveType; //释放特效种类类型0.不设置任何效果，1，射线特效
    public int LocateType; //定位方式（完成移动后的原点是哪里，0：左下角方式，1：中心方式）
    public int MoveLocate; //移动到指定位置后停留的位置（0：左上角；1：中上角；2:右上角；3；左中角；4：中心；5：右中角；6：左下角；7：中下角；8：右下角；）
    public int MoveTime; // 移动时间
    public float ReleaseEffectSize; // 释放特效比例（相对原始场景特效比例）
    public float FlyEffectSize; // 子弹飞行特效比例（相对原始场景特效比例）
    public float HitEffectSize; // 命中特效比例（相对原始场景特效比例）
    public string ReleaseEffect; // 释放效果位置 0.不设置任何效果
    public int ReleaseOffsetX; // 释放特效偏移X
    public int ReleaseOffsetY; // 释放特效偏移Y
    public string FlyEffect; // 飞出效果
    public int LocateFlyType; // 飞出特效定位方式（0：左下角方式，1：中心方式）
    public int FlyLocate; // 飞出特效终点位置（0：左上角；1：中上角；2:右上角；3；左中角；4：中心；5：右中角；6：左下角；7：中下角；8：右下角；）
    public int FlyTime; // 飞出时间
    public int RotateType; // 飞出特效是否旋转（0：不旋转；1：沿轨迹旋转；）
    public string HitEffect; // 命中效果
    public int HitOffsetX; // 命中特效偏移X
    public int HitOffsetY; // 命中特效偏移Y
    public string ReleaseVoice; // 释放音效路径
    public string FlyVoice; // 过程音效路径
    public string HitVoice; // 命中音效路径
    public int ShakeType; // 震动类型（0：不震动；1：震动；）
    public int AoeDelayTime; // AOE间隔时间
    public int AoeType; // AOE类型（0：立即触发；1：队列触发；）
    public int AoeQueueType; // AOE队列触发类型（0：随机队列；1顺序队列；）
    public int ComboType; // 技能是否为联击类型（0：单发；1：联击；）
    public int ComboCount; // 联击次数
    public int ComboDelayTime; // 联击间隔
    public int GatherEnergyType; // 释放前聚集（0：不聚集；1：聚集；）
    public string SkillName; // 技能名字
    public int HitRotateType; // 命中特效震动类型

    /// <summary>
    /// True only for MoveType 1, the ray effect in the field note.
    /// </summary>
    public bool IsMove
    {
        get
        {
            return MoveType == 1;
        }
    }

    /// <summary>
    /// LocateType 1 selects the centre origin; every other value returns false.
    /// </summary>
    public bool IsLocate
    {
        get
        {
            return LocateType == 1;
        }
    }

    public bool IsLocateFly
    {
        get
        {
            return LocateFlyType == 1;
        }
    }

    public bool IsRotate
    {
        get
        {
            return RotateType == 1;
        }
    }

    public bool IsShake
    {
        get
        {
            return ShakeType == 1;
        }
    }

    public bool IsGatherEnergy
    {
        get
        {
            return GatherEnergyType == 1;
        }
    }

    public bool IsHitRotate
    {
        get
        {
            return HitRotateType == 1;
        }
    }

    /// <summary>
    /// Each call on WP doubles ReleaseEffectSize, FlyEffectSize and HitEffectSize again, so it must
    /// run once per loaded item. For example, a size of 0.5 becomes 1.0 after one call and 2.0
    /// after two.
    /// </summary>
    public void Init()
    {
        if (Global.platform == SysPlatform.WP)
        {
            ReleaseEffectSize *= 2;
            FlyEffectSize *= 2;
            HitEffectSize *= 2;
        }
    }
}
