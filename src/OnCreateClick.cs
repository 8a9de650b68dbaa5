using UnityEngine;

/// <summary>
/// NGUI click relay that forwards to CreateRoleScene.OnCreateClick.
/// </summary>
public class OnCreateClick : MonoBehaviour {
    public CreateRoleScene maincog;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
        maincog.OnCreateClick();
	}
}
