using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using GameServer;
using TeenPatti.NetworkInterface;
using UnityEngine;

namespace TeenPatti.Tests
{
    // the Unity stand-in's loop, objects and PlayerPrefs are one for the process: these run alone
    [Xunit.CollectionDefinition("MainApp", DisableParallelization = true)]
    public class MainAppCollection
    {
    }

    // MainApp created on a GameObject as MainApplication creates it, its frames run by the Unity stand-in's
    // loop, against the server stand-in that the saved server and port point at; the data folder holds the
    // PlayerPrefs and the server's reply files.
    public abstract class MainAppSession : IDisposable
    {
        /// <summary>
        /// Each session has its own folder, deleted in Dispose. The PlayerPrefs and the reply files
        /// live there, so no test sees another's.
        /// </summary>
        protected readonly string data_ = Directory.CreateTempSubdirectory().FullName;
        protected readonly XmppServer server_;
        protected readonly GameObject controller_;
        protected readonly MainApp mainApp_;
        /// <summary>
        /// StanzaReceived may be raised off the test thread, so the list is filled and read only
        /// under its own lock.
        /// </summary>
        private readonly List<string> stanzas_ = new List<string>();

        protected MainAppSession()
        {
            // Port 0 here, so the port that is saved below is read back from server_.Port after
            // Start instead of fixed.
            server_ = new XmppServer(0, data_);
            server_.StanzaReceived += s => { lock (stanzas_) { stanzas_.Add(s); } };
            server_.Start();

            // This is set before the PlayerPrefs writes so that they land in this session's
            // folder.
            Application.persistentDataPath = data_;
            PlayerPrefs.SetString("server", "localhost");
            PlayerPrefs.SetInt("port", server_.Port);
            // GuestLoginRaisesStateChangesAndShowsMainActivity expects this id as the user's node.
            PlayerPrefs.SetString("guest_id", "guest_42_android");

            controller_ = new GameObject("GameController");
            mainApp_ = controller_.AddComponent<MainApp>();
            // Started only after the server, port and guest id are saved, so that Start reads this
            // session's values.
            mainApp_.Start();
        }

        // The game a test made, the session and the screens' MainApplication go with it.
        public virtual void Dispose()
        {
            // The game instance outlives a test; tests wait for getInstance() != null, so a
            // leftover game would satisfy that at once.
            if (TeenPatti.Game.TeenPattiGame.getInstance() != null)
                TeenPatti.Game.TeenPattiGame.getInstance().destroy();
            // MainApp goes before the server stops, so the stop is not seen as a lost connection
            // to log in again from.
            UnityEngine.Object.DestroyImmediate(controller_);
            server_.Stop();
            Directory.Delete(data_, true);
            // Static, so the next session would otherwise reach this session's MainApplication.
            MainApplication.mApp = null;
        }

        // A guest logs in as the guest panel does; the lobby is shown.
        protected void LogInAsGuest()
        {
            bool shown = false;
            // Subscribed before the login call so that an early event is not missed.
            mainApp_.OnShowMainActivity += (s, e) => shown = true;
            // The avatar file exists only where a test writes it.
            mainApp_.doLoginAsGuest("Raj", Path.Combine(data_, "avatar.jpg"));
            Xunit.Assert.True(RunFramesUntil(() => shown), "OnShowMainActivity not raised");
        }

        // Runs frames until the condition holds, at most 10 s.
        protected static bool RunFramesUntil(Func<bool> condition)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // The condition is checked before any frame, so a condition that already holds returns
            // true without running one.
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(10))
                    return false;
                // 0.033 s a frame, about 30 frames a second. The sleep leaves the server's thread
                // time to answer.
                PlayerLoop.RunFrame(0.033f);
                System.Threading.Thread.Sleep(5);
            }
            return true;
        }

        // the server's answer to requests in the query namespace the file is named after
        protected void Reply(string file, string query)
        {
            // The file name is the namespace with ':' as '_', e.g. "teenpatti:iq:bet" gives
            // "teenpatti_iq_bet". Writing again replaces the earlier reply.
            File.WriteAllText(Path.Combine(data_, file), query);
        }

        // the last stanza the server received that names the namespace, or null
        protected string Request(string ns)
        {
            lock (stanzas_)
            {
                // A plain substring match on the whole stanza, so any text can serve, such as a
                // chat body. The last match wins when a request was sent more than once.
                return stanzas_.FindLast(s => s.Contains(ns));
            }
        }

        protected bool Received(string ns)
        {
            return Request(ns) != null;
        }
    }
}
