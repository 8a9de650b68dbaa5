/*
 * A cloned buff effect: SetPlay shows its sprite animation, and Close destroys it.
 */
using System;
using UnityEngine;

public class UIBufferEffectControl : MonoBehaviour
{
	public UISpriteAnimation bufferEffect;
	public BufferType EffectType;
	public OnBack onFinish;
	
	private void Start()
	{
	}
	
	public void SetPlay()
	{
		this.bufferEffect.gameObject.SetActive(true);
	}
	
	public void Close()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
	
	public void SetPanelLayer(int count)
	{
		// Adds to the current depth rather than setting it, so each call shifts the widget
		// further.
		this.bufferEffect.GetComponent<UIWidget>().depth += count;
	}
}
