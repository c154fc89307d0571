// Stand-in for the NGUI widget kit: the widgets, panels, buttons and grids the scripts use, without drawing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISlicedSprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;

    /// <summary>
    /// The widgets this panel draws: its own and its children's.
    /// </summary>
    public List<UIWidget> widgets
    {
        get { return new List<UIWidget>(GetComponentsInChildren<UIWidget>(true)); }
    }
}

public class UIButton : MonoBehaviour
{
}

public class UICheckbox : MonoBehaviour
{
    public bool isChecked = true;

    void OnClick()
    {
        isChecked = !isChecked;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    /// <summary>
    /// Lays the active children out in a row, in their order.
    /// </summary>
    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(cellWidth * index, 0f, 0f);
                index++;
            }
        }
    }
}
