/*
 * Draws a value as a row of tile sprites, turning on the first count tiles and turning off the
 * rest; the two context-menu test methods apply testint or testfloat in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBarTiles : MonoBehaviour
{
    public Sprite spriteDisabled;
    public Sprite spriteEnabled;

    public Image[] tiles;

    float fillAmount;

    public float FillAmount
    {
        get
        {
            return fillAmount;
        }
        set
        {
            // Truncates the product, so with five tiles a value of 0.5 enables 2 tiles and a value
            // of 1 enables all five.
            SetCountEnabledTiles((int)(value * (tiles.Length)));
            fillAmount = value;
        }
    }

    void Awake()
    {
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].sprite = spriteDisabled;
        }
    }

    public void SetCountEnabledTiles(int count)
    {
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].sprite = i < count ? spriteEnabled : spriteDisabled;
        }
    }
    public int testint;

    [ContextMenu("test1")]
    private void test1()
    {
        SetCountEnabledTiles(testint);
    }
    public float testfloat;

    [ContextMenu("test2")]
    private void test2()
    {
        FillAmount = testfloat;
    }
}
