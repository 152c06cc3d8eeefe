/*
 * Places a UI aim marker above the pointer, raised by the marker's own width in pixels. In Start
 * it passes that width to GamePlayManager as DeltaManualAim.
 */
using UnityEngine;

public class ManualAim : MonoBehaviour
{
    private RectTransform aimRect;
    private Vector2 pos;
    private float aimPixelSize;

    private void Start()
    {
        aimRect = GetComponent<RectTransform>();
        // Width is the anchor span times the screen width: anchors from 0.45 to 0.55 on a
        // 1000-pixel screen give 100 pixels. It is computed once here, so later screen width
        // changes are not picked up.
        aimPixelSize = (aimRect.anchorMax.x - aimRect.anchorMin.x) * Screen.width;
        GamePlayManager.instance.DeltaManualAim = aimPixelSize;
    }

    private void Update()
    {
        
    }

    public void AimPosition()
    {
        Vector2 pos = Input.mousePosition;
        aimRect.transform.position = new Vector3(pos.x, pos.y + aimPixelSize, 0);
    }

    private float AimPixelSize
    {
        get
        {
            return aimPixelSize;
        }
    }
}
