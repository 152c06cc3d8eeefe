/*
 * Connects the main menu buttons to the level map, settings and shop, and asks for confirmation
 * before quitting on Escape.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : MonoBehaviour
{
    #region SERIALIZE
    public Button buttonPlay;
    public Button buttonShop;
    public Button buttonSetting;
    #endregion

    private const string idQuitQuestion = "QuitQuestion";

    private void Start()
    {
        buttonPlay.onClick.AddListener(() =>
            {

                GeneralManager.LoadLevelsMap();
            });

        buttonSetting.onClick.AddListener(() => {
            UIFactory.MakeWindow(ID_Window.WindowSetting, () => { });
        });

        buttonShop.onClick.AddListener(() => {
            UIFactory.MakeWindow(ID_Window.UIWindowShop, () => { });
        });
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) == true)
        {
            // Disabling the component stops Update, so further Escape presses cannot stack confirm
            // windows until the player answers.
            enabled = false;
            // The window's completion callback is the confirmed path and quits; re-enabling
            // matters where Application.Quit does nothing, such as in the editor.
            GameObject newWindow = UIFactory.MakeWindow(ID_Window.UIWindowConfirm, () =>
            {
                Debug.Log("Quit from Application executed");
                Application.Quit();
                enabled = true;
            });

            UIWindowConfirm uiConfirm = newWindow.GetComponent<UIWindowConfirm>();
            uiConfirm.textMessage.text = LocalizationFacade.GetTextById(idQuitQuestion);
            // Cancelling re-enables the menu through OnWindowConfirmClickNot.
            uiConfirm.OnClickNot += OnWindowConfirmClickNot;
        }
    }

    private void OnWindowConfirmClickNot()
    {
        Debug.Log("Quit from Application canceled");
        enabled = true;
    }
}
