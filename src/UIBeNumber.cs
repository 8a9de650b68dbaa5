/*
 * Pools NumSprite instances under a single static root and exposes static helpers that show
 * damage, healing, miss and buff numbers at a world position. GetBeNum reuses the first inactive
 * instance and otherwise instantiates a new one. Each helper picks the sign, colour prefix and
 * animation type.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBeNumber : UIBase
{
	public static UIBeNumber root;
	public NumSprite prefab;
	private static int labelDepth;
	private List<NumSprite> uiNums = new List<NumSprite>();
	public static float Duration = 0.46f;
	
	protected override void Awake()
	{
		base.Awake();
		// Every static helper goes through root, so they require this Awake to have run first.
		UIBeNumber.root = this;
	}
	
	private NumSprite GetBeNum(Vector3 target)
	{
		using (List<NumSprite>.Enumerator enumerator = this.uiNums.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				NumSprite current = enumerator.Current;
				if (!current.gameObject.activeSelf)
				{
					current.transform.position = target;
					return current;
				}
			}
		}
		GameObject gameObject = PrefabHelper.InstantiatePrefab(this.prefab.gameObject, base.gameObject);
		gameObject.name = (this.uiNums.Count + 1).ToString();
		// labelDepth only changes when the pool grows, so reused instances take the depth of the
		// newest one; e.g. creating the third instance sets it to 3.
		UIBeNumber.labelDepth = this.uiNums.Count + 1;
		NumSprite component = gameObject.GetComponent<NumSprite>();
		component.transform.position = target;
		this.uiNums.Add(component);
		return component;
	}
	
	public static void ShowDamage(string damage, Vector3 target)
	{
		NumSprite beNum = UIBeNumber.root.GetBeNum(target);
		beNum.Play("-" + damage, string.Empty, labelDepth);
	}
	
	public static void ShowCritDamage(string damage, Vector3 target, bool isTreat, bool isCrit)
	{
		NumSprite beNum = UIBeNumber.root.GetBeNum(target);
		// Activating the first instance before the second GetBeNum keeps the pool from returning
		// the same object twice.
		beNum.gameObject.SetActive(true);
		NumSprite beNum2 = UIBeNumber.root.GetBeNum(target);
		if (isTreat)
		{
			beNum.Play("+" + damage, "T", BeNumType.BeNumCrit, UIBeNumber.labelDepth);
			if (isCrit)
			{
				beNum2.Play("T", string.Empty, BeNumType.BeCrit, UIBeNumber.labelDepth);
			}
		}
		else
		{
			beNum.Play("-" + damage, "C", BeNumType.BeNumCrit, UIBeNumber.labelDepth);
			if (isCrit)
			{
				beNum2.Play("C", string.Empty, BeNumType.BeCrit, UIBeNumber.labelDepth);
			}
		}
	}
	
	public static void ShowBlockDamage(string hp, Vector3 target)
	{
		NumSprite beNum = UIBeNumber.root.GetBeNum(target);
		beNum.Play("-" + hp, string.Empty, labelDepth);
	}
	
	public static void ShowHP(string hp, Vector3 target)
	{
		NumSprite beNum = UIBeNumber.root.GetBeNum(target);
		beNum.Play("+" + hp, "G", labelDepth);
	}
	
	public static void ShowMiss(Vector3 target, bool isMiss)
	{
		if (isMiss)
		{
			NumSprite beNum = UIBeNumber.root.GetBeNum(target);
			beNum.Play("M", string.Empty, labelDepth);
		}
	}
	
	public static void ShowBufferDamage(string hp, Vector3 target)
	{
		NumSprite beNum = UIBeNumber.root.GetBeNum(target);
		beNum.Play("-" + hp, "B", labelDepth);
	}
}
