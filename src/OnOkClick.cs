using UnityEngine;

/// <summary>
/// NGUI click relay that forwards to CreateRoleScene.OnClickOk.
/// </summary>
public class OnOkClick : MonoBehaviour {
    public CreateRoleScene maincog;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
        maincog.OnClickOk();
	}
}
