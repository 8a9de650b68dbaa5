/*
 * Shows a reward popup with one card icon per reward. Icons are reused from a pool whose first
 * slot is the template uiCardICO itself, and further slots are copies made under uiGrid. The
 * message then goes to the base UIMessage.Load.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIBagMessage : UIMessage {
	public UIGrid uiGrid;
	public UICardICO uiCardICO;
	private List<UICardICO> _cardshowlist=new List<UICardICO>();
	public void Load(List<BagItem> rewards,string Message, OnBack onBack, bool isClose){
		// All pooled icons are hidden first, so after 3 rewards a list of 2 reloads two icons and
		// leaves the third hidden.
		DelItems();
		int idx = 0;
		UICardICO icardico;
		foreach (BagItem reward in rewards) {
			if(idx<_cardshowlist.Count){
				icardico=_cardshowlist[idx];
			}else{
				if(idx==0){
					icardico=uiCardICO;
				}else{
					GameObject go=PrefabHelper.InstantiatePrefab(uiCardICO.gameObject,uiGrid.gameObject);
					icardico=go.GetComponent<UICardICO>();
				}
				_cardshowlist.Add(icardico);
			}
			icardico.Load(reward.CardData,reward.Count);
			icardico.gameObject.SetActive(true);
			idx++;
		}
		uiGrid.repositionNow = true;
		// With isClose, the confirm callback closes this popup and onBack is ignored; otherwise
		// onBack is passed on.
		if(isClose){
			SetLabEnter(true);
			this.Load(string.Empty,Message,()=>{
				Close();
			}, true);
		}else{
			SetLabEnter(false);
			this.Load(string.Empty,Message,onBack, true);
		}
	}
	public void DelItems(){
		foreach(UICardICO cardico in _cardshowlist){
			cardico.gameObject.SetActive(false);
		}
	}
}
