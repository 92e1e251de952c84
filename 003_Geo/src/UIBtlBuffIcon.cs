/*
 * Shows the player's active buffs as a row of up to twelve icons at the top left of the battle UI,
 * and pages through them when there are more. Start builds the twelve icon objects and hooks up
 * the touch area. Update moves to the next page every two seconds, and RefreshUI restarts at the
 * first page; both fill the icons through change_show_line from PlayerStatusManager. Touching the
 * row toggles the buff list window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// デバフの一覧アイコン
/// </summary>
public class UIBtlBuffIcon : SingletonMonoBehaviour<UIBtlBuffIcon>, IVisibleHandler
{
    private const string PATH_BUFF_ICONS = "BattleUI/BuffIcons";
    private const string PATH_TOUCH_AREA = "BattleUI/BuffIcons/BuffIconTouchArea";
    private const float SHOW_CHANGE_TIME = 2.0f;
    public const int MAX_LIST_OBJECTS = 12;
    private readonly Vector3 OFFSET_POS = new Vector3(30.0f, -190.0f, 0.0f);

    private GameObject gobj_root;

    private float show_change_time;


    private List<UIBuffIconObject> list_icon_objects = new List<UIBuffIconObject>();

    int num_of_show_row;
    CommonButton touch_area;

    public Vector3 BuffIconStartPos { get { return gobj_root.transform.position; } }

	void Awake()
	{
        this.SetParent("UIBtlManager");

        gobj_root = UIManager.FindChildObject(PATH_BUFF_ICONS);
    }


    void Start()
    {
        if (null != gobj_root)
        {
            Vector3 anchor_pos = UIManager.AnchorPosition(AnchorHoriz.Left, AnchorVert.Top);
            gobj_root.transform.localPosition = anchor_pos + OFFSET_POS;
        }
        {
            GameObject gobj_touch = UIManager.FindChildObject(PATH_TOUCH_AREA);
            touch_area = gobj_touch.GetComponent<CommonButton>();
            touch_area.SetResponse(on_touch_area_event);
        }

        // The icons are created only here, so before Start runs change_show_line has no icons to
        // fill.
        for (int i = 0; MAX_LIST_OBJECTS > i; ++i)
        {
            UIBuffIconObject icon_object = new UIBuffIconObject(gobj_root.transform, i);

            list_icon_objects.Add(icon_object);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Without a PlayerStatusManager the timer does not advance and no paging happens.
        if (!PlayerStatusManager.IsEntity) { return; }

        show_change_time += Time.deltaTime;

        if(SHOW_CHANGE_TIME <= show_change_time)
        {
            num_of_show_row++;
            // The last page index is the buff count divided by 13. With 13 buffs it is 1, so pages
            // 0 and 1 alternate; with 12 or fewer it is 0, and the first page is refilled each
            // time.
            if(num_of_show_row > PlayerStatusManager.Instance.currentActiveBuffCount / (MAX_LIST_OBJECTS + 1))
            {
                num_of_show_row = 0; 
            }

            change_show_line();
            show_change_time = 0.0f;
        }
    }

    public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
    {
        return gobj_root;
    }

    /// <summary>
    /// デバフ情報更新を受けたときに再描画
    /// </summary>
    public void RefreshUI()
    {
        show_change_time = 0.0f;
        num_of_show_row = 0;
        change_show_line();
    }


    /// <summary>
    /// 表示するデバフを切り替える
    /// </summary>
    private void change_show_line()
    {
        if (!PlayerStatusManager.IsEntity) { return; }

        // Page 1 asks for indices 12 to 23. Icons beyond the length of the returned array are
        // hidden, so a partial page shows only its own buffs.
        int start_index = num_of_show_row * MAX_LIST_OBJECTS;
        int end_index = start_index + (list_icon_objects.Count - 1);

        BuffParameter[] params_buff = PlayerStatusManager.Instance.GetBuffParamRange(start_index, end_index);

        for (int obj_index = 0; list_icon_objects.Count > obj_index; ++obj_index)
        {
            UIBuffIconObject icon_object = list_icon_objects[obj_index];

            if(params_buff.Length > obj_index)
            {
                icon_object.SetBuffParam(params_buff[obj_index]);
            }
            else
            {
                icon_object.SetBuffParam(null);
            }
        }
    }


    /// <summary>
    /// タッチエリアがタッチされた
    /// </summary>
    private void on_touch_area_event()
    {
        touch_area.SetResponse(on_touch_area_event);

        // Touches are ignored while a sub menu is open.
        if (SubMenuManager.IsEntity && SubMenuManager.Instance.isOpen) { return; }
        
        UIBtlBuffList.Instance.OnTouchEvent();
    }
}
