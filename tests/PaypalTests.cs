/*
 * Drives a coin-pack purchase through PayPal: the store opens a checkout URL, a payment may be
 * marked through Services.Checker, and the Check button decides whether coins are credited.
 */
using Belranix.Store.Paypal;
using UnityEngine;
using Xunit;

public class PaypalTests : SceneTest
{
    const string Waiting = "Canvas/Store/WaitingUI/";

    [Fact]
    public void PaidPackShowsTheTransactionAndCreditsTheCoins()
    {
        Scene.Load(Services);
        string shown = Run("click OpenStore\nclick BuyCoins\nclick CoinsPrefab(Clone)#1");
        // Pack #1 sells +550 coins for 4.99; with no user name the custom field is None, and
        // notify and return both point at the local services.
        Assert.Contains("OpenURL: https://www.paypal.com/us/cgi-bin/webscr?cmd=_xclick&no_shipping=1&no_note=1&currency_code=USD&business=payments@example.com"
            + "&amount=4.99&item_name=+550 COINS&item_number=1&custom=None&notify_url=" + Services.Url + "listener&return=" + Services.Url + "return", EngineHost.Logs);
        Assert.Contains(Waiting + "WaitingWindow/Text", shown);

        // MarkPaid returns the transaction id that the finish window must then show.
        string txn = Services.Checker.MarkPaid("None", "+550 COINS");
        shown = Run("click Check");
        Assert.Contains(Waiting + "FinishWindow/FinalText | Text \"YOUR PURCHASE WAS SUCESSFULLY PROCESSED WITH STATUS: Completed!", shown);
        Assert.Contains(Waiting + "FinishWindow/Txn | InputField \"" + txn + "\"", shown);
        // The starting 100 coins plus the pack's 550 make 650.
        Assert.Contains("Canvas/Store/Content/Coins | Text \"650\"", shown);
        Assert.Equal(650, bl_GameData.Get.GetCoins);
    }

    [Fact]
    public void UnpaidPackIsLoggedAndCreditsNothing()
    {
        Scene.Load(Services);
        string shown = Run("click OpenStore\nclick BuyCoins\nclick CoinsPrefab(Clone)#0\nclick Check\nwait 0.1");
        // Pack #0, +100 coins for 0.99, was never marked paid, so the flow stays on the checking
        // window and the balance stays at 100.
        Assert.Contains("unpaid|no payment of 0.99 for +100 COINS by None", EngineHost.Logs);
        Assert.Contains(Waiting + "CheckingWindow/Text", shown);
        Assert.DoesNotContain("FinishWindow", shown);
        Assert.Equal(100, bl_GameData.Get.GetCoins);
    }

    [Fact]
    public void WithoutListenerUrlNothingOpens()
    {
        Scene.Load(Services);
        // With ListenerUrl set empty, the purchase stops at a log before any window or URL opens.
        EngineHost.Set(Object.FindObjectOfType<bl_PaypalIPN>(), "ListenerUrl", "");
        string shown = Run("click OpenStore\nclick BuyCoins\nclick CoinsPrefab(Clone)#0");
        Assert.Contains("Can't process purchase by paypal", EngineHost.Logs);
        Assert.DoesNotContain("WaitingUI", shown);
        Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("OpenURL"));
    }
}
