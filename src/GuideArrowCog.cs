/*
 * Drives a tutorial pointer that either jumps onto a target or slides to it, then loops a
 * two-frame tap animation. SetPos picks the mode. On the sliding path the arrow is hidden behind a
 * mask while Update walks CheckMove through a frame-by-frame state machine that starts a
 * TweenPosition. The tween's finish callback then clears the move and starts the FixedUpdate loop.
 * _count holds the animation step (-1 stopped) and _state the move step (-2 cleared, -1 idle, 0
 * and up in progress); ResetEffect returns both to rest.
 */
using UnityEngine;

public class GuideArrowCog : MonoBehaviour {
    private const int MOVE_DEALY = 40;
    
    public UISprite arrowShow;
    public EffectControl effectControl;
    public GameObject maskShow;
    
    private int _count = -1;
    
    private GameObject _lastTarght;
    private TweenPosition _tween;
    private int _state = -1;
    private Vector2 _offset;
    private Vector3 _movepos;
    
    /// <summary>
    /// True for every state except -2, which only DelDynamicMove sets, so it also holds while idle
    /// at -1 and after the tween has been started.
    /// </summary>
    private bool moveing {
        get { return _state > -2; }
    }
    
    void Awake() {

    }

    void FixedUpdate() {
        if (_count < 0) return;
        // One cycle is 41 fixed steps: steps 0 and 10 show the -1 sprite, step 5 shows the -2
        // sprite and plays the effect once, and at 40 the counter returns to 0 without
        // incrementing.
        switch (_count) {
            case 0:
            case 10:
                arrowShow.spriteName = "新手引导_手指-1";
                break;
            case 5:
                arrowShow.spriteName = "新手引导_手指-2";
                PlayEffect();
                break;
            case MOVE_DEALY:
                _count = 0;
                return;
        }
        _count++;
    }

    void Update() {
        if (_state < 0)
            return;
        // Steps 0 and 1 return true and advance; step 2 returns false, so _state drops to -1 on
        // the frame after the tween starts.
        if (CheckMove(_state))
            _state++;
        else
            _state = -1;
    }

    /// <summary>
    /// 设置箭头位置
    /// </summary>
    public void SetPos(GameObject obj, Vector2 movepos, bool isDynamic) {
        // Static placement and a new dynamic target both cancel any running tween first; a repeat
        // call for the same dynamic target is ignored while moveing holds.
        if (!isDynamic) {
            if (moveing) {
                DelDynamicMove();
            }
            maskShow.SetActive(false);
            arrowShow.gameObject.SetActive(true);
            SetPos(obj);
            MovePos(movepos);
        } else if (_lastTarght == obj) {
            if (moveing) return;
            maskShow.SetActive(false);
            arrowShow.gameObject.SetActive(true);
            SetPos(obj);
            MovePos(movepos);
        }
        else {
            if (moveing) {
                DelDynamicMove();
            }
            _lastTarght = obj;
            DynamicMovePos(obj, movepos);
        }
    }

    private void SetPos(GameObject obj) {
        // The root is zeroed before the target's world position is copied, and MovePos then
        // applies the offset to the root.
        transform.localPosition = Vector3.zero;
        arrowShow.transform.position = obj.transform.position;
        PlayAni();
    }
    
	/// <summary>
	/// 播放箭头动画
	/// </summary>
    private void PlayAni() {
        // Only starts a stopped loop, so a cycle already running is not restarted from step 0.
        if (_count < 0) _count = 0;
    }

    private void PlayEffect() {
        effectControl.SetPlay(false, null);
    }

    private void StopEffect() {
        effectControl.Close();
    }

    /// <summary>
    /// 移动箭头
    /// </summary>
    /// <param name="pos"></param>
    public void MovePos(Vector2 pos) {
        transform.localPosition = new Vector3(pos.x, pos.y, 0);
    }

    /// <summary>
    /// 箭头动态移动到目标
    /// </summary>
    /// <param name="targht"></param>
    public void DynamicMovePos(GameObject targht, Vector2 offset) {
        maskShow.SetActive(true);
        arrowShow.gameObject.SetActive(false);
        arrowShow.transform.position = targht.transform.position;
        _offset = offset;
        _state = 0;
    }
    /// <summary>
    /// 获取状态
    /// 0为第一帧等待
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    private bool CheckMove(int state) {
        switch (state) {
            case 0:
                // Runs one frame after DynamicMovePos placed the arrow on the target; the tween's
                // end point is that local position plus the offset, and the arrow restarts from
                // the local origin.
                _movepos = new Vector3(arrowShow.transform.localPosition.x + _offset.x, arrowShow.transform.localPosition.y + _offset.y, arrowShow.transform.localPosition.z);
                arrowShow.transform.localPosition = Vector3.zero;
                return true;
            case 1:
                arrowShow.gameObject.SetActive(true);
                _tween = TweenPosition.Begin(arrowShow.gameObject, .5F, _movepos);
                _tween.onFinished.Add(new EventDelegate(OnDynamicMoveFinish));
                return true;
        }
        return false;
    }

    private void OnDynamicMoveFinish() {
        DelDynamicMove();
        // The tap animation only begins once the slide has ended.
        _count = 0;
    }

    private void DelDynamicMove() {
        if (_tween != null) {
            Destroy(_tween);
            _tween = null;
        }
        _state = -2;
    }
    
    public void ResetEffect() {
        StopEffect();
        _count = -1;
        arrowShow.spriteName = "新手引导_手指-1";
        DelDynamicMove();
    }
}
