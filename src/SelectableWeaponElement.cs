/*
 * A weapon cell that shows an icon and a price, plays a click sound when pressed, and can be
 * dimmed into one of three states recorded in lockedState.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableWeaponElement : MonoBehaviour
{
    public Image bg;
    public Image icon;
    public Button button;
    public Text price;
    public Image coinIcon;
    public Image image_lock;

    public Color colorDisabled;

    /// <summary>
    /// Holds 0 after WeaponBrightDown, 1 after DisableWeapon and 2 after DisableWeaponWithPrice;
    /// the first two methods differ only in this value.
    /// </summary>
    [HideInInspector]
    public int lockedState;

    void Awake()
    {
        button.onClick.AddListener(OnClickButton);
    }

    void OnClickButton()
    {
        MusicBox.PlaySoundClick();
    }

    public void Fill(Sprite spriteIcon, int _price)
    {
        icon.sprite = spriteIcon;
        price.text = _price.ToString();
    }

    public void WeaponBrightDown()
    {
        bg.color = colorDisabled;
        icon.color = colorDisabled;

        lockedState = 0;
    }

    public void DisableWeapon()
    {
        bg.color = colorDisabled;
        icon.color = colorDisabled;

        lockedState = 1;
    }

    public void DisableWeaponWithPrice()
    {
        DisableWeapon();

        image_lock.enabled = true;
        coinIcon.enabled = false;
        price.enabled = false;

        lockedState = 2;
    }
}
