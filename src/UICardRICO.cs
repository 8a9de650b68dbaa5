/*
 * Shows one sprite by name and gives it a fresh tween on each Load.
 */
using UnityEngine;

public class UICardRICO : UIBase
{
    public UISprite SpriteCard;

    public void Load(string Name)
    {
        TweenBehavior = new UIOneTween(this);
        SpriteCard.spriteName = Name;
    }
}
