/*
 * When OnClick is received, reports the configured action and label as a click.
 */
using UnityEngine;

public class GAClick : MonoBehaviour
{
	public GALocal.Actions Action;
	public string Label;

	private void OnClick()
    {
        GALocal.ClickCount(Action, Label);
	}
}
