using UnityEngine;

/// <summary>
/// NGUI click relay that forwards to CreateRoleScene.OnBackClick.
/// </summary>
public class OnBackClick : MonoBehaviour
{
    public CreateRoleScene maincog;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
        maincog.OnBackClick();
	}
}
