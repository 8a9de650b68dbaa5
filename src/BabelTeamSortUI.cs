/// <summary>
/// Tower version of the team order screen. On open it takes the fight list and formation method id
/// from BabelDataManager.fightInfo, and Refresh loads one card view per slot while blanking empty
/// ones. Pressing fight after the order or formation has changed first sends the shown order to the
/// server and starts the battle only on success; with no change the battle starts at once.
/// </summary>
public class BabelTeamSortUI : TeamSortUI
{
    RoleCard[] _fightList;

    protected override void OnFight(UnityEngine.GameObject obj)
    {
        if(_doSortTeam || _doChgMatrix)
        {
            // Index i takes the card now shown in view i, so slots emptied by Refresh are sent as
            // null.
            RoleCard[] arr = new RoleCard[RoleCardHelper.MAX_FIGHT_CARD];
            for (int i = 0, max = cardShowList.Count; i < max; i++)
            {
                UICard card = cardShowList[i].card;
                arr[i] = card.NowCard;
            }

            UIAlter.Open();
            // If the update fails, UIAlter.OpenFail is called and the battle does not start.
            BabelDataManager.UpdateBabelFormation(arr, _matrixMethodId, delegate(bool chgok)
            {
                if (chgok)
                {
                    StartFight();
                }
                else
                {
                    UIAlter.OpenFail();
                }
            });
        }
        else
        {
            StartFight();
        }
    }
    /// <summary>
    ///  开始战斗
    /// </summary>
    public override void StartFight()
    {
        InfoUIHelper.BeAttack();
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    protected override void Refresh()
    {
        for (int i = 0; i < _fightList.Length; i++)
        {
            RoleCard card = _fightList[i];
            if (card == null)
            {
                // Empty slots are made invisible through alpha and cleared, and they get no drag
                // handler.
                cardShowList[i].card.Panel.alpha = 0;
                cardShowList[i].card.NowCard = null;
                continue;
            }
            UIEventListener.Get(cardShowList[i].card.gameObject).onDrag = OnDragCard;
            cardShowList[i].card.LoadMove(MonoMainScene.mono, card, CardSize.Middle, delegate()
            {}, true);
        }

        RefreshLayer();
        RefreshMatrix();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _fightList = BabelDataManager.fightInfo.fightList;
        _matrixMethodId = BabelDataManager.fightInfo.MatrixMethodId;
        base.OnTryOpen(objs, callback);
    }
}
