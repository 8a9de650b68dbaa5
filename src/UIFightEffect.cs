/*
 * Shows the battle result. SetPlay sets the result, player and enemy sprite names, stores the
 * callback and activates the object. OnFinsh runs the stored callback, if there is one, and then
 * deactivates the object.
 */
using UnityEngine;
/// <summary>
/// 战斗结算特效
/// </summary>
public class UIFightEffect : MonoBehaviour
{

    public UISprite spriteResult;
    public UISprite spritePlayer;
    public UISprite SpriteEnemy;

    public OnBack onFinish;

    public void SetPlay(string result, string player, string enemy, OnBack onBack)
    {
        spriteResult.spriteName = result;
        spritePlayer.spriteName = player;
        SpriteEnemy.spriteName = enemy;
        onFinish = onBack;
        gameObject.SetActive(true);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    public void OnFinsh()
    {
        if (onFinish != null)
        {
            onFinish();
        }
        Close();
    }

}
