/*
 * Clicking the head image opens the user info view in the current main scene.
 */
using UnityEngine;

public class HeadImgClickCog : MonoBehaviour
{
    void OnClick()
    {
        MonoMainScene.GetNowScene<GameMainScene>().SetUserInfoShow(true);
    }
}
