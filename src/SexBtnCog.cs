/*
 * Toggles between male and female on each click. It passes the choice to the role creation scene
 * and shows only the matching image. The toggle keeps its own state, which starts as male.
 */
using UnityEngine;

public class SexBtnCog : MonoBehaviour
{
    public GameObject maleimg;
    public GameObject famaleimg;
    public CreateRoleScene maincog;
    private SexType sextype = SexType.Male;

    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    void OnClick()
    {
        if (sextype == SexType.Male)
            sextype = SexType.Famale;
        else
            sextype = SexType.Male;
        // The scene is told first so its avatar updates, then this button's images are swapped.
        maincog.SelectSex(sextype);
        Refresh();
    }


    void Refresh()
    {
        maleimg.SetActive(sextype == SexType.Male);
        famaleimg.SetActive(sextype == SexType.Famale);
    }
}
