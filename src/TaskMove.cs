using System.Collections;
using UnityEngine;

/// <summary>
/// Indicator that shows itself, moves to a position in timeMove seconds and hides again.
/// </summary>
public class TaskMove : MonoBehaviour
{
    public SpriteRenderer spriteRender;
    public float timeMove;

    public IEnumerator ProgramMoveToPos(Vector3 targetPosition)
    {
        gameObject.SetActive(true);
        Vector3 startPosition = transform.position;
        float timePassed = 0;

        while (timePassed < timeMove)
        {
            yield return null;
            timePassed += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, targetPosition, timePassed / timeMove);
        }

        transform.position = targetPosition;
        gameObject.SetActive(false);
    }
}
