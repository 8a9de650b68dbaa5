/*
 * Keeps the IDs of cards the server reports as active in the atlas, and builds a sorted list of
 * atlas entries from the static role card table. LoadCardAtlas refills activeCardList from a
 * network reply. cardAtlasList is built lazily on its first read and then cached.
 */
using System;
using System.Collections.Generic;

public class CardAtlasMgr
{
    public List<int> activeCardList = new List<int>();
    private List<RoleCardAtlas> _cardAtlasList;
    public CardAtlasMgr()
    {
    }

    private static CardAtlasMgr _instance = null;
    public static CardAtlasMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CardAtlasMgr();
        }
        return _instance;
    }

    public void LoadCardAtlas(OnFinish onFinish)
    {
        activeCardList.Clear();
        NetManager.GetAtlasInfo(MonoMainScene.mono, (receive) =>
        {
            if (receive.isComplate)
            {
                if (!receive.body.IsNull)
                {
                    string s = receive.body.strData;
                    // The last character is dropped before splitting, so a trailing comma yields
                    // no empty entry: "3,7,12," gives 3, 7 and 12. Any entry that is not a number
                    // makes int.Parse throw.
                    s = s.Remove(s.Length - 1);
                    string[] sa = s.Split(',');
                    for (int i = 0, j = sa.Length; i < j; i++)
                    {
                        activeCardList.Add(int.Parse(sa[i]));
                    }
                }
                onFinish(true);
            }
            else
            {
                onFinish(false);
            }
        });
    }

    public List<RoleCardAtlas> cardAtlasList
    {
        get
        {
            // Built on the first read only; the card table's data is set to null afterwards, so it
            // cannot be read again to rebuild the list.
            if (_cardAtlasList == null)
            {
                _cardAtlasList = new List<RoleCardAtlas>();
                for (int i = 0, j = Global.GetInstance().roleCardData.data.Length; i < j; i++)
                {
                    RoleCardItem cardItem = Global.GetInstance().roleCardData.data[i];
                    //为0去掉
                    if (cardItem.AtlasLv == 0) continue;
                    //只用神将
                    if (CardStyle.GetPowerLevel(cardItem.MinQuality) != 0) continue;
                    //主角去掉
                    if (cardItem.isMainCard && (cardItem.JobType != Global.GetInstance().user.maincard.JobType || cardItem.Sex != Global.GetInstance().user.maincard.Sex)) continue;
                    // Main cards reach this point only when both job type and sex match the
                    // player's main card; entries with AtlasLv 0 or a power level other than 0
                    // were already skipped.
                    _cardAtlasList.Add(new RoleCardAtlas(new RoleCard(cardItem)));
                }
                _cardAtlasList.Sort(SortCardAtlas);
                Global.GetInstance().roleCardData.data = null;
            }
            return _cardAtlasList;
        }
    }

    /// <summary>
    /// 排序规则(稀有度，默认排序)
    /// </summary>
    /// <param name="c1"></param>
    /// <param name="c2"></param>
    /// <returns></returns>
    private static int SortCardAtlas(RoleCardAtlas c1, RoleCardAtlas c2)
    {
        // Sorts ascending by AtlasLv, with ties broken by ascending StaticID; (AtlasLv 2, ID 30)
        // sorts before (2, 41), which sorts before (3, 5).
        if (c1.card.CardData.AtlasLv < c2.card.CardData.AtlasLv)
        {
            return -1;
        }
        else if (c1.card.CardData.AtlasLv > c2.card.CardData.AtlasLv)
        {
            return 1;
        }
        else if (c1.card.StaticID < c2.card.StaticID)
        {
            return -1;
        }
        else if (c1.card.StaticID > c2.card.StaticID)
        {
            return 1;
        }
        return 0;
    }
}
