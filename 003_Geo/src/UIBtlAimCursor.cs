/*
 * Shows and positions the aiming cursor for the camera's aim and zoom states. Awake looks up the
 * base object and places it at the aim position. ChangeActive then maps each camera state to a
 * position and visibility of that base object.
 */
using UnityEngine;

/// <summary>
/// カメラの構え状態の照準周りのUI
/// </summary>
public class UIBtlAimCursor : SingletonMonoBehaviour<UIBtlAimCursor>, IVisibleHandler
{
    private const string PATH_ROOT = "BattleUI/AimCursor";
    private const string PATH_BASE = "BattleUI/AimCursor/base";
    private GameObject gobj_base;

    private RectTransform transform_root;

    private static readonly Vector2 AIM_POSITION = new Vector2(0.0f, -20.0f);
    private static readonly Vector2 ZOOM_POSITION = new Vector2(0.0f, 0.0f);

    /// <summary>
    /// Reflects the base object, not the AimCursor root that is handed to the visible handler.
    /// </summary>
    public bool isShow { get { return gobj_base.activeSelf; } }

    void Awake()
    {
        // UIBtlManager配下に変更
        this.SetParent("UIBtlManager");

        gobj_base = UIManager.FindChildObject(PATH_BASE);
        transform_root = gobj_base.GetComponent<RectTransform>();

        transform_root.anchoredPosition = AIM_POSITION;
    }

    public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
    {
        return UIManager.FindChildObject(PATH_ROOT);
    }

    /// <summary>
    /// Aim puts the cursor 20 units below centre, both zoom states centre it, and Normal or any
    /// other state hides it.
    /// </summary>
    public void ChangeActive(CameraState _camera_state)
    {
        switch(_camera_state)
        {
            case CameraState.Aim:
                transform_root.anchoredPosition = AIM_POSITION;
                this.show();
                break;
            case CameraState.Zoom1:
            case CameraState.Zoom2:
                transform_root.anchoredPosition = ZOOM_POSITION;
                this.show();
                break;
            case CameraState.Normal:
            default:
                this.Hide();
                break;
        }
    }

    private void show()
    {
        if (!gobj_base.activeSelf)
        {
            gobj_base.SetActive(true);
        }
    }

    public void Hide()
    {
        gobj_base.SetActive(false);
    }
}
