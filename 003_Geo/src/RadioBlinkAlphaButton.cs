/*
 * Groups a list of BlinkAlphaButtons so that pressing one makes it the single selected button.
 * Select, play, stop and long-press events are passed on to outside listeners, identified by the
 * button's GameObject name. Awake hooks each button's callbacks with its list index and builds a
 * name-to-button dictionary. The private handlers check that index, update select_button and call
 * the registered delegate. The public methods change or clear the selection directly by name, and
 * long-press hooks are attached to the buttons only once a long-press listener is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 同じグループのボタンを押下すると、最後に押下したボタンだけ選択される.
/// </summary>
public class RadioBlinkAlphaButton : MonoBehaviour
{
    // ボタンイベントのCallback
    public delegate void CallbackButtonEvent(string _button_name);

    /// <summary>
    /// Optional. While it reports isDrag, a press stops the pressed button instead of selecting it.
    /// </summary>
    [SerializeField] private UIScrollRect scroll_rect = null;
    [SerializeField] private List<BlinkAlphaButton> list_button = null;

    /// <summary>
    /// The button currently selected, or null. Every path that selects a new button first stops or
    /// deselects this one.
    /// </summary>
    private BlinkAlphaButton select_button; 

    // ボタンイベントのコールバック.
    private CallbackButtonEvent callback_event_select = null;
    private CallbackButtonEvent callback_event_long_press = null;
    private CallbackButtonEvent callback_event_play = null;
    private CallbackButtonEvent callback_event_stop = null;

    /// <summary>
    /// Keyed by GameObject name, so the names in list_button must be unique: Dictionary.Add throws
    /// on a duplicate in Awake.
    /// </summary>
    private Dictionary<string, BlinkAlphaButton> dic_button = new Dictionary<string, BlinkAlphaButton>(); 

    void Awake()
    {
        // With no list, the dictionary stays empty and every name-based method ignores its input.
        if (list_button == null)
        {
            return;
        }

        // 初期化.
        int iCnt = 0;
        foreach (BlinkAlphaButton _button in list_button)
        {
            // The index registered here comes back as _button_num in the handlers below and
            // indexes list_button, so the list must not be reordered after Awake.
            _button.SetCallbackEvent(CallbackButtonType.Select, this.callback_select_button, iCnt);
            _button.SetCallbackEvent(CallbackButtonType.Play, this.callback_play_button, iCnt);
            _button.SetCallbackEvent(CallbackButtonType.Stop, this.callback_stop_button, iCnt);
            this.dic_button.Add(_button.gameObject.name, _button);
            iCnt++;
        }
    }

    private void callback_select_button(int _button_num)
    {
        // Out-of-range indices are ignored by this handler and the three below.
        if (_button_num < 0 || _button_num >= this.list_button.Count)
        {
            return;
        }
        if (this.scroll_rect != null && this.scroll_rect.isDrag)
        {//ドラッグ中はスクロールさせたいので、選択状態にしない.
            // A press during a drag is passed through: the pressed button is stopped, and
            // select_button and the listener are left unchanged.
            this.list_button[_button_num].Stop();
        }
        else
        {
            if (this.select_button != null)
            {// 選択状態のボタンを非選択状態にする.
                this.select_button.Stop();
            }

            // If the same button is pressed again, it is stopped above and then kept as
            // select_button.
            this.select_button = this.list_button[_button_num];

            if (this.callback_event_select != null)
            {
                this.callback_event_select(this.list_button[_button_num].gameObject.name);
            }
        }
    }

    private void callback_long_press_button(int _button_num)
    {
        if (_button_num < 0 || _button_num >= this.list_button.Count)
        {
            return;
        }

        if (this.callback_event_long_press != null)
        {
            this.callback_event_long_press(this.list_button[_button_num].gameObject.name);
        }
    }
    
    private void callback_play_button(int _button_num)
    {
        if (_button_num < 0 || _button_num >= this.list_button.Count)
        {
            return;
        }

        if (this.callback_event_play != null)
        {
            this.callback_event_play(this.list_button[_button_num].gameObject.name);
        }

    }
    
    private void callback_stop_button(int _button_num)
    {
        if (_button_num < 0 || _button_num >= this.list_button.Count)
        {
            return;
        }

        if (this.callback_event_stop != null)
        {
            this.callback_event_stop(this.list_button[_button_num].gameObject.name);
        }
    }

    /// <summary>
    /// ボタン選択状態に強制的に切り替える.
    /// </summary>
    /// <param name="_button_name">ボタン名.</param>
    public void SelectImmediate(string _button_name)
    {
        // Unknown names do nothing, and the current selection is kept.
        if (!this.dic_button.ContainsKey(_button_name))
        {
            return;
        }
        if (this.select_button != null)
        {// 選択状態のボタンがあるなら、選択を解除する.
            this.select_button.DeselectImmediate();
        }
        this.select_button = this.dic_button[_button_name];
        this.select_button.SelectImmediate();
    }

    /// <summary>
    /// ボタンの選択状態を解除する.
    /// </summary>
    /// <param name="_button_name">ボタン名.</param>
    public void DeselectImmediate(string _button_name)
    {
        if (!this.dic_button.ContainsKey(_button_name))
        {
            return;
        }
        // Deselects only when the named button is the one currently selected. Any other name
        // leaves the selection alone.
        if (this.select_button == this.dic_button[_button_name])
        {
            this.select_button.DeselectImmediate();
            this.select_button = null;
        }
    }

    public void DeselectImmediateAll()
    {
        foreach (BlinkAlphaButton _button in this.dic_button.Values)
        {
            _button.DeselectImmediate();
        }
        this.select_button = null;
    }

    /// <summary>
    /// ボタンの操作制御.
    /// </summary>
    /// <param name="_enable">操作可能か.</param>
    public void SetEnable(bool _enable)
    {
        foreach (BlinkAlphaButton _button in this.dic_button.Values)
        {
            _button.SetEnable(_enable, false);
        }
    }

    public void SetCallbackEvent(CallbackButtonType _callback_type, CallbackButtonEvent _callback)
    {
        switch (_callback_type)
        {
            case CallbackButtonType.Select: this.callback_event_select = _callback; break;
            case CallbackButtonType.Play: this.callback_event_play = _callback; break;
            case CallbackButtonType.Stop: this.callback_event_stop = _callback; break;
            // LongPress also wires the buttons themselves, so long-press events reach
            // callback_long_press_button only after this case has run once. Setting it again
            // registers the hooks again.
            case CallbackButtonType.LongPress: this.callback_event_long_press = _callback; set_button_callback_long_press(); break;
            default:
                return;
        }
    }

    private void set_button_callback_long_press()
    {
        int _cnt = 0;
        // Walks list_button rather than the dictionary, so the indices match those given in Awake.
        foreach (BlinkAlphaButton _button in this.list_button)
        {
            _button.SetCallbackEvent(CallbackButtonType.LongPress, this.callback_long_press_button, _cnt);
            _cnt++;
        }
    }

    public GameObject FindGameObject(string _button_name)
    { 
        // Returns null for unknown names.
        if (!this.dic_button.ContainsKey(_button_name)) return null;
        return dic_button[_button_name].gameObject;
    }
}
