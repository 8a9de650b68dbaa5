/// <summary>
/// The publishing channel (SDK) the build runs under; Defaule is the fallback entry of the platform tables.
/// </summary>
public enum WebPlatform
{
    Defaule = 0,
    PCTest,
    Admin,
    LJ,
    QH,
    UC,
    BD,
    BD91,
    MI,
    WDJ,
    DL,
    QQ,
    HM,
    PP,
    KYing,
    vivo,
    WP8
}
