/*
 * Runs the sliding window that lists the player's active buffs with their names, texts and
 * remaining-time gauges. Start wraps each reusable scroll item in a BuffListObject keyed by the
 * item's name. When an item needs content, the scroll calls on_scroll_used_event with a data
 * number and item name, and the matching buff is loaded into that row. OnTouchEvent toggles the
 * window. While the window is shown, Update refreshes the row gauges and hides the window once no
 * buffs remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバフの一覧
/// </summary>
public class UIBtlBuffList : SingletonMonoBehaviour<UIBtlBuffList>, IVisibleHandler
{
    private const string PATH_BUFF_LIST = "BattleUI/BuffList";
    private const string PATH_TOUCH_CASTER = "BattleUI/BuffList/BuffWindow/Mask/BuffListFlickCaster";
    private const string PATH_SCROLL_VIEW = "BattleUI/BuffList/BuffWindow/Mask/ScrollView";
    private const string PATH_WINDOW = "BattleUI/BuffList/BuffWindow";

    public const float ITEM_STACK_BASE_SIZE = 72.0f;
    public const float ITEM_STACK_MAIN_SIZE = 56.0f;

    private readonly Vector2 SHOW_POS = new Vector2(-118.0f, 18.0f);
    private Vector2 hide_window_pos;
    private GameObject gobj_root;

    private Dictionary<string, BuffListObject> buff_object_dict = new Dictionary<string, BuffListObject>();

    PopUpWindow window;

    ItemReuseScroll item_scroll;

    public bool isShow { get; private set; }

    void Awake()
    {
        // UIBtlManager配下に変更
        this.SetParent("UIBtlManager");

        gobj_root = UIManager.FindChildObject(PATH_BUFF_LIST);
    }

    void Start()
    {
        gobj_root.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        {
            GameObject gobj_window = UIManager.FindChildObject(PATH_WINDOW);
            window = gobj_window.GetComponentWithAdd<PopUpWindow>();

            RectTransform window_transform = gobj_window.GetComponent<RectTransform>();
            // The window is first placed at the buff icons' world position. Its anchored position
            // there becomes the hidden position it slides from and back to.
            window_transform.position = UIBtlBuffIcon.Instance.BuffIconStartPos;

            hide_window_pos = window_transform.anchoredPosition;
        }
        {
            GameObject gobj_scroll = UIManager.FindChildObject(PATH_SCROLL_VIEW);
            item_scroll = gobj_scroll.GetComponent<ItemReuseScroll>();
            item_scroll.RegisterEvent(on_scroll_used_event);
        }
        {
            GameObject gobj_caster = UIManager.FindChildObject(PATH_TOUCH_CASTER);
            UIManager.Instance.AddButton(gobj_caster);
        }

        // Scroll item names must be unique, since Dictionary.Add throws on a repeated key.
        foreach(GameObject gobj_child in item_scroll.arrayItemObjects)
        {
            BuffListObject buff_list_object = new BuffListObject(gobj_child);
            buff_list_object.SetBuff(null);

            this.buff_object_dict.Add(gobj_child.name, buff_list_object);
        }
    }

    /// <summary>
    /// ゲーム開始時初期化
    /// </summary>
    public void InitalizeField3D()
    {
        window.HideImmediately();
        isShow = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!PlayerStatusManager.IsEntity) { return; }

        if (isShow)
        {
            // Hiding starts here, but the gauges below are still updated for this frame.
            if(PlayerStatusManager.Instance.currentActiveBuffCount <= 0)
            {
                this.hide();
            }

            Dictionary<string, BuffListObject>.Enumerator enumerator = this.buff_object_dict.GetEnumerator();

            while(enumerator.MoveNext())
            {
                enumerator.Current.Value.UpdateGauge();
            }
        }
    }

    private void show()
    {
        if (!PlayerStatusManager.IsEntity) { return; }
        // With no active buff the window does not open.
        if(0 >= PlayerStatusManager.Instance.currentActiveBuffCount)
        {
            return;
        }

        // Resets the scroll to the first data item before sliding in. Opening the list also closes
        // the big minimap.
        item_scroll.ForceDataSelect(0);

        window.SetTranslate(hide_window_pos, SHOW_POS, InterpolationType.Cosine);
        window.Show();
        isShow = true;

        UIBtlMinimap.Instance.TryCloseBigmap();
    }
    private void hide()
    {
        window.SetTranslate(SHOW_POS, hide_window_pos, InterpolationType.Cosine);
        window.Hide();
        isShow = false;
    }

    /// <summary>
    /// デバフリストを閉じれたら
    /// </summary>
    public void TryClose()
    {
        if(isShow)
        {
            hide();
        }
    }

    /// <summary>
    /// デバフアイコンクリックされて
    /// </summary>
    public void OnTouchEvent()
    {
        if (isShow)
        {
            this.hide();
        }
        else
        {
            this.show();
        }
    }

    public GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _type)
    {
        return this.gobj_root;
    }

    /// <summary>
    /// 状態変化時に再描画を行う
    /// </summary>
    public void RefreshBuffList()
    {
        if (!PlayerStatusManager.IsEntity) { return; }
        // The scroll's data size is updated even while the window is hidden; the visible rows are
        // refreshed only when it is shown.
        item_scroll.SetDataSize(PlayerStatusManager.Instance.currentActiveBuffCount);

        if (isShow && gobj_root.activeInHierarchy)
        {
            item_scroll.Refresh();
        }
    }

    /// <summary>
    /// The data number is resolved through PlayerStatusManager's start-time lookup. An unknown
    /// number or item name leaves the row unchanged.
    /// </summary>
    private void on_scroll_used_event(int _data_number, string _obj_name)
    {
        if (!PlayerStatusManager.IsEntity) { return; }
        BuffParameter buff_param = PlayerStatusManager.Instance.GetBuffParamWithStartTimeNum(_data_number);

        if(buff_param == null)
        {
            return;
        }


        BuffListObject buff_list_objcet;
        if(!buff_object_dict.TryGetValue(_obj_name, out buff_list_objcet))
        {
            return;
        }

        buff_list_objcet.SetBuff(buff_param);
    }
}
