/*
 * One matrix option toggle. A click sets its type as the main UI's matrix, and that setter redraws
 * every option through CheckShow. Clicking the option that is already current just forces its
 * toggle back on.
 */
using UnityEngine;

public class GuildTeamMatrixSelectClick : MonoBehaviour {

    public MatrixType type;

    public UIToggle checkBox;

    public GuildTeamSelectMatrixUI mainui;

    public GameObject effect;

    private void OnClick() {
        if (mainui.matrixMethodId == (int)type)
        {
            checkBox.value = true;
            return;
        }
        mainui.matrixMethodId = (int)type;
    }

    public void CheckShow(int id) {
        checkBox.value = (int)type == id;
            effect.SetActive(checkBox.value);
    }

}
