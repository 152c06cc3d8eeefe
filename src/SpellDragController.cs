/*
 * Lets the player drag an item from a shop card onto a SpellSlot. Beginning a drag shows a sprite
 * copy of the card's icon, each drag step moves it to the pointer's world position, and ending the
 * drag hides it and passes the item's type index to the first hovered object that carries a
 * SpellSlot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

    public class SpellDragController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public SpriteRenderer dragItem;
        public ShopWeaponItem item;

        /// <summary>
        /// A drag is allowed when the card has items or is not locked; each drag callback checks
        /// this condition again.
        /// </summary>
        bool isPossibleDragToSlot { get { return item.countItems > 0 || !item.isLocked; } }

        void Awake()
        {
            dragItem.gameObject.SetActive(false);
        }

        void Start()
        {
            dragItem.sprite = item.imageIcon.sprite;
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            if (!isPossibleDragToSlot)
            {
                return;
            }

            dragItem.gameObject.SetActive(true);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (!isPossibleDragToSlot)
            {
                return;
            }

            dragItem.transform.position = CameraController.instance.ScreenToWorldPoint(eventData.position);
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (!isPossibleDragToSlot)
            {
                return;
            }

            dragItem.gameObject.SetActive(false);

            // Only the first SpellSlot found among the hovered objects receives the drop; if none
            // is found, nothing happens.
            for (int i = 0; i < eventData.hovered.Count; i++)
            {
                var slot = eventData.hovered[i].GetComponent<SpellSlot>();

                if (slot != null)
                {
                    slot.OnDropSpellIntoSlot(item.indexTypeItem);
                    break;
                }
            }
        }
    }
