// The start: plays the engine's part for the first scene. It puts in the objects that scene holds
// (FirstSceneManager, ResourcesLoader with the window prefab the flow opens), boots the player, steps
// frames, taps the dialog's button as a user would when it appears and runs until the game-play
// scene is loaded. Debug.Log goes to the console. The save lives under Application.persistentDataPath
// (the setting PERSISTENT_DATA_PATH, else a folder beside the build), so a second start finds it.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const string DialogPath = "UI/UIWindowDialogOK";

    static int Main()
    {
        bool earlierSave = PlayerPrefs.HasKey("savedData");
        Console.WriteLine("[start] save folder: " + Application.persistentDataPath);
        Console.WriteLine(earlierSave ? "[start] found the save of an earlier start" : "[start] no save yet: a new player");
        string server = Environment.GetEnvironmentVariable("WEB_SERVER_URL");
        Console.WriteLine(string.IsNullOrEmpty(server) ? "[start] no WEB_SERVER_URL: no network; not signed in (the stand-ins' defaults)"
            : "[start] WEB_SERVER_URL: web requests go to " + server + "; not signed in (the sign-in stand-in's default)");

        // The window prefab, as Unity loads it: built whole, then kept as an asset (never woken).
        Host.RegisterPrefab(DialogPath, () =>
        {
            var root = new GameObject("UIWindowDialogOK", typeof(RectTransform));
            var window = root.AddComponent<UIWindowConfirm>();
            window.textTitle = Child<Text>(root, "Title");
            window.textMessage = Child<Text>(root, "Message");
            window.textInButton = Child<Text>(root, "ButtonText");
            window.buttonYes = Child<Button>(root, "ButtonOK");
            window.alternativeButtonClose = Child<Button>(root, "ButtonClose");
            return root;
        });

        // The first scene: an inactive root, its fields set, then activated, so every Awake sees them.
        Host.RegisterScene("FirstScene", () =>
        {
            var root = new GameObject("FirstScene");
            root.SetActive(false);
            var loader = root.AddComponent<ResourcesLoader>();
            loader.ui = new[] { new UILoadData { type = ID_Window.UIWindowDialogOK, path = DialogPath } };
            root.AddComponent<FirstSceneManager>().deley = 2f;
            root.SetActive(true);
        });
        Host.RegisterScene("GamePlay", () => new GameObject("GamePlay"));

        var clock = System.Diagnostics.Stopwatch.StartNew();
        Host.Boot("FirstScene");
        Console.WriteLine("[start] scene " + Host.ActiveScene + " loaded; waiting for the connection check");

        // The user reads the dialog for half a second, then taps its OK button.
        float shownAt = -1f;
        bool tapped = false;
        bool done = Host.RunUntil(() =>
        {
            // Frames keep pace with the clock, as Unity plays them, so a server's answer can arrive.
            double ahead = Time.realtimeSinceStartup - clock.Elapsed.TotalSeconds;
            if (ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
            var dialog = UnityEngine.Object.FindObjectOfType<UIWindowConfirm>();
            if (dialog != null && shownAt < 0f)
            {
                shownAt = Time.time;
                Console.WriteLine("[start] dialog shown at " + Time.time.ToString("0.00") + " s: \"" + dialog.textMessage.text + "\"");
            }
            else if (dialog != null && !tapped && Time.time - shownAt >= 0.5f)
            {
                Console.WriteLine("[start] tapping OK");
                Host.Click(dialog.buttonYes.gameObject);
                tapped = true;
            }
            return Host.ActiveScene == "GamePlay";
        }, 30f);

        Console.WriteLine(done ? "[start] scene " + Host.ActiveScene + " loaded at " + Time.time.ToString("0.00") + " s of game time"
            : "[start] the game-play scene was not loaded");
        Console.WriteLine("[start] the save: money " + UserSaves.instance.Money + ", last open level " + UserSaves.instance.IndexLastOpenLevel
            + ", kept for the next start: " + PlayerPrefs.HasKey("savedData"));
        return done ? 0 : 1;
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }
}
