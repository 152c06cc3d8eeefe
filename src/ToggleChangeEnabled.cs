using UnityEngine;
using UnityEngine.UI;

public class ToggleChangeEnabled : MonoBehaviour
{
    public Toggle m_Toggle;

    public Behaviour m_Behaviour;

    public bool inverseEnabled;

    void Start()
    {
        // The listener is added first and the current state applied at once, so the behaviour
        // matches the toggle from the start.
        m_Toggle.onValueChanged.AddListener(UpdateSprite);

        UpdateSprite(m_Toggle.isOn);
    }

    void UpdateSprite(bool newState)
    {
        // With inverseEnabled set, the behaviour is on while the toggle is off.
        m_Behaviour.enabled = inverseEnabled ? !newState : newState;
    }
}
