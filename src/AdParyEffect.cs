/*
 * Shows a popup that reveals one bag item. Show turns on the bag, card icon, light background and
 * mask, and loads the card with its panel fully transparent. Once the bag sprite has loaded, it
 * plays the card, bag and light tweens and arms the mask. A click on the mask then runs the
 * caller's callback and Close.
 */
using UnityEngine;

public class AdParyEffect : MonoBehaviour {

    public GameObject uiTween;
    public UIBackground bag;//背包
    public UICardICO uiCard;
    public UIBackground lightBG;//背景光
    static OnBack aok;
    public GameObject mask;

    UIListTween bagTween;
    UIListTween bagOpenTween;
    UIListTween lightBGTween;

    public void Show(BagItem bagItem, OnBack onBack)
    {
        gameObject.SetActive(true);
        bag.gameObject.SetActive(true);
        uiCard.gameObject.SetActive(true);
        lightBG.gameObject.SetActive(true);
        mask.gameObject.SetActive(true);
        // The mask does nothing until the bag sprite has loaded and the animations have started,
        // so an early click cannot close the popup.
        UIEventListener.Get(mask.gameObject).onClick = null;
        // Both tweens are built together on the first Show and reused after that, so checking
        // bagTween alone is enough.
        if (bagTween == null)
        {
            bagTween = UIListTween.Load(uiTween);
            lightBGTween = UIListTween.Load(lightBG.gameObject);
        }
        
        // The card stays invisible at alpha 0 until uiCard.Show runs in the load callback.
        uiCard.Panel.alpha = 0;
        uiCard.Load(bagItem.CardData, bagItem.Count);
        lightBG.LoadDynamicSprite(MonoMainScene.mono, delegate {});
        bag.LoadDynamicSprite(MonoMainScene.mono, delegate
        {
            uiCard.Show(true, null);
            bagTween.Show(true, true, null);
            lightBGTween.Show(true, null);
            UIEventListener.Get(mask.gameObject).onClick = delegate(GameObject obj)
            {
                if (onBack != null)
                {
                    onBack();
                }
                Close();
            };
        });
    }

    public void Close()
    {
        bag.Close();
        lightBG.Close();
        gameObject.SetActive(false);
    }
}
