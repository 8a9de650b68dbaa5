/*
 * Tween that animates nothing itself and passes each frame's factor to onTween. Begin with a
 * non-positive duration samples the end immediately and disables the tween.
 */
using UnityEngine;public class UITweenValue : UITweener{public OnTween onTween;public UITweener.Style TStyle;public void Awake(){style=TStyle;isTest=true;}
public delegate void OnTween(float factor);protected override void OnUpdate (float factor, bool isFinished)
{if(onTween!=null)onTween(factor);}public static UITweenValue Begin(UIWidget widget, float duration,OnTween onTween)
{UITweenValue comp= UITweener.Begin<UITweenValue>(widget.gameObject, duration);if (duration <= 0f){comp.Sample(1f, true);comp.enabled=false;}comp.onTween=onTween;
return comp;}}
