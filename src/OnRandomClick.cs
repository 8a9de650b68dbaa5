using UnityEngine;

/// <summary>
/// NGUI click relay that forwards to CreateRoleScene.OnRandomClick.
/// </summary>
public class OnRandomClick : MonoBehaviour {
    public CreateRoleScene maincog;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
        maincog.OnRandomClick();
	}
}
