/*
 * Shows a card's name in the colour of its border type with an optional star, and on Close hides
 * the object and clears the text.
 */
using UnityEngine;

public class UIBattleName : MonoBehaviour {
    public UISprite uiStar;
    public UILabel labName;
    public void Load(string name,CardBorderType colorType,bool isStar)
    {
        gameObject.SetActive(true);
        if (isStar)
        {
            uiStar.gameObject.SetActive(true);
        }else
        {
            uiStar.gameObject.SetActive(false);
        }
        labName.text = name;
        labName.color = CardStyle.GetCardColor(colorType);
    }
    public void Close()
    {
        gameObject.SetActive(false);
        labName.text = string.Empty;

    }
}
