// Stand-in for the Google Analytics plug-in: a plain stand-in for the analytics server, which
// prints each hit to the log instead of sending it.
using UnityEngine;

public class GoogleAnalytics
{
    public static GoogleAnalytics Client { get; } = new GoogleAnalytics();

    public void SendScreenHit(string screenName) => Hit("screen", screenName);

    public void SendEventHit(string category, string action, string label = null, int value = -1) =>
        Hit("event", category, action, label, value);

    public void SendTransactionHit(string transactionId, string affiliation, string currencyCode, float revenue, float tax, float shipping) =>
        Hit("transaction", transactionId, affiliation, currencyCode, revenue, tax, shipping);

    public void SendExceptionHit(string description, bool isFatal) => Hit("exception", description, isFatal);

    private static void Hit(string kind, params object[] fields) => Debug.Log("analytics " + kind + ": " + string.Join(" | ", fields));
}
