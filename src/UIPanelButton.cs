/*
 * Click handler that switches the UI to the panel set in target.
 */
using UnityEngine;

public class UIPanelButton : MonoBehaviour
{
    public UIPanel target;

    protected void OnClick()
    {
        UI.instance.ShowPanel(target);
    }
}
