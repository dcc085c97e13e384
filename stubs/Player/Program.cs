// Does the Unity player's part: Unity would load scene 0 and run its loop; scenes are not written, so
// this builds scene 0's start objects itself (GameInitializer, the "GameController" object carrying
// MainApplication, one object per panel field of GameInitializer carrying the script the code looks up
// on that panel, named as the code finds it where it finds it by name), runs the frame loop (about 30 frames a second) until `quit`, and takes typed
// commands from stdin, one a line:
//   send <object path> <Method> [args...]   calls that method on the object's components, as a click does
//                                           (arguments converted to the parameter types, a Jid from its text;
//                                           a method the game's classes declare before the engine's)
//   wait <seconds>                          lets the frames run before the next command
//   quit                                    ends the player (exit code 0)
// Debug.Log prints to the console; each MainApp event is printed as it fires, with its data.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using libjingleCSharp.Source.XMPP;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts.GameScreens;
using TeenPatti.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Player
{
    public static class Program
    {
        // The script that the game's code looks up on each panel field of GameInitializer.
        static readonly Dictionary<string, string> PanelScripts = new Dictionary<string, string>
        {
            { "mainPanel", "MainActivity" },
            { "loginPanel", "LoginActivity" },
            { "settingsPanel", "SettingsScreen" },
            { "casinoPanel", "CasinoDialog" },
            { "soundSettingsPanel", "SoundSettings" },
            { "dialogMsg", "MsgDialog" },
            { "storePanel", "OpenIABTest" },
            { "goWebView", "WebViewManager" },
            { "loadingPanel", "LoadingPanel" },
            { "dialogJoin6PattiTournament", "Join6PattiTournamentDialog" },
            { "dialogVariationTable", "CreateVariationTableDialog" },
            { "alertDialogue", "AlertDialog" },
            { "leaderboardPanel", "InviteFriendDialog" },
            { "chatPanel", "ChatDialog" },
            { "dialogVipFeature", "VipFeatureDialog" },
            { "betting", "BettingController" },
            { "CrossPromoAndMoneyUpdate", "CrossPromoAndMoneyUpdate" },
            { "dailyBonusPanel", "DailyBonusDialog" },
        };

        // The panels that the code finds by name carry that name, as in the scene; the others their field's name.
        static readonly Dictionary<string, string> PanelNames = new Dictionary<string, string>
        {
            { "casinoPanel", Const.CASINO_DIALOG },
            { "chatPanel", Const.GO_CHAT_DIALOG },
        };

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static MainApp s_watched;

        public static int Main(string[] args)
        {
            string data = null;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data") data = args[i + 1];
            if (data == null)
            {
                Console.Error.WriteLine("usage: Player --data DIR");
                return 2;
            }
            System.IO.Directory.CreateDirectory(data);
            Application.persistentDataPath = System.IO.Path.GetFullPath(data);

            PlayerLoop.LevelLoaded += (index, name) => { if (index == 0) BuildScene0(); };
            BuildScene0();

            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    commands.Add(line);
            });
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (!Application.quitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                PlayerLoop.RunFrame((float)(now - last));
                last = now;
                WatchMainApp();
                string command;
                while (now >= waitUntil && commands.TryTake(out command))
                {
                    string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0) continue;
                    if (words[0] == "quit") Application.Quit();
                    else if (words[0] == "wait" && words.Length == 2) waitUntil = now + double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                    else if (words[0] == "send" && words.Length >= 3) Send(words[1], words[2], words.Skip(3).ToArray());
                    else Console.WriteLine("Player: unknown command: " + command);
                    if (Application.quitRequested) break;
                }
                int sleep = 33 - (int)((clock.Elapsed.TotalSeconds - now) * 1000);
                if (sleep > 0) Thread.Sleep(sleep);
            }
            PlayerLoop.RunFrame(0f);
            return 0;
        }

        // Scene 0's start objects, as the scene would hold them.
        static void BuildScene0()
        {
            s_roots.RemoveAll(go => go == null);
            GameObject initializerObject = new GameObject("GameInitializer");
            s_roots.Add(initializerObject);
            GameInitializer initializer = initializerObject.AddComponent<GameInitializer>();
            // Made after GameInitializer, so that GameInitializer.Start hands it the panels before its own Start runs.
            if (GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER) == null)
            {
                GameObject controller = new GameObject("GameController");
                controller.tag = Const.TAG_GAME_CONTROLLER;
                controller.AddComponent<MainApplication>();
                s_roots.Add(controller);
            }
            initializer.gameControllerPrefeb = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER);
            foreach (FieldInfo field in typeof(GameInitializer).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.FieldType != typeof(GameObject) || field.Name == "gameControllerPrefeb") continue;
                string name;
                GameObject panel = new GameObject(PanelNames.TryGetValue(field.Name, out name) ? name : field.Name);
                s_roots.Add(panel);
                panel.SetActive(field.Name == "loginPanel");
                string script;
                if (PanelScripts.TryGetValue(field.Name, out script))
                {
                    Type type = typeof(GameInitializer).Assembly.GetTypes().FirstOrDefault(t => t.Name == script);
                    if (type == null) Debug.LogError("Player: no script " + script + " for " + field.Name);
                    else panel.AddComponent(type);
                }
                field.SetValue(initializer, panel);
            }
        }

        // Prints each MainApp event as it fires, once MainApplication has made MainApp.
        static void WatchMainApp()
        {
            MainApp app = MainApp.m_mainApp;
            if (app == null || app == s_watched) return;
            s_watched = app;
            foreach (EventInfo info in typeof(MainApp).GetEvents(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                ParameterExpression[] parameters = info.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                Expression call = Expression.Call(typeof(Program).GetMethod(nameof(PrintEvent), BindingFlags.NonPublic | BindingFlags.Static), Expression.Constant(info.Name),
                    Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
                Delegate handler = Expression.Lambda(info.EventHandlerType, call, parameters).Compile();
                info.AddEventHandler(info.AddMethod.IsStatic ? null : app, handler);
            }
        }

        static void PrintEvent(string name, object[] args)
        {
            List<string> parts = new List<string>();
            foreach (object arg in args)
                if (!(arg is MainApp) && !(arg is EventArgs && arg.GetType() == typeof(EventArgs)))
                    parts.Add(Describe(arg, 2));
            Console.WriteLine("MainApp event " + name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
        }

        // A value with its public fields and properties, to the given depth.
        static string Describe(object value, int depth)
        {
            if (value == null) return "null";
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime || depth == 0)
                return value.ToString();
            if (value is IEnumerable list)
                return "[" + string.Join(", ", list.Cast<object>().Take(20).Select(item => Describe(item, depth - 1))) + "]";
            IEnumerable<string> members = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Describe(f.GetValue(value), depth - 1))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly == type.Assembly)
                .Select(p => p.Name + "=" + Describe(Read(p, value), depth - 1)));
            return type.Name + " {" + string.Join(", ", members) + "}";
        }

        static object Read(PropertyInfo property, object value)
        {
            try { return property.GetValue(value); }
            catch (Exception e) { return e.GetBaseException().GetType().Name; }
        }

        // Calls the method on the components of the object at the path, as a button click does.
        static void Send(string path, string method, string[] args)
        {
            GameObject target = GameObject.Find(path);
            if (target == null)
            {
                string[] names = path.Split('/');
                GameObject root = s_roots.LastOrDefault(go => go != null && go.name == names[0]);
                Transform found = root == null ? null : names.Length == 1 ? root.transform : root.transform.Find(string.Join("/", names.Skip(1)));
                target = found == null ? null : found.gameObject;
            }
            if (target == null)
            {
                Console.WriteLine("Player: no object " + path);
                return;
            }
            // a method the game's own classes declare goes before one the engine's Component declares (SendMessage)
            foreach (var (component, info) in target.GetComponents<Component>()
                .SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(m => m.Name == method && m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional))
                    .Select(m => (c, m)))
                .OrderBy(pair => pair.m.DeclaringType.Assembly == typeof(Component).Assembly)
                .Take(1))
            {
                object[] values = info.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                try
                {
                    object result = info.Invoke(component, values);
                    if (result is IEnumerator routine && component is MonoBehaviour behaviour)
                        behaviour.StartCoroutine(routine);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return;
            }
            Console.WriteLine("Player: no method " + method + " with " + args.Length + " argument(s) on " + path);
        }

        static object Convert(string text, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(GameObject)) return GameObject.Find(text);
            if (type == typeof(Jid)) return new Jid(text);
            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
