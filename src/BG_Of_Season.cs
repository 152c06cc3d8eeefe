using UnityEngine;

/// <summary>
/// Background of the level map: one object per season, only the selected season's one is shown.
/// </summary>
public class BG_Of_Season : MonoBehaviour
{
    [Tooltip("One background per season, by season index")]
    [SerializeField]
    private GameObject[] m_Backgrounds;

    public int SelectedSeasonIndex
    {
        set
        {
            for (int i = 0; i < m_Backgrounds.Length; i++)
            {
                m_Backgrounds[i].SetActive(i == value);
            }
        }
    }
}
