using UnityEngine;

/// <summary>
/// Scene behaviour of the game; the scripts use it only for the inherited Object.Instantiate.
/// </summary>
public class GameManager : MonoBehaviour
{
}
