/*
 * Shows a "feature not yet open" notice when its object is clicked.
 */
using UnityEngine;

/// <summary>
/// 未开启提示点击
/// </summary>
public class NoOpenClick : MonoBehaviour
{
    private void OnClick()
    {
        UIAlter.ShowInfo("该功能暂未开放");
    }
}
