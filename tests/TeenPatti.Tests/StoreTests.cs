using System.IO;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // The store as the game runs it: MainApp and MainApplication on the GameController, the store panel's
    // OpenIABTest started by the product list the server sends after a guest login, billing by the
    // Prime31 stand-in (not supported here).
    [Collection("MainApp")]
    public class StoreTests : MainAppSession
    {
        private readonly OpenIABTest store_;

        public StoreTests()
        {
            // Written in the constructor, so it is in place before the login each test makes.
            Reply("teenpatti_iq_productlist", "<query xmlns='teenpatti:iq:productlist'><productid name='100K' value='100000'>chips_100k</productid></query>");
            GameObject storePanel = new GameObject("StorePanel");
            // A child of the controller, so Dispose's DestroyImmediate removes it too.
            storePanel.transform.parent = controller_.transform;
            store_ = storePanel.AddComponent<OpenIABTest>();
            // The base constructor has already started MainApp. MainApplication and the panel are
            // added after that but before login.
            controller_.AddComponent<MainApplication>().storePanel = storePanel;
        }

        [Fact]
        public void UnpaidPurchaseSendsNoReceipt()
        {
            mainApp_.doLoginAsGuest("Raj", Path.Combine(data_, "avatar.jpg"));
            Assert.True(RunFramesUntil(() => store_.SKU.Contains("chips_100k")), "store not started by the product list");
            // Billing is not supported, so the purchase can never be paid.
            Assert.False(store_.IsBillingSupported);

            GameObject storeUi = new GameObject("Store");
            storeUi.SetActive(false);
            storeUi.AddComponent<StoreUI>().onButtonClicked("chips_100k");
            // An absence is asserted, so there is no condition to wait for: 30 frames, about 1 s
            // of frame time.
            for (int i = 0; i < 30; i++)
            {
                PlayerLoop.RunFrame(0.033f);
                System.Threading.Thread.Sleep(10);
            }

            Assert.Null(mainApp_.InAppInventory);
            Assert.False(Received("melvizo:iq:payment"), "a receipt was sent for an unpaid purchase");
        }

        // pay by mobile: the Zenbedor payment is answered unpaid and shown as a failed purchase
        [Fact]
        public void PayByMobileUnpaidShowsFailedPurchase()
        {
            GameObject alert = new GameObject("AlertDialogue");
            alert.SetActive(false);
            // The alert's text is read through this label.
            alert.AddComponent<AlertDialog>().Label = alert.AddComponent<UILabel>();
            controller_.GetComponent<MainApplication>().alertDialogue = alert;
            mainApp_.doLoginAsGuest("Raj", Path.Combine(data_, "avatar.jpg"));
            Assert.True(RunFramesUntil(() => mainApp_.IsLoggedIn()), "not logged in");

            new GameObject("Store").AddComponent<StoreUI>().OnZenbedorBtnClick();

            // The failed purchase shows the alert by activating it.
            Assert.True(RunFramesUntil(() => alert.activeSelf), "no failed-purchase alert");
            Assert.StartsWith("Purchase failed.", alert.GetComponent<AlertDialog>().Label.text);
            Assert.False(Received("melvizo:iq:payment"), "a receipt was sent for an unpaid payment");
        }
    }
}
