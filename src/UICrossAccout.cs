/*
 * Shows a card's evolution: the current card, the card it evolves into, and old and new values for
 * each effect. The property rows are cloned from showitem the first time and reused later, so
 * their count follows the first card loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICrossAccout : UIBase
{
	public List<PropertyItemShow> propertyList = new List<PropertyItemShow>(); 
	
	public UILabel labName;
	public UILabel labUpName;

	public PropertyItemShow showitem;

	public UIGrid listShowGrid;

	public GameObject btnEnter;

	public UICard nowCard;
	public UICard newCard;

	private RoleCard _selectCard;

	/// <summary>
	/// The enter button runs onFinish when it is given, and onBack is called at the end of every
	/// Load.
	/// </summary>
	public void Load(RoleCard crossCard, OnBack onBack, OnBack onFinish)
	{
		_selectCard = crossCard;
		nowCard.Load (MonoMainScene.mono, _selectCard, CardSize.Big, () =>
		              {

			}, true);
		labName.text = _selectCard.Name;
		ClearPropertyShow();
        RefreshPropertyShow();
		UIEventListener.Get (btnEnter).onClick = (go) => 
		{
			if (onFinish != null)
				onFinish();
		};
		onBack();
	}

	private void ClearPropertyShow()
	{
		foreach (PropertyItemShow item in propertyList)
		{
			item.ClearShow();
		}
	}

	/// <summary>
	/// Effects are read by row index, so both cards need at least as many effects as there are
	/// rows. When no evolution exists, newCard is hidden and each row gets −1 as its new value.
	/// </summary>
	private void RefreshPropertyShow()
	{
		if (propertyList.Count == 0)
		{
			InitPropertyList();
		}
		
		RoleCard newRoleCard = RoleCardHelper.GetEvolutionCard(_selectCard);
		if(newRoleCard==null)
		{
			//最终进化已进化，没有可进化ID，显示当前ID进化结果
			labName.text = _selectCard.Name;
			newCard.SetShow(false);
			for (int i = 0; i < propertyList.Count; i ++)
			{
				EffectProperty property = _selectCard.Effects[i];
				propertyList[i].SetAccoutInfo(property.ToTypeString(),property.Value, -1);

			}
			return;
		}

		newCard.Load (MonoMainScene.mono, newRoleCard, CardSize.Big, () =>
		              {
			
			}, true);
		for (int i = 0; i < propertyList.Count; i ++)
		{
			EffectProperty oldProperty = _selectCard.Effects[i];
			EffectProperty newProperty = newRoleCard.Effects[i];
			propertyList[i].SetAccoutInfo(oldProperty.ToTypeString(),oldProperty.Value, newProperty.Value);
		}
	}

	private void InitPropertyList()
	{
		// The template is activated only while cloning, so the clones start active, and it is
		// hidden again afterwards.
		showitem.gameObject.SetActive(true);
		for (int i = 0; i < _selectCard.Effects.Count; i ++)
		{
			var obj = PrefabHelper.InstantiatePrefab(showitem.gameObject, listShowGrid.gameObject);
			PropertyItemShow script = obj.GetComponent<PropertyItemShow>();
			script.ClearShow();
			propertyList.Add(script);
		}
		showitem.gameObject.SetActive(false);
		// The grid re-lays out the new rows on its next update.
		listShowGrid.repositionNow = true;
	}
}
