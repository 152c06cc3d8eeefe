/*
 * Drives the shop panel for the selected weapon slot. The take-off button removes the saved
 * placement, destroys the placed weapon object and resets this panel to its empty layout.
 * CleanUISlot and ShowUISlot switch the panel between its empty and filled layouts. After a
 * removal, the play button is enabled only while at least one placed weapon remains.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveWeaponSlot : MonoBehaviour
{
    public Text nameSlot;
    public Text nameWeapon;
    public Text upgradeCost;
    public Image veaponImage;
    public Image bgVeaponImage;
    public Button buttonTakeOff;
    public Button buttonUpdate;
    public Image barDamage;    
    public Image barNextDamage;
    public Image barRadius;    
    public Image barNextRadius;
    public UIBarTiles barGrade;

    public Text textDamage;
    public Text textRadius;

    public GameObject bgBarDamage;
    public GameObject bgBarRadious;

    // Use this for initialization
    public void Start()
    {
        // Only the take-off button is wired here; the upgrade button is just shown or hidden by
        // this class.
        buttonTakeOff.onClick.AddListener(TakeOffWeapon);
    }

    public void TakeOffWeapon()
    {
        MusicBox.PlaySoundClick();

        // The slot is read from the shop window's shared current selection rather than from this
        // panel, so this acts on whichever slot was selected last.
        var slot = UIWindowShop.instance.currentWeaponSlot;
        slot.isContainsWeapon = false;
        slot.button.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        // The save entry is removed before the count check below, so that check sees the count
        // after removal.
        UserSaves.instance.RemoveInstancedWeapon(slot.instancedWeaponID, slot.id);
        ResourcesLoader.instance.ClearWeaponLoaded();
        // Destroy is delayed until after the current Update loop; the reference is cleared below
        // so the slot no longer points at the destroyed object.
        Destroy(slot.instancedWeapon);
        slot.rectGlow.SetActive(false);
        CleanUISlot();
        slot.instancedWeapon = null;

        // Example: taking off the only placed weapon leaves a count of 0, so play is disabled and
        // the warning is shown.
        if (UserSaves.instance.CountInstancedWeapon > 0)
        {
            UIMetaGame.instance.buttonPlay.interactable = true;
            UIMetaGame.instance.textWarning.enabled = false;
        }
        else
        {
            UIMetaGame.instance.textWarning.enabled = true;
            UIMetaGame.instance.buttonPlay.interactable = false;
        }

        UIWindowShop.instance.weaponTap.UpdateUI();
    }

    public void CleanUISlot()
    {
        // The id is set first so that ApplyTextToUI on the next line shows the empty-slot label.
        nameWeapon.GetComponent<TranslatableUIText>().id = "id_slotIsClean";
        nameWeapon.GetComponent<TranslatableUIText>().ApplyTextToUI();
        // In the empty layout the name label is centred and given a fixed size, while ShowUISlot
        // moves it to an offset and zeroes its size delta.
        nameWeapon.transform.localPosition = new Vector3(0f, 0f, 0f);
        nameWeapon.GetComponent<RectTransform>().sizeDelta = new Vector2(26f, 140f);
        veaponImage.enabled = false;
        bgVeaponImage.enabled = false;
        // Fills are zeroed as well as hidden, so old values don't appear if the bars are shown
        // again before they are refilled.
        barDamage.fillAmount = 0f;
        barNextDamage.fillAmount = 0f;
        barRadius.fillAmount = 0f;
        barNextRadius.fillAmount = 0f;
        barDamage.gameObject.SetActive(false);
        barNextDamage.gameObject.SetActive(false);
        textDamage.gameObject.SetActive(false);
        barRadius.gameObject.SetActive(false);
        barNextRadius.gameObject.SetActive(false);
        textRadius.gameObject.SetActive(false);
        bgBarDamage.SetActive(false);
        bgBarRadious.SetActive(false);
        buttonTakeOff.gameObject.SetActive(false);
        buttonUpdate.gameObject.SetActive(false);
        barGrade.gameObject.SetActive(false);
    }
    public void ShowUISlot()
    {
        // Only layout and visibility are restored here; texts, images and bar fills are left as
        // they are, so the caller must fill them.
        nameWeapon.transform.localPosition = new Vector3(75f, 75f, 0f);
        nameWeapon.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
        veaponImage.enabled = true;
        bgVeaponImage.enabled = true;
        barDamage.gameObject.SetActive(true);
        barNextDamage.gameObject.SetActive(true);
        textDamage.gameObject.SetActive(true);
        barRadius.gameObject.SetActive(true);
        barNextRadius.gameObject.SetActive(true);
        textRadius.gameObject.SetActive(true);
        bgBarDamage.SetActive(true);
        bgBarRadious.SetActive(true);
        buttonTakeOff.gameObject.SetActive(true);
        buttonUpdate.gameObject.SetActive(true);
        barGrade.gameObject.SetActive(true);
    }
}
