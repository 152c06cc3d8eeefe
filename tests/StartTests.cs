/*
 * Covers the game's start. BootFirstScene registers a first scene holding the resource loader and
 * FirstSceneManager, boots it, and returns the OK dialog or null when GamePlay loads first. The
 * tests check the refused sign-in dialog and the single pull of the cloud save on the first
 * signed-in run. They also run the Example program twice across a Restart and check
 * CoroutineHook's deferred start.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;
using ZombieRanch.Utils;

public class StartTests : GameTest
{
    // The first scene as the engine loads it: ResourcesLoader with the OK dialog's prefab, and the
    // FirstSceneManager; returns the dialog once it is shown (null if game play came first).
    static UIWindowConfirm BootFirstScene()
    {
        Kit.Prefab<UIWindowConfirm>("UI/DialogOK");
        Host.RegisterScene("First", () =>
        {
            Kit.Make<ResourcesLoader>(l => l.ui = new[] { new UILoadData { type = ID_Window.UIWindowDialogOK, path = "UI/DialogOK" } });
            Kit.Make<FirstSceneManager>();
        });
        Host.Boot("First");
        Host.Run(2f); // its delay
        // Waits for either outcome, so a start that skips the dialog still returns, with null.
        Assert.True(LocalServer.WaitFor(() => Kit.Find<UIWindowConfirm>() != null || Host.ActiveScene == "GamePlay"));
        Host.Frame(); // the dialog is on screen
        return Kit.Find<UIWindowConfirm>();
    }

    static string RunExample()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // The entry point is invoked with no arguments and must return 0; the finally block
        // restores the console even when that assertion throws.
        try { Assert.Equal(0, (int)System.Reflection.Assembly.Load("Example").EntryPoint.Invoke(null, null)); }
        finally { Console.SetOut(console); }
        Assert.Equal("GamePlay", Host.ActiveScene);
        return output.ToString();
    }

    [Fact]
    public void ExampleOfflineStartTapsTheDialogIntoGamePlayAndTheSecondStartFindsTheSave()
    {
        string first = RunExample();
        Assert.Contains("no save yet", first);
        Assert.Contains("\"Не удалось подключиться к Google Play\"", first);
        Restart();
        // After Restart, the second run finds the save the first run left.
        Assert.Contains("found the save of an earlier start", RunExample());
    }

    [Fact]
    public void OnlineButSignInRefusedShowsTheDialogAndItsCloseButtonLoadsGamePlay()
    {
        using var server = new LocalServer();
        UIWindowConfirm dialog = BootFirstScene();
        Assert.NotEmpty(server.Requests); // online
        Assert.Equal(LocalizationFacade.GetTextById("google_play_connection_error"), dialog.textMessage.text);
        Kit.Click(dialog.alternativeButtonClose);
        Host.Frame();
        Assert.Equal("GamePlay", Host.ActiveScene);
        Assert.False(GPS_CloudSaver.IsFirstRunPulledSaveFromCloud);
    }

    [Fact]
    public void SignedInFirstRunPullsTheCloudSaveOnceLaterRunsGoStraightToGamePlay()
    {
        using var server = new LocalServer();
        Host.SignIn(true);
        UserSaves.instance.Money = 777;
        GPS_CloudSaver.PushGameDataToCloud();
        UserSaves.instance.Money = 5;
        bool raised = false;
        GPS_CloudSaver.OnDataLoadedFromCloud += ok => raised = ok;
        Assert.Null(BootFirstScene());
        Assert.True(raised);
        Assert.Equal(777, UserSaves.instance.Money);
        Assert.True(GPS_CloudSaver.IsFirstRunPulledSaveFromCloud);

        // A later run with a newer cloud value leaves the local money alone: only the first run
        // pulls.
        Restart();
        Host.SignIn(true);
        UserSaves.instance.Money = 9;
        GPS_CloudSaver.PushGameDataToCloud();
        UserSaves.instance.Money = 6;
        Assert.Null(BootFirstScene());
        Assert.Equal(6, UserSaves.instance.Money);
    }

    /// <summary>
    /// An iterator cannot take ref parameters, so the counter lives in a one-element array; each
    /// resume adds one.
    /// </summary>
    static IEnumerator Count(int[] steps)
    {
        while (true) { steps[0]++; yield return null; }
    }

    [Fact]
    public void CoroutineHookStartsARoutineOnTheNextFrameAndOnlyOnce()
    {
        Host.Boot("First");
        var steps = new int[1];
        // A null routine is tolerated. The real one does not step inside Run: it stays at 0 until
        // a frame passes, then rises by exactly one per frame, so it was started once.
        CoroutineHook.Run(null);
        CoroutineHook.Run(Count(steps));
        Assert.Equal(0, steps[0]);
        for (int i = 1; i <= 3; i++)
        {
            Host.Frame();
            Assert.Equal(i, steps[0]);
        }
    }
}
