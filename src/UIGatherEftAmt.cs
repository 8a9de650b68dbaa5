/*
 * Stores a callback from SetPlay and runs it on each SpaceEffectFinish call until SetPlay replaces
 * it.
 */
using UnityEngine;

public class UIGatherEftAmt : MonoBehaviour {

    public OnBack spaceEffectFinish;

    public void SetPlay( OnBack onFinish )
    {
        spaceEffectFinish = onFinish;
    }

    public void SpaceEffectFinish()
    {
        if (spaceEffectFinish != null)
        {
            spaceEffectFinish();
        }
    }
}
