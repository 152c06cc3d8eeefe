/*
 * Sets a random sprite from the list once, in Awake, ahead of default-order scripts; an empty list
 * leaves the sprite unchanged.
 */
using UnityEngine;

[DefaultExecutionOrder(-50)]
[RequireComponent(typeof(SpriteRenderer))]
public class RandomSprite : MonoBehaviour
{
    public Sprite[] srites;

    private void Awake()
    {
        if (srites.Length > 0)
        {
            // The int overload excludes its upper bound, so the index runs from 0 to Length-1.
            GetComponent<SpriteRenderer>().sprite = srites[Random.Range(0, srites.Length)];
        }
    }
}
