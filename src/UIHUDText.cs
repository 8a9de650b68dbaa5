/*
 * Spawns floating combat numbers from a prefab and writes damage, heal and miss text onto them.
 * Awake stores the instance in root; the static methods read the prefab and scale curves from
 * root, so they need a live instance.
 */
using UnityEngine;

/// <summary>
/// HUDtext的Mono对象,负责创建和显示伤害飘字.
/// </summary>
public class UIHUDText : UIBase
{
    public static UIHUDText root;
    /// <summary>
    /// Seconds passed to every Add call.
    /// </summary>
    public static float Duration = 0.46f;
    public GameObject prefab;
    /// <summary>
    /// Both curves default to scaling from 0 to 1 over the first 0.25; they differ only if they are
    /// set differently on the object.
    /// </summary>
    public AnimationCurve scaleCurveCritDamage = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));
    public AnimationCurve scaleCurveDamage = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));

    protected override void Awake()
    {
        base.Awake();
        root = this;
    }

    /// <summary>
    /// Returns null while no instance exists; the added UIFollowTarget keeps the text over the
    /// given transform.
    /// </summary>
    public static HUDSprite CreateHUDText(Transform transform)
    {
        if (root != null)
        {
            GameObject hudTextObject = PrefabHelper.InstantiatePrefab(root.prefab, root.gameObject);
            HUDSprite hudText = hudTextObject.GetComponent<HUDSprite>();
            hudTextObject.AddComponent<UIFollowTarget>().target = transform;
            return hudText;
        }
        return null;
    }

    public static void ShowDamage(string damage, HUDSprite hudText)
    {
        hudText.scaleCurve = root.scaleCurveDamage;
        hudText.Add("-" + damage, string.Empty, Duration);
    }
    public static void ShowCritDamage(string damage, HUDSprite hudText)
    {
        hudText.scaleCurve = root.scaleCurveCritDamage;
        hudText.Add("-" + damage, string.Empty, Duration);
    }

    /// <summary>
    /// Shown exactly like normal damage.
    /// </summary>
    public static void ShowBlockDamage(string hp, HUDSprite hudText)
    {
        hudText.scaleCurve = root.scaleCurveDamage;
        hudText.Add("-" + hp, string.Empty, Duration);
    }
    //恢复血量显示绿色
    public static void ShowHP(string hp, HUDSprite hudText)
    {
        hudText.scaleCurve = root.scaleCurveDamage;
        hudText.Add("+" + hp, "G", Duration);
    }

    public static void ShowMiss(HUDSprite hudText)
    {
        hudText.scaleCurve = root.scaleCurveDamage;
        hudText.Add("M", string.Empty, Duration);
    }
}
