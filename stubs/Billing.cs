// Stand-in for the app store's billing service: no purchase is ever paid here. Only a test's own call may
// make it answer paid (AnswersPaid is internal, visible to the tests alone).
using System;
using UnityEngine;

public static class Billing
{
    internal static bool AnswersPaid = false;

    public static void Purchase(string productId, Action onPaid, Action<string> onFailed)
    {
        Debug.Log("Billing: purchase " + productId);
        if (AnswersPaid)
        {
            onPaid();
        }
        else
        {
            onFailed("Payment declined");
        }
    }
}
