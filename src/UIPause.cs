/*
 * Pauses scene audio while the pause window is open and routes its buttons to continue, restart
 * with confirmation, return to the hub, or settings. Every AudioSource found in Start is paused,
 * and both close paths, which these overrides extend, unpause them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : UIWindow
{
    public Button buttonContinue;
    public Button buttonRestart;
    public Button buttonMenu;
    public Button buttonSetting;
    //========================
    bool soundMuteState;
    bool musicMuteState;
    /// <summary>
    /// Holds the sources captured in Start, and only these are resumed. Any destroyed meanwhile
    /// compare equal to null and are skipped.
    /// </summary>
    AudioSource[] allSoundInScene;
    //====================
    const string idQuestionRestart = "QuestionRestart";

    protected override void Start()
    {
        base.Start();
        buttonContinue.onClick.AddListener(OnClickContinue);
        buttonRestart.onClick.AddListener(OnClickRestart);
        buttonSetting.onClick.AddListener(OnClickOpenSetting);
        buttonMenu.onClick.AddListener(OnClickMenu);
        PauseAllSounds();
    }

    protected override void CallBackHideDestoyWindow()
    {
        base.CallBackHideDestoyWindow();
        UnPauseAllSounds();
    }

    protected override void HideAndDestoyWindow()
    {
        base.HideAndDestoyWindow();
        UnPauseAllSounds();
    }

    private void PauseAllSounds()
    {
        allSoundInScene = FindObjectsOfType<AudioSource>();
        for (int i = 0; i < allSoundInScene.Length; i++)
        {
            allSoundInScene[i].Pause();
        }
    }

    private void UnPauseAllSounds()
    {
        for (int i = 0; i < allSoundInScene.Length; i++)
        {
            if (allSoundInScene[i] != null)
                allSoundInScene[i].UnPause();
        }
    }

    private void OnClickContinue()
    {
        CallBackHideDestoyWindow();
    }

    private void OnClickMenu()
    {
        CallBackHideDestoyWindow();
        GamePlayManager.instance.ToMetaGameState();
    }

    private void OnClickRestart()
    {
        // Closes without running OnCompleteWork. The callback is handed on to the confirm window
        // and, on refusal, to a fresh pause window, so it runs only when that flow ends.
        HideAndDestoyWindow();
        GameObject windowConfirm = UIFactory.MakeWindow(ID_Window.UIWindowConfirm, () =>
        {
            OnCompleteWork();
            GamePlayManager.instance.RestartScene();
        });

        var uiConfirm = windowConfirm.GetComponent<UIWindowConfirm>();
        uiConfirm.textMessage.text = LocalizationFacade.GetTextById(idQuestionRestart);
        uiConfirm.OnClickNot += () => { UIFactory.MakeWindow(ID_Window.WindowPause, OnCompleteWork); };
    }

    private void OnClickOpenSetting()
    {
        MusicBox.PlaySoundClick();
        // Music is allowed to play while settings are open and is paused again in the close
        // callback, leaving audio as the pause window had it.
        MusicBox.instance.audioPlayer.UnPause();
        this.gameObject.SetActive(false);
        UIFactory.MakeWindow(ID_Window.WindowSetting, () => { MusicBox.instance.audioPlayer.Pause(); this.gameObject.SetActive(true); });
    }
}
