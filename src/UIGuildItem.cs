/*
 * One row of a fan-group list, bound to a GuildBase entry. RecomGuildList uses the three-argument
 * SetInfo: row and icon clicks open a detail view, the enter button fires the apply action, and
 * the apply and cancel buttons follow the entry's flag. UIGuildList uses the two-argument SetInfo,
 * which shows a rank sprite and a rank number above 3. Refresh paints the shared fields, and
 * SetApplyStatus writes the flag back into the entry.
 */
using UnityEngine;
/// <summary>
/// 公会列表显示
/// </summary>
public class UIGuildItem : UIListItemMove
{
	public UICardICO uiCard;
	public UILabel labFans;
	public UILabel labStar;
	public UILabel labDes;
	public UILabel labName;
	public UILabel labLV;
	public UISprite topSprite;
	public UILabel labTop;
	public UIJobICO uiJob;

	public GameObject btnEnter;//进入按钮
    public UISprite btnCancel;//取消申请
    public UISprite btnJoin;//申请加入

	public GuildBase _card;
	
	public void SetInfo(GuildBase card, OnBack onClickICO, OnBack onClick)
	{
		_card = card;
		Refresh();
        SetApplyStatus(_card.Apply);
		//显示卡牌信息
		UIEventListener.Get(gameObject).onClick = go =>
		{
			if (onClickICO != null)
				onClickICO();
		};
        // Custom header images get no click handler on the icon itself; the row handler still
        // applies.
        if (!card.IsCustomHeader)
            UIEventListener.Get(uiCard.gameObject).onClick = go => { if (onClickICO != null) onClickICO(); };
		///点击查看星明星
		UIEventListener.Get(btnEnter).onClick = go =>
		{
			if (onClick != null)
				onClick();
		};
	}
	#region　查看公会信息
    ///查看
	public void SetInfo(GuildBase card, OnBack onClick)
	{
		_card = card;
		Refresh();
		topSprite.spriteName = CardStyle.GetGuildRank(_card.Ranking);
		// Ranks 1 to 3 rely on the sprite alone; from 4 up the number is also printed, e.g. rank 7
		// shows 7.
		if (_card.Ranking > 3)
		{
			labTop.text = _card.Ranking.ToString();
		}
		else
		{
			labTop.text = string.Empty;
		}
		UIEventListener.Get(gameObject).onClick = go =>
		{
			if (onClick != null)
				onClick();
		};
	}
	#endregion

	public void Refresh()
	{
		// Without a bound entry the widgets keep whatever they showed before.
		if (_card == null)
		{
			return;
		}
		uiCard.Load(_card);
		uiJob.Load(_card.Card);
		labLV.text = _card.PlayerLevel.ToString();
		labFans.text = _card.MemberCount.ToString();
		labStar.text = _card.Level.ToString();
		labDes.text = _card.Signature;
		labName.text = CardStyle.ToColorName(_card.Card.GetBGType, _card.Name);
	}
	public void SetApplyStatus(bool isApply)
	{
        // Writes the state back into the shared GuildBase so a later SetInfo or ApplyGuild sees
        // it, then shows exactly one of cancel and join.
        _card.Apply = isApply;
        if (_card.Apply)
        {
            btnCancel.gameObject.SetActive(true);
            btnJoin.gameObject.SetActive(false);
        }
        else
        {
            btnCancel.gameObject.SetActive(false);
            btnJoin.gameObject.SetActive(true);
        }
	}
	/// <summary>
	/// 删除
	/// </summary>
	public override void DelThis()
	{
		// Runs the base cleanup before destroying the row's GameObject.
		base.DelThis();
		Destroy(gameObject);
	}
}
