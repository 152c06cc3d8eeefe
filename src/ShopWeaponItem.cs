/*
 * A shop card for a weapon or spell that holds references to its buttons, damage and radius bars,
 * icons and texts, and exposes a priority used as a sort key. Every LateUpdate it compares its
 * world rect with its grandparent's rect and activates the layout container only while the two
 * overlap, switching it only when that result changes. SetCountItems and SetLevelForUnlock feed
 * priority, and countItems also decides whether SpellDragController allows a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

    public class ShopWeaponItem : MonoBehaviour {

        const string idDescriptionForUnlock = "NeedUpgradeShop";

        public Button buttonBuy;
        public Animator animatorBuyWeapon;
        public Button buttonAdd;
        public Button buttonGetWeapon;
        public Button buttonGetSpellInBatte;
        public int levelShopForUnlockThis;
        public Animator animatorGetWeapon;
        [HideInInspector]
        public Image imageButtonBuy;

        public Image bgBarDamage;
        public Image barNextDamage;
        public Image barDamage;
        public Text textDamage;
        public Image iconBarDamage;

        public Image bgBarRadius;
        public Image barRadius;
        public Image barNextRadius;
        public Text textRadius;
        public Image iconBarRadius;

        public Image imageIcon;
        public Image imageLock;
        public Image imageBGIcon;
        public Image imageBGItem;
        public Image imageCoinOnButton;

        public Text priceButtonBuy;
        public Text textCountSpells;
        public Text textName;
        public Text textPriceForAdd;
        public Text textOnButtonBuy;
        public Text textDescriptionForUnlock;
        public UIBarTiles barGrade;

        /// <summary>
        /// Adds 0, 100, 200 or 300 to the unlock level depending on state. With level 3:
        /// description hidden and items owned gives 3, hidden with none gives 103, description
        /// shown with items gives 203, and shown with none gives 303. A negative count matches no
        /// branch and returns the bare level.
        /// </summary>
        public int priority{
            get{
                if(!textDescriptionForUnlock.enabled && countItems == 0)
                {
                    return levelShopForUnlockThis + 100;
                }
                if(textDescriptionForUnlock.enabled && countItems > 0)
                {
                    return levelShopForUnlockThis + 200;
                }
                if(textDescriptionForUnlock.enabled && countItems == 0)
                {
                    return levelShopForUnlockThis + 300;
                }

                return levelShopForUnlockThis;
            }
        }

        [HideInInspector]
        public int countItems;
        [HideInInspector]
        public bool isLocked;

        public int indexTypeItem;
        public int indexTypeItemForUnlickThis;

        [SerializeField] GameObject m_LayoutContainer;

        RectTransform m_RectTransform;

         RectTransform m_ParentRectTransform;
        /// <summary>
        /// Starts true, so the first check in Awake changes the container only if the card begins
        /// outside the grandparent's rect.
        /// </summary>
        bool m_IsVisible = true;

        void Awake()
        {
            // The explicit cast requires the buy button's target graphic to be an Image; any other
            // graphic throws InvalidCastException.
            imageButtonBuy = (Image)buttonBuy.targetGraphic;
            m_RectTransform = GetComponent<RectTransform>();
            // Expects the card to sit two levels below the rect it is tested against.
            m_ParentRectTransform = transform.parent.parent.GetComponent<RectTransform>();
            UpdateVisibleState();
        }

        void LateUpdate()
        {
            UpdateVisibleState();
        }

        void UpdateVisibleState()
        {
            var itemRect = m_RectTransform.GetWorldRect();
            var viewportRect = m_ParentRectTransform.GetWorldRect();

            var visible = itemRect.Overlaps(viewportRect);
            if (m_IsVisible != visible)
            {
                m_IsVisible = visible;
                m_LayoutContainer.SetActive(m_IsVisible);
            }
        }

        public void SetItemColor(Color colorIcon, Color colorBgIcon, Color colorBGItem)
        {
            imageIcon.color = colorIcon;
            imageBGIcon.color = colorBgIcon;
            imageBGItem.color = colorBGItem;
        }

        public void SetItemColor(Color color)
        {
            imageIcon.color = color;
            imageBGIcon.color = color;
            imageBGItem.color = color;
        }

        public void SetCountItems(int count)
        {
            countItems = count;
            textCountSpells.text = count.ToString();
        }

        public void SetLevelForUnlock(int number)
        {
            levelShopForUnlockThis = number;
            // The localized text is a format string whose {0} placeholder receives the level
            // number.
            textDescriptionForUnlock.text = string.Format(LocalizationFacade.GetTextById(idDescriptionForUnlock), number);
        }

        public void SetDamageBarLocPos(Vector3 pos)
        {
            bgBarDamage.transform.localPosition = pos;
        }

        public void SetRadiusBarLocPos(Vector3 pos)
        {
            bgBarRadius.transform.localPosition = pos;
        }
    }
