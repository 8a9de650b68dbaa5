/*
 * Holds one template buff effect per direct child and clones the template that matches a
 * BufferType under a target object. Awake collects each child's UIBufferEffectControl.
 * CloneBufferEffect finds the template whose GameObject name equals the enum name, instantiates it
 * under defPos, starts it and raises its widget depth by layerDepth, returning null when no
 * template matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBuffer : UIBase
{
	public GameObject panelBuffer;
	private UIBufferEffectControl[] bufferEffectArray;
	public List<UIBufferEffectControl> bufferEffectList;
	
	private void Start()
	{
	}
	
	protected override void Awake()
	{
		base.Awake();
		this.bufferEffectList = new List<UIBufferEffectControl>();
		int childCount = base.transform.childCount;
		// Only direct children are scanned, in hierarchy order, so the first child with a given
		// name wins in GetBufferEffect.
		for (int i = 0; i < childCount; i++)
		{
			GameObject gameObject = base.transform.GetChild(i).gameObject;
			this.bufferEffectList.Add(gameObject.GetComponent<UIBufferEffectControl>());
		}
		this.bufferEffectArray = this.bufferEffectList.ToArray();
	}
	
	public UIBufferEffectControl CloneBufferEffect(BufferType type, GameObject defPos, int layerDepth)
	{
		UIBufferEffectControl bufferEffect = this.GetBufferEffect(type.ToString());
		if (bufferEffect != null)
		{
			UIBufferEffectControl uIBufferEffectControl = this.CloneBuffer(bufferEffect, defPos);
			uIBufferEffectControl.SetPanelLayer(layerDepth);
			return uIBufferEffectControl;
		}
		return null;
	}
	
	private UIBufferEffectControl GetBufferEffect(string effectName)
	{
		if (effectName != string.Empty)
		{
			UIBufferEffectControl[] array = this.bufferEffectArray;
			for (int i = 0; i < array.Length; i++)
			{
				UIBufferEffectControl uIBufferEffectControl = array[i];
				if (effectName == uIBufferEffectControl.name)
				{
					return uIBufferEffectControl;
				}
			}
		}
		return null;
	}
	
	private UIBufferEffectControl CloneBuffer(UIBufferEffectControl buffer, GameObject cardBufferObj)
	{
		GameObject gameObject = PrefabHelper.InstantiatePrefab(buffer.gameObject, cardBufferObj);
		UIBufferEffectControl component = gameObject.GetComponent<UIBufferEffectControl>();
		component.SetPlay();
		return component;
	}
}
