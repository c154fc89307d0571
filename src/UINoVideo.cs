/*
 * Panel whose OK action returns to the main menu panel.
 */
using UnityEngine;

public class UINoVideo : MonoBehaviour
{   
    public UIMenu main;

    private void Start()
    {
        useGUILayout = false;
    }

    private void OK()
    {
        UI.instance.ShowPanel(main);
    }
}
