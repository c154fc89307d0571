/*
 * Yes/No dialog: both answers return to prev, except Yes when dontCloseOnAgree is set; the
 * handler, if any, then receives the answer.
 */
using UnityEngine;

public class UIQuestion : MonoBehaviour
{
    public System.Action<bool> handler;
    public UILabel title;
    public UILabel text;
    public UIPanel prev;

    public bool dontCloseOnAgree = false;

    public void Yes()
    {
        press(true);
    }

    public void No()
    {
        press(false);
    }

    private void press(bool res)
    {
        if (!dontCloseOnAgree || !res)
            UI.instance.ShowPanel(prev);

        if (handler != null) handler(res);
    }
}
