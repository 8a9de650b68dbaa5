/*
 * Configures a rob confirmation dialog with the energy cost, the gold reward, a button to view the
 * target's team, and the callback for the attack.
 */
using UnityEngine;

public class InnRobMessageUI : UIMessage
{
    public GameObject lookTeamBtn;

    public UILabel label_vigour;

    public UILabel label_money;

    public GameObject goRobGet;

    public void Load(int UseEnergy, int Gold, int PlayerID, OnBack onAttck)
    {
        // With an energy cost, show the cost line and move the reward block lower. With no cost,
        // hide the line and place the reward block higher.
        if (UseEnergy != 0)
        {
            this.label_vigour.gameObject.SetActive(true);
            this.label_vigour.text = "[4d2d09]打劫当前玩家需要消耗精力[-] [ff3600]" + UseEnergy.ToString() + "[-]";
            this.goRobGet.transform.localPosition = new Vector3(0f, -142f);
        }
        else
        {
            this.goRobGet.transform.localPosition = new Vector3(-2f, -122f);
            this.label_vigour.gameObject.SetActive(false);
        }
        this.label_money.text = Gold.ToString();
        UIEventListener.Get(this.lookTeamBtn).onClick = delegate(GameObject obj)
        {
            // Close this dialog before opening the target's team view.
            this.Close();
            InfoUIHelper.LookTeam(PlayerID, true);
        };
        // The base dialog gets an empty message and the attack callback for confirmation.
        this.Load(string.Empty, onAttck, true);
    }
}
