/*
 * Pops up a label with a power change. Show sets the number and plays the tween in, creating the
 * tween on first use. Close plays it out and relies on Show having run first.
 */
using UnityEngine;

public class UISkillFR : MonoBehaviour
{
    UIOneTween uiListTween;
    public UILabel uiLabel;


    public void Show(int FR)
    {
        gameObject.SetActive(true);
        uiLabel.text = FR.ToString();
        if (uiListTween == null)
        {
            uiListTween = UIOneTween.Load(gameObject);
            uiListTween.Show(true, true);
        }
        else
        {
            uiListTween.Show(true, true);
        }
    }

    public void Close()
    {
        uiListTween.Show(false, true); 
    }
    public void OnDisable()
    {
        gameObject.SetActive(false);
    }

}
