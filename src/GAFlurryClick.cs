/*
 * When OnClick is received, sends one event named from the action and label. Its parameter says
 * whether a Facebook login ever happened.
 */
using System;
using UnityEngine;

public class GAFlurryClick : MonoBehaviour
{
    public GALocal.Actions Action;
	public string Label;

	private void OnClick()
    {
        if (GSApp.HasEverLoggedInFb)
	    {
	        GALocal.FlurryClick(Action + " " + Label, "FB Logged");
	    }
	    else
	    {
	        GALocal.FlurryClick(Action + " " + Label, "FB Not Logged");
	    }
	}
}
