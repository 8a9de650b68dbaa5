/*
 * Renders one row of SelectCardUI's card list and handles its click. SetInfo stores a
 * RoleCardSelect, and Refresh fills the icon, name, level and power (or swallow experience) plus
 * state markers according to mainui.selectType. Clicks are routed by the same selectType:
 * evolution modes hand the card to mainui, and other modes toggle selection. Toggling writes
 * through to the RoleCardSelect and makes mainui recount.
 */
using UnityEngine;
using System;

public class CardListItemCog : UIListItemMove
{
	public UICardICO cardIcon;
	public UILabel cardName;
	public UILabel cardLv;
	public UILabel cardPower;

	public UISelectItem checkBox;
	public SelectCardUI mainui;
	public UIJobICO jobico;

	public UISprite bg;

	public GameObject moreSelectShow;
	public UISprite stateShow;
	public UILabel labCanEvolution;
	private RoleCardSelect _card;
	public RoleCard card
	{
		get { return _card.card; }
	}

	private bool _selected = false;
	/// <summary>
	/// The setter writes through to the shared RoleCardSelect and calls mainui.RefreshSelectNum, so
	/// it needs SetInfo to have run first.
	/// </summary>
	public bool selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			_card.selected = _selected;
			if (checkBox != null)
			{
				checkBox.SetSelected(_selected);
			}
			mainui.RefreshSelectNum();
		}
	}

    private bool _needShowEvolution;
    public bool needShowEvolution
    {
        get { return _needShowEvolution; }
        set {
            _needShowEvolution = value;
        }
    }

    /// <summary>
    /// When true, clicking the main card forces it unselected outside the evolution modes.
    /// </summary>
    public bool isKickMainCard = true;
	public override void DelThis()
	{
		base.DelThis();
		UnityEngine.Object.Destroy(gameObject);
	}

	public void SetInfo(RoleCardSelect card)
	{
		_needShowEvolution = mainui.selectType == CardSelectType.Evolution;
        _card = card;
		Refresh();
	}

	/// <summary>
	/// Both evolution modes are handled before the main-card check, so the main card can still be
	/// chosen for evolution. WarkCard calls onSltOne and then falls through to the normal toggle
	/// rules.
	/// </summary>
	private void OnClick()
	{
		if(mainui.selectType == CardSelectType.EvolutionItem)
		{
			mainui.OnSelectEvolutionItem(_card.card);
			return;
		}
		if(mainui.selectType == CardSelectType.Evolution)
		{
			mainui.OnSelectEvolutionCard(_card.card);
			return;
        }
        if(isKickMainCard && _card.card.isMainCard)
        {
            selected = false;
            return;
        }
		if (mainui.selectType == CardSelectType.OnceCard)
		{
			mainui.SelectOnceCard(_card.card);
			return;
		}
		if(mainui.selectType == CardSelectType.WarkCard)
		{
			mainui.onSltOne(_card.card);
		}
		// Once the maximum is reached, a card in a fight or a locked card is forced unselected
		// instead of toggled.
		if (mainui.isMaxSelected || _card.card.isfight || _card.locked)
		{
			selected = false;
			return;
		}
		selected = !selected;
		if (selected)
		{
			GuideMgr.GetInstance().SendGuideMsg("选择升级卡牌的材料");
		}
	}

	/// <summary>
	/// The evolvable or awakenable tag appears only in Evolution or WarkCard mode, and only when
	/// the card has that option.
	/// </summary>
	private void Refresh()
	{
		if (_card == null)
		{
			return;
		}
		jobico.Load(_card.card);
		cardIcon.Load(_card.card);

		cardName.text = _card.card.ToColorName();
		if(labCanEvolution!=null)
		{
			if(mainui.selectType==CardSelectType.Evolution){
				labCanEvolution.text = "可进阶";
				labCanEvolution.gameObject.SetActive(_card.card.hasECard);
			}else if(mainui.selectType==CardSelectType.WarkCard){
				labCanEvolution.text="可觉醒";
				labCanEvolution.gameObject.SetActive(_card.card.hasWake);
			}
		}
		if(mainui.selectType != CardSelectType.SwallowCard)
		{
			cardLv.text = "[FFCC00]等级  [-][EEEEEE]" + _card.card.Level + "[-]";
			cardPower.text = "[FFCC00]战力  [-][EEEEEE]" + _card.card.Force + "[-]";
		}
		else
		{
			cardLv.text = "[FFCC00]经验加成  [-][EEEEEE]" + _card.card.SwallowEXP + "[-]";
			cardPower.text = string.Empty;
		}

		// Without both markers, the row just mirrors the stored selection. EvolutionItem keeps the
		// stored selection, while other single-pick modes force it off; both show the rented mark
		// ahead of the in-fight mark. More and SwallowCard show the multi-select mark and hide the
		// state mark.
		if (moreSelectShow == null || stateShow == null)
		{
			selected = _card.selected;
		}
		else if (mainui.selectType == CardSelectType.EvolutionItem)
        {
            selected = _card.selected;
            moreSelectShow.SetActive(false);

			if(_card.card.Renting)
			{
				stateShow.gameObject.SetActive(true);
				stateShow.spriteName = "已出租";
			}
			else if(_card.card.isfight)
			{
				stateShow.gameObject.SetActive(true);
				stateShow.spriteName = "已上阵";
			}
        }
		else if (mainui.selectType != CardSelectType.More && mainui.selectType != CardSelectType.SwallowCard)
		{
			selected = false;
			moreSelectShow.SetActive(false);

			if(_card.card.Renting)
			{
				stateShow.gameObject.SetActive(true);
				stateShow.spriteName = "已出租";
			}
			else if(_card.card.isfight)
			{
				stateShow.gameObject.SetActive(true);
				stateShow.spriteName = "已上阵";
			}
		}
		else
		{
			selected = _card.selected;
			moreSelectShow.SetActive(true);
			stateShow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Grey tint marks a locked row; white restores it.
	/// </summary>
	public void SetLockShow(bool s)
	{
        bg.color = s ? Color.grey : Color.white;
	}
}
