/*
 * When OnClick is received, logs a get-more-coins event with the action's enum name as its value.
 */
using System;
using UnityEngine;

public class GAFlurryGetMoreCoins : MonoBehaviour
{
    public GALocal.Actions Action;

	private void OnClick()
    {
        GALocal.FlurryEvent("Click get more coins", Action + String.Empty);
	}
}
