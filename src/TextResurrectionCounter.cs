/*
 * Shows the saved resurrection count in a Text, drawing it once in Start and then subscribing so
 * later changes redraw it until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextResurrectionCounter : MonoBehaviour
{
    public Text text;

    void OnDestroy()
    {
        UserSaves.instance.OnResurrectionChanged -= OnCountChanged;
    }

    void Start()
    {
        UpdateCount();
        UserSaves.instance.OnResurrectionChanged += OnCountChanged;
    }

    void OnCountChanged()
    {
        UpdateCount();
    }

    void UpdateCount()
    {
        text.text = UserSaves.instance.CountResurrection.ToString();
    }

}
