/*
 * Base for pop-up windows: an optional camera freeze while enabled, an optional extra close
 * button, alignment to the camera's x, and two ways to close. Both close paths trigger a hide
 * animation and destroy the object half a second of real time later. CallBackHideDestoyWindow runs
 * OnCompleteWork first, and HideAndDestoyWindow does not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWindow : MonoBehaviour
{
    public System.Action OnCompleteWork;

    public bool freezCamMove;
    public bool moveToCamOnStart;

    /// <summary>
    /// Used in bool tests, where Unity's conversion is false when the camera controller is missing
    /// or destroyed.
    /// </summary>
    protected static CameraController cameraController => CameraController.instance;

    public Button alternativeButtonClose;

    protected virtual void OnEnable()
    {
        if (freezCamMove && cameraController)
        {
            CameraController.instance.SetPaused(true);
        }

        if (alternativeButtonClose != null)
        {
            alternativeButtonClose.onClick.AddListener(OnClickAlternativeButtonClose);
        }
    }

    protected virtual void OnDisable()
    {
        if (freezCamMove && cameraController)
        {
            CameraController.instance.SetPaused(false);
        }

        if (alternativeButtonClose != null)
        {
            // Clearing here stops re-enabling from stacking the listener added in OnEnable, but it
            // also removes any other listeners on that button.
            alternativeButtonClose.onClick.RemoveAllListeners();
        }
    }

    protected virtual void Start()
    {
        if (moveToCamOnStart)
        {
            MoveToCam();
        }
    }

    protected virtual void LateUpdate()
    {
        // Repeated each frame, so the camera stays paused while the window is enabled even if
        // other code unpauses it.
        if (freezCamMove && cameraController)
        {
            CameraController.instance.SetPaused(true);
        }
    }

    public void MoveToCam()
    {
        Vector3 position = this.transform.position;
        position.x = cameraController.cameraPosition.x;
        this.transform.position = position;
    }

    public void MoveToCam(float dx)
    {
        Vector3 position = this.transform.position;
        position.x = cameraController.cameraPosition.x + dx;
        this.transform.position = position;
    }

    private void TryHideWindow()
    {
        // Only the first Animator found on the object or its children gets the Hide trigger.
        // Without one, the window just disappears when destroyed.
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
            animator.SetTrigger("Hide");
    }

    protected void DestroyAfterDeleyRealTime(float time = 0.5f)
    {
        StartCoroutine(ProgramDestroyAfterDeleyRealTime(time));
    }

    private IEnumerator ProgramDestroyAfterDeleyRealTime(float time = 0.5f)
    {
        // A real-time wait, so the window is still destroyed while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(time);
        Destroy(this.gameObject);
    }

    protected virtual void HideAndDestoyWindow()
    {
        if (alternativeButtonClose != null)
        {
            alternativeButtonClose.interactable = false;
        }
        TryHideWindow();
        DestroyAfterDeleyRealTime();
    }

    protected virtual void CallBackHideDestoyWindow()
    {
        if (alternativeButtonClose != null)
        {
            alternativeButtonClose.interactable = false;
        }
        if (OnCompleteWork != null)
        { OnCompleteWork(); }
        TryHideWindow();
        DestroyAfterDeleyRealTime();
    }

    protected virtual void OnClickAlternativeButtonClose()
    {
        CallBackHideDestoyWindow();
    }
}
