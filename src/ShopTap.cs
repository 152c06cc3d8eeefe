using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab of the shop window. Its toggle switches the component on and off; while on, the tab's
/// content (the items under rootContent) is shown, while off it and the tab's additional windows
/// are hidden.
/// </summary>
public abstract class ShopTap : MonoBehaviour
{
    public GameObject prefabItem;
    public Transform rootContent;
    public Toggle toggleTap;
    public GameObject[] additionalWindows;

    protected UIWindowShop manager;
    protected List<GameObject> listItems;
    protected Action actionSort;

    bool isContentVisible;

    public virtual void Init(UIWindowShop _manager)
    {
        manager = _manager;

        // Items wake while created, so the content is active during creation.
        rootContent.gameObject.SetActive(true);
        listItems = InstantiateContentTap();
        rootContent.gameObject.SetActive(isContentVisible);

        if (isContentVisible && actionSort != null)
        {
            actionSort();
        }

        toggleTap.onValueChanged.AddListener(OnChangeToggleTap);
        OnChangeToggleTap(toggleTap.isOn);
    }

    protected abstract List<GameObject> InstantiateContentTap();

    public virtual void UpdateUI()
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            Destroy(listItems[i]);
        }
        listItems = InstantiateContentTap();
    }

    protected virtual void OnEnable()
    {
        isContentVisible = true;

        // Before Init the content does not exist yet; Init shows it.
        if (manager != null)
        {
            rootContent.gameObject.SetActive(true);
            UpdateUI();
            if (actionSort != null)
            {
                actionSort();
            }
        }
    }

    protected virtual void OnDisable()
    {
        isContentVisible = false;
        rootContent.gameObject.SetActive(false);
        SetActiveAdditionalWindows(false);
    }

    void OnChangeToggleTap(bool isOn)
    {
        enabled = isOn;
    }

    protected void SetActiveAdditionalWindows(bool active)
    {
        for (int i = 0; i < additionalWindows.Length; i++)
        {
            additionalWindows[i].SetActive(active);
        }
    }

    public void SetInteractibleUI(bool active)
    {
        for (int i = 0; i < listItems.Count; i++)
        {
            Selectable[] selectables = listItems[i].GetComponentsInChildren<Selectable>(true);
            for (int s = 0; s < selectables.Length; s++)
            {
                selectables[s].interactable = active;
            }
        }

        // Redrawing puts back the controls that the items' own state keeps disabled.
        if (active)
        {
            UpdateUI();
        }
    }

    protected void ExecuteAfterDeley(float delay, Action action)
    {
        StartCoroutine(ProgramExecuteAfterDeley(delay, action));
    }

    IEnumerator ProgramExecuteAfterDeley(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
