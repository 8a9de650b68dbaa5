/*
 * Holds screen size constants and scale factors relative to a 640 by 1136 layout. The height ratio
 * and width scale are computed from Screen on first read and cached until ForceResetHeightScale or
 * ForceSetScale replaces them. GetNowScale derives a size vector from NowScale and caches it as
 * well.
 */
using UnityEngine;

public class Config
{
    /// <summary>
    /// 保留数
    /// </summary>
    public const int DefLength = 2;//保留小数位数
    /// <summary>
    /// 默认宽度
    /// </summary>
    public const int DefaultWidth = 640;
    /// <summary>
    /// 默认高度
    /// </summary>
    public const int DefaultHeight = 1136;
    /// <summary>
    /// 最大高度（当前为5s的屏幕）
    /// </summary>
    public const int MaxHeight = 1136;
    /// <summary>
    /// 最小高度（当前为非 300h ， mini 300 ）
    /// </summary>
    public const int MinHeight = 960;
    /// <summary>
    /// 默认缩放
    /// </summary>
    public static float DefaultScale = MathHelper.ReservationFloat(640.0f / 1136.0f, DefLength);
    /// <summary>
    /// IPhone5的缩放比
    /// </summary>
    public static float DefaultHeightScale = MathHelper.ReservationFloat(1136.0f / 640.0f, DefLength);
    /// <summary>
    /// IPhone5屏的缩放比
    /// </summary>
    public static float MaxHeightScale = MathHelper.ReservationFloat(1136.0f / 640.0f, DefLength);
    /// <summary>
    /// 最小(300H)屏的缩放比
    /// </summary>
    public static float MinHeightScale = MathHelper.ReservationFloat(1800.0f / 1200.0f, DefLength);

    /// <summary>
    /// A zero value marks each cache as not yet computed.
    /// </summary>
    private static float _NowHeightScale = 0;
    private static float _NowPosScale = 0;
    private static Vector3 _NowSizeScale = Vector3.zero;

    //=== Height

    public static float HeightScale { get { return MathHelper.ReservationFloat(Screen.height / (float)DefaultHeight, DefLength); } }

    /// <summary>
    /// An exact comparison of two values that have both passed through ReservationFloat.
    /// </summary>
    public static bool IsDefScale { get { return NowHeightScale == DefaultHeightScale; } }

    public static float NowHeightScale
    {
        get
        {
            // Cached on the first read; after a screen size change ForceResetHeightScale must be
            // called to update it.
            if (_NowHeightScale == 0)
            {
                _NowHeightScale = MathHelper.ReservationFloat((float)Screen.height / (float)Screen.width, DefLength);
            }
            return _NowHeightScale;
        }
    }

    public static void ForceResetHeightScale()
    {
        _NowHeightScale = MathHelper.ReservationFloat((float)Screen.height / (float)Screen.width, DefLength);
    }

    //=== Width

    public static float NowScale
    {
        get
        {
            if (_NowPosScale == 0)
            {
                // NowScale is DefaultScale divided by width over height: a 768 by 1024 screen
                // gives about 0.56 / 0.75 = 0.75, and a 640 by 1136 screen gives about 1.
                float scalerate = (float)Screen.width / (float)Screen.height;
                _NowPosScale = DefaultScale / scalerate;
                _NowPosScale = MathHelper.ReservationFloat(_NowPosScale, DefLength);
                Trace.LogWarning("NowScale:" + _NowPosScale);
            }
            return _NowPosScale;
        }
    }

    /// <summary>
    /// Computes the same value from the given size instead of Screen, and clears the size vector so
    /// GetNowScale rebuilds it.
    /// </summary>
    public static void ForceSetScale(float w, float h)
    {
        float scalerate = w / h;
        _NowSizeScale = Vector3.zero;
        _NowPosScale = DefaultScale / scalerate;
        _NowPosScale = MathHelper.ReservationFloat(_NowPosScale, DefLength);
        Trace.LogWarning("NowScale:" + _NowPosScale);
    }

    public static Vector3 GetNowScale()
    {
        // z is 0 before first use and after ForceSetScale; the built vector always has z 1.
        if (_NowSizeScale.z == 0)
        {
            // x and y are NowScale divided by DefaultScale, so a scale of 0.75 gives about 1.34.
            float temp = NowScale;
            float tempz = temp / DefaultScale;
            _NowSizeScale = new Vector3(tempz, tempz, 1);
        }
        return _NowSizeScale;
    }
}
