/*
 * A floating virtual stick. Update claims the first finger that touches down on the left half of
 * the screen and remembers where it landed. Each frame it turns that finger's offset from that
 * point into stickVector. The finger is released on Ended or Canceled, or when
 * SetControllActive(false) is called. While inactive, Update does nothing and stickVector stays
 * zero.
 */
using UnityEngine;

/// <summary>
/// 移動用の仮想スティック. 画面左半分に触れた指を基点に、指のずれを -1～1 の入力にする.
/// </summary>
public class UIVirtualStick : SingletonMonoBehaviour<UIVirtualStick>, IVisibleHandler
{
    private const string PATH_ROOT = "BattleUI/VirtualStick";
    private const string PATH_BASE = "BattleUI/VirtualStick/base";

    /// <summary>
    /// 入力が最大になる指のずれ(画面座標).
    /// </summary>
    private const float STICK_RADIUS = 100.0f;

    public const int INVALID_FINGER_ID = -1;

    private GameObject gobj_root;
    private RectTransform base_rect;
    private bool is_controll_active = true;
    private Vector2 touch_base_position;

    /// <summary>
    /// スティックを操作している指の ID(操作していなければ INVALID_FINGER_ID).
    /// </summary>
    public int curFingerId { get; private set; }

    /// <summary>
    /// スティックの入力(x:右, y:上, 長さは最大1).
    /// </summary>
    public Vector2 stickVector { get; private set; }

    void Awake()
    {
        // UIBtlManager配下に変更
        this.SetParent("UIBtlManager");

        curFingerId = INVALID_FINGER_ID;
        gobj_root = UIManager.FindChildObject(PATH_ROOT);
        GameObject gobj_base = UIManager.FindChildObject(PATH_BASE);
        if (null != gobj_base)
        {
            base_rect = gobj_base.GetComponent<RectTransform>();
        }
    }

    public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
    {
        return gobj_root;
    }

    /// <summary>
    /// 操作の受付を切り替える. 止めた時は入力を離したことにする.
    /// </summary>
    public void SetControllActive(bool _is_active)
    {
        is_controll_active = _is_active;
        if (!_is_active)
        {
            release();
        }
    }

    /// <summary>
    /// スティックの土台の位置.
    /// </summary>
    public Vector2 GetBaseWorldPosition()
    {
        if (null == base_rect)
        {
            return Vector2.zero;
        }
        // Only base_rect's world position is returned, with z dropped. The stick input itself is
        // measured from touch_base_position, not from this rect.
        return base_rect.position;
    }

    void Update()
    {
        if (!is_controll_active)
        {
            return;
        }

        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            // While no finger owns the stick, touches in other phases or on the right half are
            // skipped. Once a finger is claimed, later touches in the same loop are checked
            // against it.
            if (curFingerId == INVALID_FINGER_ID)
            {
                // 画面左半分で触れ始めた指をスティックに割り当てる
                if (touch.phase == TouchPhase.Began && touch.position.x < Screen.width * 0.5f)
                {
                    curFingerId = touch.fingerId;
                    touch_base_position = touch.position;
                    stickVector = Vector2.zero;
                }
                continue;
            }

            // Other fingers are ignored while one finger owns the stick.
            if (touch.fingerId != curFingerId)
            {
                continue;
            }

            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                release();
                continue;
            }
            // The offset is divided by STICK_RADIUS and clamped to length 1. Example: a move of
            // (60, 80) gives (0.6, 0.8), and a move of (150, 0) gives (1.5, 0), clamped to (1, 0).
            stickVector = Vector2.ClampMagnitude((touch.position - touch_base_position) / STICK_RADIUS, 1.0f);
        }
    }

    private void release()
    {
        curFingerId = INVALID_FINGER_ID;
        stickVector = Vector2.zero;
    }
}
