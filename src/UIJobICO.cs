/*
 * Sets a single job icon sprite from a raw sprite name, a card id, a job type or a role card.
 */
using UnityEngine;

public class UIJobICO : MonoBehaviour
{
    public UISprite spriteJob;

    public void Load(string name)
    {
        spriteJob.spriteName = name;
    }

    public void Load(int cardid)
    {
        spriteJob.spriteName = RoleCardHelper.GetIcoName(cardid);
    }

    public void Load(CardJobType JobType)
    {
        spriteJob.spriteName = CardStyle.GetJobICOName(JobType);
    }

    public void Load(RoleCard card)
    {
        spriteJob.spriteName = CardStyle.GetJobICOName(card.JobType);
    }
}
