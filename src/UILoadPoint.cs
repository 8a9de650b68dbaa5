/*
 * Loading overlay: Play sets the title, loads the big background card and shows the object, then
 * Update replays the uiPoint animation every two seconds of real time until Close hides it.
 */
using UnityEngine;

public class UILoadPoint : MonoBehaviour
{
    private bool isStar = false;

    public UILabel uiTitle;

    public UISpriteCard uiSBg;

    public GameObject uiPoint;

    float beginTime;

    GTimer gTimer;

    float stopTime = 2f;

    public void Play(string name)
    {
        uiTitle.text = name;
        uiSBg.BGImgType = AssetType.Background;
        uiSBg.Load(MonoMainScene.mono, uiSBg.BGImgName, CardSize.Big, () =>
        {

        }, true);

        isStar = true;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        isStar = false;
        gameObject.SetActive(false);
    }

    public void Update()
    {
        if (isStar)
        {
            // Play does not reset beginTime, so the animation plays on the first frame when two
            // seconds have passed.
            if (RealTime.time >= beginTime)
            {
                beginTime = RealTime.time + stopTime;
                uiPoint.animation.Play();
            }
        }
    }
}
