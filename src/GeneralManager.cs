using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene switching and the processing screen shown while a purchase, an ad or a connection check
/// is pending.
/// </summary>
public static class GeneralManager
{
    const string sceneGamePlay = "GamePlay";
    const string sceneLevelsMap = "LevelsMap";
    const string sceneCasino = "Casino";

    /// <summary>
    /// At most one processing screen is open; a scene load destroys it with the scene.
    /// </summary>
    static GameObject processingScreen;

    public static void LoadGamePlay()
    {
        SceneManager.LoadScene(sceneGamePlay);
    }

    public static void LoadLevelsMap()
    {
        SceneManager.LoadScene(sceneLevelsMap);
    }

    public static void LoadCasino()
    {
        SceneManager.LoadScene(sceneCasino);
    }

    public static void ShowProcessingScreen()
    {
        if (processingScreen == null)
        {
            processingScreen = UIFactory.MakeWindow(ID_Window.UIWindowProcessing);
        }
    }

    /// <summary>
    /// Callers hide on every outcome, also when nothing is shown, so a missing screen is skipped.
    /// UIWindow's own closing methods are protected, so the screen is destroyed directly.
    /// </summary>
    public static void HideProcessingScreen()
    {
        if (processingScreen != null)
        {
            Object.Destroy(processingScreen);
            processingScreen = null;
        }
    }
}
