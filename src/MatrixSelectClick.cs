/*
 * A formation option button: clicking sets the sort screen's formation id, and CheckShow ticks and
 * highlights it only when its type matches.
 */
using UnityEngine;

public class MatrixSelectClick : MonoBehaviour {
	public MatrixType type;
	public UIToggle checkBox;
	public TeamSortUI mainui;
	public GameObject effect;
	void OnClick() {
		// Clicking the option that is already chosen sets the box back to ticked so it cannot be
		// unticked, and leaves the id alone.
		if(mainui.matrixMethodId == (int)type) {
			checkBox.value = true;
			return;
		}
		// The setter on TeamSortUI refreshes every option through CheckShow, so this button's own
		// box is set there.
		mainui.matrixMethodId = (int)type;
	}

	public void CheckShow(int id) {
		checkBox.value = (int)type == id;
		effect.SetActive(checkBox.value);
	}
}
