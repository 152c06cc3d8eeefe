/*
 * Drives a side-scrolling camera. While the pointer is held, LateUpdate pans the camera along x by
 * the drag distance. The pan is clamped so the view stays inside the meta-game bounds or the
 * gameplay bounds, depending on the in-game flag. cameraBounds measures the visible area from the
 * viewport corners and feeds both the pan check and the clamp. ToGame slides to minX before
 * switching the flag and the animator state, ToFactory switches back at once, and SetPaused stops
 * all panning. Awake publishes the static instance and keeps the start position for
 * SetPosNormalized.
 */
using UnityEngine;
using System.Collections;

public sealed class CameraController : MonoBehaviour
{

    public static CameraController instance;

    private static readonly int SHAKE = Animator.StringToHash("Shake");
    private static readonly int TO_GAME = Animator.StringToHash("ToGame");
    private static readonly int TO_FACTORY = Animator.StringToHash("ToFactory");

    [Header("Link To World Object")]
    [SerializeField]
    private Camera m_MainCamera;

    [SerializeField]
    private Animator m_CameraAnimator;

    [Header("Scene Bounds")]
    [SerializeField]
    private Bounds m_MetaGameBounds = new Bounds();

    [SerializeField]
    private Bounds m_GamePlayBounds = new Bounds();

    /// <summary>
    /// Horizontal range used by SetPosNormalized and by the slide in ToGame; the drag clamp uses
    /// the bounds instead.
    /// </summary>
    public float minX, maxX;
    Vector3 m_StartPosition = new Vector3();

    bool m_IsPaused;
    bool m_IsIngame;

    public Camera mainCamera
    {
        get
        {
            return m_MainCamera;
        }
    }

    public Vector3 cameraPosition
    {
        get
        {
            // Falls back to Camera.main when no camera was assigned; the mainCamera getter has no
            // such fallback.
            if (m_MainCamera == null)
            {
                m_MainCamera = Camera.main;
            }
            return m_MainCamera.transform.position;
        }
    }

    public Bounds cameraBounds
    {
        get
        {
            Bounds cameraBounds = new Bounds();
            if (m_MainCamera)
            {
                // Size is the world distance between the bottom-left and top-right viewport
                // corners at the near plane; the z size stays 0 and the centre z is forced to 0.
                float z = m_MainCamera.nearClipPlane;
                Vector3 min = m_MainCamera.ViewportToWorldPoint(new Vector3(0, 0, z));
                Vector3 center = m_MainCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, z));
                Vector3 max = m_MainCamera.ViewportToWorldPoint(new Vector3(1, 1, z));

                center.z = 0f;
                cameraBounds.center = center;

                cameraBounds.size = new Vector3()
                {
                    x = Mathf.Abs(max.x - min.x),
                    y = Mathf.Abs(max.y - min.y)
                };
            }
            return cameraBounds;
        }
    }

    Vector3 m_PrevMousePosition = Vector3.zero;

    void Awake()
    {
        instance = this;
        m_StartPosition = transform.position;
    }

    void LateUpdate()
    {
        if (m_IsPaused)
        {
            return;
        }

        Vector3 mousePosition = Input.mousePosition;
        if (Input.GetMouseButton(0))
        {
            Bounds cameraBounds = this.cameraBounds;
            Bounds worldBounds = m_IsIngame ? m_GamePlayBounds : m_MetaGameBounds;

            // Panning happens only when the view is narrower than the active world bounds, which
            // also keeps the clamp range in ClampPosition non-empty.
            if(cameraBounds.size.x < worldBounds.size.x)
            {
                Vector3 delta = mousePosition - m_PrevMousePosition;
                // On touch devices the first touch's own delta replaces the mouse delta.
                Touch[] touch = Input.touches;

                if (touch.Length > 0)
                {
                    delta = touch[0].deltaPosition;
                }

                Vector3 cameraPosition = transform.position;


                // Shifts the camera's screen point by the drag and maps it back, so offset is the
                // world shift opposite to the drag and the scene follows the finger. For example,
                // a 10 px drag to the right gives a point right of the camera, a negative
                // offset.x, and the camera moves left.
                Vector3 curPosition = m_MainCamera.WorldToScreenPoint(cameraPosition) + delta;
                Vector3 offset = cameraPosition - m_MainCamera.ScreenToWorldPoint(curPosition);

                cameraPosition.x += offset.x;

                transform.position = ClampPosition(cameraBounds, worldBounds, cameraPosition);
            }
        }

        // Stored on every unpaused frame, held or not, so a new drag starts from the last pointer
        // position seen.
        m_PrevMousePosition = mousePosition;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(m_MetaGameBounds.center, m_MetaGameBounds.size);

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(m_GamePlayBounds.center, m_GamePlayBounds.size);

        Bounds camBounds = cameraBounds;
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(camBounds.center, camBounds.size);
    }

    public IEnumerator ToGame()
    {
        // The flag is set only after the slide ends, so the drag clamp keeps using the meta-game
        // bounds during the slide.
        yield return MoveToMinPositionRoutine();

        m_IsIngame = true;
        m_CameraAnimator.SetTrigger(TO_GAME);
    }

    public void ToFactory()
    {
        m_IsIngame = false;
        m_CameraAnimator.SetTrigger(TO_FACTORY);
    }

    public void Shake()
    {
        m_CameraAnimator.SetTrigger(SHAKE);
    }

    public Vector2 ScreenToWorldPoint(Vector2 screenPosition)
    {
        return m_MainCamera.ScreenToWorldPoint(screenPosition);
    }

    public void SetPaused(bool _paused)
    {
        m_IsPaused = _paused;
    }

    public void SetPosNormalized(float pos)
    {
        // Lerp clamps pos to 0..1, so 0 gives minX and 1 gives maxX; y and z come from the
        // position saved in Awake.
        m_StartPosition.x = Mathf.Lerp(minX, maxX, pos);
        transform.position = m_StartPosition;
    }

    IEnumerator MoveToMinPositionRoutine()
    {
        // Covers the whole minX..maxX range in about 30 frames. For example, minX 0 and maxX 15
        // give 0.5 per frame, which is 30 frames from x = 15.
        float step = (maxX - minX) / 30f;
        Vector3 position = transform.position;
        // The exact comparison ends the loop because the clamp pins x to minX once the step would
        // pass it.
        while (position.x != minX)
        {
            position.x += -step;
            position.x = Mathf.Clamp(position.x, minX, maxX);
            transform.position = position;
            yield return null;
        }
    }

    static Vector3 ClampPosition(Bounds cameraBounds, Bounds worldBounds, Vector3 position)
    {
        Vector3 worldMin = worldBounds.min;
        Vector3 worldMax = worldBounds.max;

        Vector3 extents = cameraBounds.extents;
        // Keeps the camera's half-width inside the world edges. For example, world x -10..10 and a
        // view width of 8 limit the centre x to -6..6.
        return new Vector3()
        {
            x = Mathf.Clamp(position.x, worldMin.x + extents.x, worldMax.x - extents.x),
            y = position.y,
            z = position.z
        };
    }
}
