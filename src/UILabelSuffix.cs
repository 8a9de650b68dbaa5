/*
 * Moves containers along x so they sit after the widest label.
 */
using UnityEngine;

public class UILabelSuffix : MonoBehaviour
{
    public UILabel[] uiLabSu;
    public GameObject[] goContainer;
    public int DefWidth;
    public bool AutoEnable = true;

    public void OnEnable()
    {
        if (AutoEnable)
            Refersh();
    }

    public void Refersh()
    {
        int sumWidth = 0;

        for (int i = 0; i < uiLabSu.Length; i++)
        {
            // Keeps the largest width. Example: DefWidth 200 and labels of width 80 and 120 give x
            // = 200 - 120 = 80. With no labels, x equals DefWidth.
            sumWidth = sumWidth < uiLabSu[i].width ? uiLabSu[i].width : sumWidth;
        }

        sumWidth = DefWidth - sumWidth;
        for (int i = 0; i < goContainer.Length; i++)
        {
            var pos = goContainer[i].transform.localPosition;
            pos.x = sumWidth;
            goContainer[i].transform.localPosition = pos;
        }
    }
}
