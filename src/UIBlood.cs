/*
 * Drives a card's health bar and job icon, switching between the boss and normal sprite sets. Init
 * fixes the full bar width. Setting HP then clamps the value and scales the visible bar against
 * that width, and it raises onDie when the value reaches zero.
 */
using UnityEngine;

public class UIBlood : MonoBehaviour {
	public UISprite uiBlood;
	public UISprite uiBloodBG;
	public UIWidget Panel;
	public UILabel bloodNum;

	public UISprite uiBossBGJob;//技能槽
	public UISprite uiBGJob;//技能槽
	public UISprite uiJob;//职业
	
	public UISprite uiBossBlood;
	public UISprite uiBossBloodBG;

	RoleCardType type;// 卡片类型

	public int MaxHP;
	public int hp;

	private float bloodWidth;
	public OnBack onDie;

	/// <summary>
	///应对BOSS 于 卡片 的显示
	/// </summary>
	public void Init(RoleCardType type){

		this.type = type;

		// Restores both bars to full width before the active one's width is saved in bloodWidth;
		// HP scales against that value, so Init must run first.
		uiBossBlood.width = 171;
		uiBlood.width = 188;

		//boss shows
		if (type == RoleCardType.Boss)
		{
			uiBGJob.gameObject.SetActive(false);
			uiBlood.gameObject.SetActive(false);	
			uiBloodBG.gameObject.SetActive(false);

			uiBossBGJob.gameObject.SetActive(true);
			uiBossBlood.gameObject.SetActive(true);
			uiBossBloodBG.gameObject.SetActive(true);

			uiJob.width = 54;
			uiJob.height = 54;
			bloodWidth = uiBossBlood.width;
		}
		else
		{
			uiBossBGJob.gameObject.SetActive(false);
			uiBossBlood.gameObject.SetActive(false);	
			uiBossBloodBG.gameObject.SetActive(false);
		
			uiBGJob.gameObject.SetActive(true);
			uiBlood.gameObject.SetActive(true);
			uiBloodBG.gameObject.SetActive(true);

			uiJob.width = 46;
			uiJob.height = 46;
			bloodWidth = uiBlood.width;
		}
	}

	public void Show(bool isShow)
	{
		if(Panel != null)
			Panel.alpha = isShow ?1 : 0;
	}

	public int HP
	{
		get{
			return hp;
		}
		set{
			// Values above MaxHP are cut to MaxHP. Example: MaxHP 200 and hp 50 on a normal card
			// give 50/200 × 188 = 47.
			if(value>0){
				if(value > MaxHP)
					value = MaxHP;
				hp = value;
				bloodNum.text = string.Empty + hp;

				if (type == RoleCardType.Boss) {
					uiBossBlood.width = (int)((float)hp/(float)MaxHP * bloodWidth);
				}
				else{
					uiBlood.width = (int)((float)hp/(float)MaxHP * bloodWidth);
				}

			}
			else{
				// Zero or below empties both bars; onDie fires on every such assignment, not just
				// the first.
				hp = 0;
				bloodNum.text = string.Empty + hp;	
				uiBossBlood.width = 0;
				uiBlood.width = 0;

				if(onDie != null)
					onDie();
			}
		}
	}

	public void Damage(int damage){
		// Goes through the HP setter, so clamping and onDie apply to damage and healing alike.
		HP -= damage;
	}

	public void Health(int hp){
		HP += hp;
	}
}
