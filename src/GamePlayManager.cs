using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Switches the game-play scene between the meta game (the base) and game play (a level), counts
/// the money the level collects and ends the level in victory or defeat. Runs before the
/// default-order scripts, so instance is set before they subscribe in Awake.
/// </summary>
[DefaultExecutionOrder(-50)]
public class GamePlayManager : MonoBehaviour
{
    public static GamePlayManager instance;

    /// <summary>
    /// Set by RestartScene and kept over the scene load, so the reloaded scene goes straight into
    /// the level.
    /// </summary>
    static bool isRestartLevel;

    [Tooltip("The game-play UI: inactive in the meta game, shown in a level")]
    public UIGamePlay uiGamePlay;

    /// <summary>
    /// Raised when Play leaves the base, before the camera moves to the level.
    /// </summary>
    public event Action OnGameStarting;
    /// <summary>
    /// Raised when the camera has reached the level and the waves may start.
    /// </summary>
    public event Action OnEnterToGame;
    public event Action OnEnterToMetaGame;
    /// <summary>
    /// Raised when the level is decided: won, or lost with no resurrection taken.
    /// </summary>
    public event Action OnGameEnded;

    public bool IsMetaGame { get; private set; }
    public bool IsStartingGame { get; private set; }
    public int CollectedMoney { get; set; }
    /// <summary>
    /// Screen offset in pixels of the manual aim above the pointer.
    /// </summary>
    public float DeltaManualAim { get; set; }

    bool isGameEnded;
    bool isLevelWon;
    DamageReceiver homeDamageReceiver;

    void Awake()
    {
        instance = this;
        IsMetaGame = true;
    }

    IEnumerator Start()
    {
        homeDamageReceiver = Home.instance.damageReceiver;
        homeDamageReceiver.OnDeath += OnHomeDestroyed;

        if (isRestartLevel)
        {
            isRestartLevel = false;
            // One frame later every object of the scene has run Start and subscribed.
            yield return null;
            ToGamePlayState();
        }
    }

    void OnDestroy()
    {
        // Null when the scene goes before this Start ran.
        if (homeDamageReceiver != null)
        {
            homeDamageReceiver.OnDeath -= OnHomeDestroyed;
        }
    }

    void Update()
    {
        if (IsMetaGame || IsStartingGame || isGameEnded)
        {
            return;
        }

        if (Spawner.instance.IsSpawnComplete && SceneObjectsRegistry.instance.zombies.Count == 0 && !homeDamageReceiver.IsDead)
        {
            Victory();
        }
    }

    public void ToGamePlayState()
    {
        IsMetaGame = false;
        IsStartingGame = true;
        isGameEnded = false;
        isLevelWon = false;
        CollectedMoney = 0;

        UIMetaGame.SetVisableUIMetaGame(false);
        HomeWeaponSlot.SetActiveWeaponSlots(false);

        if (OnGameStarting != null) OnGameStarting();

        StartCoroutine(ProgramEnterToGame());
    }

    IEnumerator ProgramEnterToGame()
    {
        yield return CameraController.instance.ToGame();

        IsStartingGame = false;
        uiGamePlay.gameObject.SetActive(true);

        if (OnEnterToGame != null) OnEnterToGame();
    }

    /// <summary>
    /// Back to the base in place: what is left of the level is cleared, and after a won level the
    /// next level is selected.
    /// </summary>
    public void ToMetaGameState()
    {
        StopAllCoroutines();

        IsMetaGame = true;
        IsStartingGame = false;

        SceneObjectsRegistry.instance.ClearScene();
        uiGamePlay.gameObject.SetActive(false);

        if (isLevelWon)
        {
            isLevelWon = false;
            SelectNextLevel();
        }

        CameraController.instance.ToFactory();
        UIMetaGame.SetVisableUIMetaGame(true);
        HomeWeaponSlot.EnableOnlyUnlockedSlots();

        if (OnEnterToMetaGame != null) OnEnterToMetaGame();
    }

    /// <summary>
    /// Reloads the game-play scene and plays the selected level again.
    /// </summary>
    public void RestartScene()
    {
        isRestartLevel = true;
        GeneralManager.LoadGamePlay();
    }

    /// <summary>
    /// Winning the last open level opens the next one; the victory window pays out and saves the
    /// stars.
    /// </summary>
    public void Victory()
    {
        isGameEnded = true;
        isLevelWon = true;

        UserSaves saves = UserSaves.instance;
        if (saves.IndexSelectedLevel == saves.IndexLastOpenLevel && saves.IndexSelectedSeason == saves.IndexLastOpenSeason)
        {
            saves.OpenNextLevel();
        }

        uiGamePlay.gameObject.SetActive(false);

        if (OnGameEnded != null) OnGameEnded();

        UIFactory.MakeWindow(ID_Window.WindowVictory);
    }

    /// <summary>
    /// The game stops and offers a resurrection (with none left, the window offers to buy one);
    /// the defeat window follows if it is not taken.
    /// </summary>
    public void Defeat()
    {
        uiGamePlay.gameObject.SetActive(false);

        Time.timeScale = 0;
        UIFactory.MakeWindow(ID_Window.UIWindowResurrection, OnResurrectionRefused);
    }

    void OnResurrectionRefused()
    {
        Time.timeScale = 1;
        EndByDefeat();
    }

    void EndByDefeat()
    {
        isGameEnded = true;

        if (OnGameEnded != null) OnGameEnded();

        UIFactory.MakeWindow(ID_Window.WindowDefeat);
    }

    void OnHomeDestroyed()
    {
        if (!IsMetaGame && !isGameEnded)
        {
            Defeat();
        }
    }

    /// <summary>
    /// Selects the level after the won one if it is open: the next level of the season, or the
    /// first of the next season after the last level, announced by the new-season window.
    /// </summary>
    void SelectNextLevel()
    {
        UserSaves saves = UserSaves.instance;
        int level = saves.IndexSelectedLevel + 1;
        int season = saves.IndexSelectedSeason;
        if (level > UserSave.maxIndexOfLevel)
        {
            level = 0;
            season++;
        }

        if (season <= UserSave.maxIndexOfSeason && saves.IsOpened(level, season))
        {
            if (season != saves.IndexSelectedSeason)
            {
                UIFactory.MakeWindow(ID_Window.UIWindowNewSeason);
            }
            saves.IndexSelectedSeason = season;
            saves.IndexSelectedLevel = level;
        }
    }
}
