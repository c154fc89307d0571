/*
 * Closes a message panel: hides itself, asks UI to hide the message layer, then runs the optional
 * handler.
 */
using UnityEngine;

public class UIMessage : MonoBehaviour
{
    public UILabel title;
    public UILabel text;
    public UIPanel prev;
    public System.Action handler;

    protected void Ok()
    {
        gameObject.SetActive(false);
        UI.instance.HideMessagePanel();
        if (handler != null) handler();
    }
}
