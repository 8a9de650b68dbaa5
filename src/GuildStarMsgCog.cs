/*
 * Shows a message label and adds an NGUI widget collider two Update calls after a non-empty
 * message; a null or empty message hides the object and cancels the pending collider.
 */
using UnityEngine;

public class GuildStarMsgCog : MonoBehaviour {

    public UILabel text;

    private int _waitRefreshCollider = 0;
    public void SetInfo(string msg) {
        if (msg == null || msg.Length == 0) {
            gameObject.SetActive(false);
            _waitRefreshCollider = 0;
            return;
        }
        _waitRefreshCollider = 2;
        text.text = msg;
        gameObject.SetActive(true);
    }


    void Update() {
        // Trace: SetInfo sets 2, the first Update lowers it to 1, and the second adds the collider
        // and lowers it to 0.
        if (_waitRefreshCollider > 0) {
            if (_waitRefreshCollider == 1) {
                NGUITools.AddWidgetCollider(gameObject);
            }
            _waitRefreshCollider--;
        }
    }

}
