/*
 * Adapts a reusable scroll list to a list of slot icon parameters: a fixed pool of item objects,
 * keyed by GameObject name, displays whichever data index the scroll assigns to each one. The
 * scroll calls on_scroll_update_event to bind an entry to an object, and the radio button reports
 * select, play and stop by object name. The class remembers the selected parameter, so when a
 * recycled object is rebound, its selection and text colour follow the data rather than the
 * object. SetParameterList replaces the data and clears the selection; a null or empty array falls
 * back to the no-item state, which reports null to the select callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// コントローラーの押下状態変化をする為のスクロールリスト
/// ※主にUnityの機能で使いづらいものを調整する為
/// </summary>
public class SlotScrollItemList
{
    /// <summary>
    /// 選択イベント
    /// </summary>
    /// <param name="_parameter">パラメーター</param>
    public delegate void CallbackEvent(SlotIconParameter _parameter);

    /// <summary>
    /// Initialised here so set_none_item can clear it while the constructor is still running.
    /// </summary>
    private List<SlotIconParameter> list_slot_parameter = new List<SlotIconParameter>();       //!< スロットのパラメーター
    /// <summary>
    /// Built once in init_slot_object from the scroll's item objects; when names repeat, the first
    /// object wins.
    /// </summary>
    private Dictionary<string, SlotListObject> dic_slot_object;                                 //!< スロットのオブジェクト
    private ItemReuseRadioBlinkAlphaButton radio_button;                                        //!< ボタンのリピートリスト
    /// <summary>
    /// Assigned only if the constructor reaches the step after the scroll bar check, so an early
    /// return leaves it at 0.
    /// </summary>
    private readonly int scrollbar_show_button_count;                                           //!< スクロールバーを表示するボタン数
    private ItemReuseScroll item_scroll;                                                        //!< アイテムのスクロールリスト
    private ItemReuseScrollBar scroll_bar;                                                      //!< スクロールバー
    private SlotIconParameter select_slot_icon_param;                                           //!< 選択しているスロットのパラメータ
    private CallbackEvent callback_select_event;                                                //!< 選択イベント

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_item_scroll">アイテムのスクロール</param>
    /// <param name="_scroll_bar">スクロールバー</param>
    /// <param name="_scroll_bar_show_button_count">表示に最低限必要なボタンの数</param>
    public SlotScrollItemList(ItemReuseScroll _item_scroll, ItemReuseScrollBar _scroll_bar, int _scroll_bar_show_button_count)
    {
        item_scroll = _item_scroll;
        // Registers the binding callback through which the scroll fills item objects with data as
        // it scrolls.
        item_scroll.RegisterEvent(on_scroll_update_event);
        if(null == item_scroll) {
            return;
        }

        if(null == _scroll_bar) {
            return;
        }
        scroll_bar = _scroll_bar;
        scrollbar_show_button_count = _scroll_bar_show_button_count;

        ContentSizeFitter csf = item_scroll.gameObject.GetComponentWithAdd<ContentSizeFitter>();
        // PreferredSize on both axes makes the content object take its children's preferred size.
        csf.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        csf.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        radio_button = item_scroll.GetComponent<ItemReuseRadioBlinkAlphaButton>();
        if(null == radio_button) {
            return;
        }
        // All three callbacks receive the pressed object's name and look it up in dic_slot_object.
        radio_button.SetCallbackEvent(CallbackButtonType.Select, on_button_select_event);
        radio_button.SetCallbackEvent(CallbackButtonType.Play, on_button_play_event);
        radio_button.SetCallbackEvent(CallbackButtonType.Stop, on_button_stop_event);

        init_slot_object();
        // Runs after the dictionary is built; callback_select_event is still null at this point,
        // so the null report inside set_none_item does nothing yet.
        set_none_item();
    }

    /// <summary>
    /// スロットリストのオブジェクトを初期化
    /// </summary>
    private void init_slot_object()
    {
        dic_slot_object = new Dictionary<string, SlotListObject>();

        GameObject[] array_gameobj = item_scroll.arrayItemObjects;
        if(array_gameobj == null) {
            return;
        }

        for (int i = 0; i < array_gameobj.Length; ++i) {
            GameObject game_object = array_gameobj[i];
            if (dic_slot_object.ContainsKey(game_object.name)) {
                continue;   // 既に作成済み
            }

            SlotListObject slot_object = new SlotListObject(game_object);
            dic_slot_object.Add(game_object.name, slot_object);
        }
    }

    /// <summary>
    /// ボタンの再生イベント
    /// </summary>
    /// <param name="_button_name">呼び出し元のボタン名</param>
    private void on_button_play_event(string _button_name)
    {
        SlotListObject object_list = null;
        if (!dic_slot_object.TryGetValue(_button_name, out object_list)) {
            return;
        }

        // Play highlights the object's text and stop turns it back, so the text colour follows the
        // button's blink state.
        object_list.ColorChangeText(true);
    }

    /// <summary>
    /// ボタンの停止イベント
    /// </summary>
    /// <param name="_button_name">呼び出し元のボタン名</param>
    private void on_button_stop_event(string _button_name)
    {
        SlotListObject object_list = null;
        if (!dic_slot_object.TryGetValue(_button_name, out object_list)) {
            return;
        }

        object_list.ColorChangeText(false);
    }

    /// <summary>
    /// ボタンで選択された時のイベント
    /// </summary>
    /// <param name="_button_name">呼び出し元のボタン名</param>
    private void on_button_select_event(string _button_name)
    {
        SlotListObject object_list = null;
        if(!dic_slot_object.TryGetValue(_button_name, out object_list)) {
            return;
        }

        // Stored so on_scroll_update_event can recognise this parameter, compared with ==, after
        // the object showing it has been recycled.
        select_slot_icon_param = object_list.slotIconParameter;
        if(callback_select_event != null) {
            callback_select_event(object_list.slotIconParameter);
        }
    }

    /// <summary>
    /// スクロールされたときのイベント
    /// スクロールリストの更新
    /// </summary>
    /// <param name="_data_number">更新する場所のデータ</param>
    /// <param name="_obj_name">更新するオブジェクト名</param>
    private void on_scroll_update_event(int _data_number, string _obj_name)
    {
        // Indexes beyond the current data, e.g. any index while the list is empty, are not bound.
        if (_data_number < 0 || _data_number >= list_slot_parameter.Count) {
            return;
        }

        SlotListObject object_list = null;
        if(!dic_slot_object.TryGetValue(_obj_name, out object_list)) {
            return;
        }

        // パラメーター更新
        SlotIconParameter parameter = list_slot_parameter[_data_number];
        object_list.SetIconParameter(parameter);

        // Re-applies selection by data, not by object: the object now showing the selected
        // parameter is selected immediately, and every other object has its selection and
        // highlight cleared, because a recycled object may still carry the state of an earlier
        // entry.
        if(select_slot_icon_param != null) {
            if (parameter == select_slot_icon_param) {
                radio_button.SelectImmediate(_obj_name);    // 選択しているアイテムなら
            } else {
                radio_button.DeselectImmediate(_obj_name);  // 未選択アイテムなら
                object_list.ColorChangeText(false);
            }
        } else {
            object_list.ColorChangeText(false);
        }
    }

    /// <summary>
    /// 選択イベントのセット
    /// </summary>
    /// <param name="_callback_select_event">選択したときのイベント</param>
    public void SetSelectEvent(CallbackEvent _callback_select_event)
    {
        callback_select_event = _callback_select_event;
    }

    /// <summary>
    /// スロットリストのセット
    /// </summary>
    /// <param name="_array_parameters">スロットパラメーター</param>
    public void SetParameterList(SlotIconParameter[] _array_parameters)
    {
        if(_array_parameters == null || _array_parameters.Length <= 0) {
            set_none_item();
            return;
        }

        list_slot_parameter = new List<SlotIconParameter>(_array_parameters);

        // Example: with a threshold of 4, five entries show the bar and four hide it.
        bool scrollbar_visible = (list_slot_parameter.Count > scrollbar_show_button_count) ? true : false;
        scroll_bar.SetVisible(scrollbar_visible);

        item_scroll.SetDataSize(list_slot_parameter.Count);
        // The scroll is sized and moved to the first entry before the selection is cleared, and
        // this path does not call the select callback.
        item_scroll.ForceDataSelect(0);

        select_slot_icon_param = null;
        radio_button.DeselectImmediateAll();
    }

    /// <summary>
    /// アイテムがない状態を作る
    /// </summary>
    private void set_none_item()
    {
        select_slot_icon_param = null;

        // Clears the list in place rather than replacing it, so on_scroll_update_event rejects
        // every index after this.
        list_slot_parameter.Clear();

        if (null != radio_button) {
            radio_button.DeselectImmediateAll();
        }

        item_scroll.SetDataSize(0);
        item_scroll.ForceDataSelect(0);
        scroll_bar.SetVisible(false);

        // Reports null so the listener knows nothing is selected.
        if (callback_select_event != null) {
            callback_select_event(null);
        }
    }

    /// <summary>
    /// 操作状態の切り替え
    /// </summary>
    /// <param name="_enable">操作状態</param>
    public void SetButtonEnable(bool _enable)
    {
        // Enables or disables input on the whole radio list at once.
        radio_button.SetEnable(_enable);
    }
}
