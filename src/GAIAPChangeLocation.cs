/*
 * When OnClick is received, sets the chosen shop as the recorded in-app purchase location.
 */
using UnityEngine;

public class GAIAPChangeLocation : MonoBehaviour
{
    public GALocal.Shops Shops;

	private void OnClick()
    {
        GALocal.setIAPLocation(Shops);
	}
}
