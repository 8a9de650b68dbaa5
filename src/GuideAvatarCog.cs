/*
 * Shows a tutorial dialogue: SetInfo loads an avatar card and, once it is ready, types the text
 * out through a lazily created TypewriterEffect. Clicks are ignored while _locking holds. A click
 * during typing completes the text; a click afterwards clears it, notifies GuideMgr and hides the
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuideAvatarCog : UIBase {
    public UISpriteCard guideAvatar;
    public UILabel guideText;
    
    private TypewriterEffect _textEffect;
    private bool _locking = true;

    private bool _talking {
        get {
            return _textEffect != null && _textEffect.isActive;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
    }

    protected override void OnDisable() {
        base.OnDisable();
    }

    /// <summary>
    /// 点击对话
    /// </summary>
    public void OnClick() {
        if (_locking) return;
        if (_talking) {
            _textEffect.Finish(true);
        } else {
            guideText.text = string.Empty;
            GuideMgr.GetInstance().SendGuideMsg("关闭新手引导对话框");
            SetShow(false);
        }
    }

    /// <summary>
    /// 关闭对话,立即显示
    /// </summary>
    public void ClearInfo() {
        if (_talking) {
            _textEffect.Finish();
        }
        guideText.text = string.Empty;
    }

    /// <summary>
    /// 设置正常对话
    /// </summary>
    public void SetInfo(string str) {
        // Clicks stay locked until the avatar load callback runs, so a click cannot close a
        // dialogue whose text has not begun.
        _locking = true;
        if (_talking) {
            guideText.text = string.Empty;
            _textEffect.Stop();
        }
        guideAvatar.Load(MonoMainScene.mono, "300422", CardSize.Middle2, delegate() {
            _locking = false;
            StartCoroutine(SetShowText(str));
        }, true, true);
    }

    IEnumerator SetShowText(string str) {
        yield return new WaitForEndOfFrame();
        // The typewriter is created once on the label and then reused; each call rewinds it before
        // assigning the new text.
        if (_textEffect == null)
        {
	        _textEffect = TypewriterEffect.AddTypewriterEffect(guideText.gameObject, Global.GetInstance().gameConfigData.DynamicTextSpeed,
		        new EventDelegate(OnTalkFinish));
        }

        _locking = false;
        guideText.text = string.Empty;
        _textEffect.ResetToBeginning();
        _textEffect.fullText = str;
    }

    private void OnTalkFinish() {

    }
}
