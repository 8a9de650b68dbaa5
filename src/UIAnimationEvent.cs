/*
 * Passes parameterless calls on to the optional onFinish and onMoveOver callbacks, doing nothing
 * when a callback is unset.
 */
using UnityEngine;

/// <summary>
/// animation事件
/// </summary>
public class UIAnimationEvent : MonoBehaviour {
	public OnBack onFinish;//完成后
	public OnBack onMoveOver;
	void Start () {
		
	}
	
	/// <summary>
	/// Does not add the component; it returns null when the object has none.
	/// </summary>
	public static UIAnimationEvent Get(GameObject go){
		UIAnimationEvent eve=go.GetComponent<UIAnimationEvent>();
		return eve;
	}
	
	public void OnFinish(){
		if (onFinish != null)
			onFinish();
	}
	
	/// <summary>
	/// 缓动动画播放完
	/// </summary>
	public void OnMoveOver(){
		if (onMoveOver != null)
			onMoveOver();
	}
}
