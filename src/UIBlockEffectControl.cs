/*
 * Its only non-empty method, Close, destroys the GameObject.
 */
using System;
using UnityEngine;

public class UIBlockEffectControl : MonoBehaviour
{
	private void Start()
	{
	}
	
	public void SetPlay(UIBattleCard defCard)
	{
	}
	
	public void Close()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
