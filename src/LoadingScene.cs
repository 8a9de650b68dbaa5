/*
 * Transition scene that opens LoadSecene 200 ms after start and meanwhile replays the uiPoint
 * animation every two seconds of real time, the first play coming on the first frame because
 * beginTime starts at 0.
 */
using UnityEngine;

public class LoadingScene : MonoMainScene
{
    public bool isStar = false;

    public GameObject uiPoint;

    float beginTime;

    GTimer gTimer;

    float stopTime = 2f;
    // Use this for initialization
    void Start()
    {
        isStar = true;
        GTimer.AddTimer(mono, 200, (obj) =>
            {
                OpenScenes(LoadSecene, true);
            });
        
    }

    public override void Update()
    {
        base.Update();
        if (isStar)
        {
            if (RealTime.time >= beginTime)
            {
                beginTime = RealTime.time + stopTime;
                uiPoint.animation.Play();
            }
        }
    }
}
