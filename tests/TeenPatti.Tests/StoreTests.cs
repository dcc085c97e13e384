using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using GameServer;
using TeenPatti.NetworkInterface;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // The store as the game runs it: MainApp and MainApplication on the GameController, the store panel's
    // OpenIABTest started by the product list the server sends after a guest login, billing by the
    // Prime31 stand-in (not supported here).
    [Collection("MainApp")]
    public class StoreTests : IDisposable
    {
        private readonly string data_ = Directory.CreateTempSubdirectory().FullName;
        private readonly XmppServer server_;
        private readonly GameObject controller_;
        private readonly MainApp mainApp_;
        private readonly OpenIABTest store_;
        private readonly List<string> stanzas_ = new List<string>();

        public StoreTests()
        {
            File.WriteAllText(Path.Combine(data_, "teenpatti_iq_productlist"),
                              "<query xmlns='teenpatti:iq:productlist'><productid name='100K' value='100000'>chips_100k</productid></query>");
            server_ = new XmppServer(0, data_);
            server_.StanzaReceived += s => { lock (stanzas_) { stanzas_.Add(s); } };
            server_.Start();

            Application.persistentDataPath = data_;
            PlayerPrefs.SetString("server", "localhost");
            PlayerPrefs.SetInt("port", server_.Port);
            PlayerPrefs.SetString("guest_id", "guest_42_android");

            controller_ = new GameObject("GameController");
            mainApp_ = controller_.AddComponent<MainApp>();
            mainApp_.Start();
            GameObject storePanel = new GameObject("StorePanel");
            storePanel.transform.parent = controller_.transform;
            store_ = storePanel.AddComponent<OpenIABTest>();
            controller_.AddComponent<MainApplication>().storePanel = storePanel;
        }

        public void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(controller_);
            MainApplication.mApp = null;
            server_.Stop();
            Directory.Delete(data_, true);
        }

        private static bool RunFramesUntil(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(10))
                    return false;
                PlayerLoop.RunFrame(0.033f);
                System.Threading.Thread.Sleep(5);
            }
            return true;
        }

        private bool Received(string ns)
        {
            lock (stanzas_)
            {
                return stanzas_.Exists(s => s.Contains(ns));
            }
        }

        [Fact]
        public void UnpaidPurchaseSendsNoReceipt()
        {
            mainApp_.doLoginAsGuest("Raj", Path.Combine(data_, "avatar.jpg"));
            Assert.True(RunFramesUntil(() => store_.SKU.Contains("chips_100k")), "store not started by the product list");
            Assert.False(store_.IsBillingSupported);

            GameObject storeUi = new GameObject("Store");
            storeUi.SetActive(false);
            storeUi.AddComponent<StoreUI>().onButtonClicked("chips_100k");
            for (int i = 0; i < 30; i++)
            {
                PlayerLoop.RunFrame(0.033f);
                System.Threading.Thread.Sleep(10);
            }

            Assert.Null(mainApp_.InAppInventory);
            Assert.False(Received("melvizo:iq:payment"), "a receipt was sent for an unpaid purchase");
        }
    }
}
