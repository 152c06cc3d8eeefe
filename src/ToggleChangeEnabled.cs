/*
 * Enables or disables a Behaviour to match a Toggle, or does the opposite when inverseEnabled is
 * set, so an inverse link disables the Behaviour while the toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleChangeEnabled : MonoBehaviour
{
    public Toggle m_Toggle;

    public Behaviour m_Behaviour;

    public bool inverseEnabled;

    void Start()
    {
        m_Toggle.onValueChanged.AddListener(UpdateEnabled);

        UpdateEnabled(m_Toggle.isOn);
    }

    void UpdateEnabled(bool newState)
    {
        m_Behaviour.enabled = inverseEnabled ? !newState : newState;
    }
}
