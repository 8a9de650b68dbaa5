/// <summary>
/// Pairs a role card with an activation flag that starts false, keyed by static ID.
/// </summary>
public class RoleCardAtlas
{
    public RoleCard card;
    public bool isActive;

    public RoleCardAtlas(RoleCard card){
        this.card = card ;
        isActive = false;
    }

  

    public int CardID 
    {
        get
        {
            return card.StaticID;
        }
    }


}
