/*
 * Sets how one level button looks in three states. Lock shows the lock image, hides the stars and
 * blocks clicks. Unlock and Select differ only in the background sprite they apply. SetStarsCount
 * then picks a filled or empty sprite for each star.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour
{
    [SerializeField]
    private Sprite spriteEnableStar;
    [SerializeField]
    private Sprite spriteDisabledStar;
    [SerializeField]
    private Sprite spriteUnlockedLevel;
    [SerializeField]
    private Sprite spriteLockedLevel;
    [SerializeField]
    private Sprite spriteSelectedLevel;
    [SerializeField]
    private Image imageLock;
    public Image[] stars;
    public Image targetGrapics;
    public Button targetButton;
    public Text textNumberLevel;
    

    public void Unlock()
    {
        imageLock.enabled = false;
        textNumberLevel.enabled = true;
        targetGrapics.sprite = spriteUnlockedLevel;
        targetButton.interactable = true;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = true;
        }
    }
    /// <summary>
    /// The level number stays visible even when locked. Only the lock icon, the sprite, the
    /// button's interactivity and the stars change.
    /// </summary>
    public void Lock()
    {
        imageLock.enabled = true;
        textNumberLevel.enabled = true;
        targetGrapics.sprite = spriteLockedLevel;
        targetButton.interactable = false;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = false;
        }
    }
    public void Select()
    {
        imageLock.enabled = false;
        textNumberLevel.enabled = true;
        targetGrapics.sprite = spriteSelectedLevel;
        targetButton.interactable = true;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].enabled = true;
        }
    }

    /// <summary>
    /// Only the first three entries of stars are touched. With countOpenedStars of 2, stars 0 and 1
    /// get the enabled sprite and star 2 the disabled one. With 0 or less, all three are empty.
    /// </summary>
    public void SetStarsCount(int countOpenedStars)
    {
        for (int i = 0; i < 3; i++)
        {
            stars[i].sprite = i < countOpenedStars ? spriteEnableStar : spriteDisabledStar;
        }
    }  
}
