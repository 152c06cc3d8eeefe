/*
 * Switches an Image between two sprites, and sets the optional animator's IsOn flag, to follow the
 * Toggle on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleChangeImage : MonoBehaviour
{
    public Sprite spriteEnabledToggle;
    public Sprite spriteDisabledToggle;

    public Toggle m_Toggle;

    public Image m_Grapics;

    public Animator m_Animator;

    void Awake()
    {
        // Replaces any inspector-assigned toggle with the one on this object; the sprite is set
        // here, but change events are only listened to from Start.
        m_Toggle = GetComponent<Toggle>();

        UpdateSprite(m_Toggle.isOn);
    }

    void Start()
    {
        m_Toggle.onValueChanged.AddListener(UpdateSprite);
    }

    void UpdateSprite(bool newState)
    {
        m_Grapics.sprite = newState ? spriteEnabledToggle : spriteDisabledToggle;

        if (m_Animator != null)
        {
            m_Animator.SetBool("IsOn", newState);
        }
    }
}
