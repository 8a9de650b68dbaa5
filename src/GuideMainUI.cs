/*
 * Routes a tutorial step to either the pointer or the dialogue. Load keeps one guide at a time:
 * while one is open, a guide with a different GuideID is dropped, and null closes everything.
 * Refresh then shows the arrow for NewObjTarght steps or the avatar text otherwise, restarting
 * effects only when a different guide object arrives.
 */
using UnityEngine;

public class GuideMainUI : UIBase {
    #region 组件绑定
    
    public GuideAvatarCog avaterCog;
    public GuideArrowCog arrowCog;
    #endregion
    public GuideItem testGuide;
    public GameObject testTarght;

    public bool startTest;
    public bool clearTest;
    
    private GuideItem _guide;
    private GameObject _targht;
    private bool sameGuide;

    protected override void Awake() {
        base.Awake();
        ForceCloseGuide();
    }

    void Update() {
    }

    public void Load(GuideItem guide) {
        Load(guide, null);
    }
    public void Load(GuideItem guide,GameObject targht) {
        // Example: with guide ID 3 open, a Load of ID 4 returns at once, while a Load of ID 3,
        // whether the same object or a new one, goes through.
        if (_guide != null && guide != null) {
            if (_guide.GuideID != guide.GuideID) {
                return;
            }
        }
        if (guide == null) {
            ForceCloseGuide();
            return;
        }
        // Reference equality, so a repeat Load of the same object keeps the running dialogue and
        // arrow animation.
        sameGuide = (_guide == guide);
        _guide = guide;
        _targht = targht;
        Refresh();
    }

    private void Refresh() {
        if (_guide.GuideType == GuideType.NewObjTarght) {
            if(!sameGuide)arrowCog.ResetEffect();
            avaterCog.gameObject.SetActive(false);
            // Without a target the arrow is hidden; ShowType 1 selects the sliding move.
            if (_targht == null) {
                arrowCog.gameObject.SetActive(false);    
            }
            else {
                arrowCog.gameObject.SetActive(true);
                arrowCog.SetPos(_targht, _guide.TarghtPos, _guide.ShowType == 1);
            }
        } else {
            if(!sameGuide){
               
                arrowCog.gameObject.SetActive(false);
                avaterCog.gameObject.SetActive(true);
                avaterCog.SetInfo(_guide.Info);
            }
        }
    }

    /// <summary>
    /// 关闭新手引导
    /// </summary>
    public void CloseGuide(GuideItem item) {
        // Reference comparison, so only the current guide object can close it.
        if (item == _guide) ForceCloseGuide();
    }
    
    public void ForceCloseGuide() {
        _guide = null;
        _targht = null;
        avaterCog.ClearInfo();
        arrowCog.gameObject.SetActive(false);
        avaterCog.gameObject.SetActive(false);
    }
    
    public bool GuideIsOpen() {
        return _guide != null || _targht != null;
    }
}
