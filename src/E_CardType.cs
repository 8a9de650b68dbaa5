/// <summary>
/// Card group by its GroupID: normal cards below 10001, exp cards below 20001, money cards above.
/// </summary>
public enum E_CardType
{
    NormalCard = 0,
    ExpCard = 1,
    MoneyCard = 2
}
