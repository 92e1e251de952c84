/*
 * Keeps a group of CommonButton components so that one of them at a time is the selected one, and
 * reports the chosen button's GameObject name to a single registered callback. Buttons are held
 * twice: in an ordered list, whose positions are the indices handed to SetResponse and passed back
 * into callback_select_button, and in a name-keyed dictionary that the public name-based methods
 * use. A press re-arms the previously selected button and records the new one in select_button and
 * select_button_num. Awake fills the dictionary from the serialized list, and SetRadioButtons or
 * AddRadioButton later change both collections together.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ラジオボタン的な動作をするためのクラス
/// </summary>
public class RadioCommonButton:MonoBehaviour
{
    /// <summary>
    /// Optional; while its isDrag is true, a button press is treated as part of a scroll and does
    /// not change the selection.
    /// </summary>
    [SerializeField]
    private UIScrollRect scroll_rect;

	[SerializeField]
    private List<CommonButton>  list_button;

    /// <summary>
    /// List index of select_button; it is only read while select_button is non-null, so clearing
    /// the selection leaves this value stale but unused.
    /// </summary>
    private int                 select_button_num;
    private CommonButton        select_button;

    public delegate void CallbackButtonEvent(string _button_name);
    private CallbackButtonEvent callback_event;

    /// <summary>
    /// Name lookup for the name-based methods, so GameObject names must be unique within the group.
    /// </summary>
    private Dictionary<string,CommonButton> dic_button = new Dictionary<string, CommonButton>();

    private void Awake()
    {
        if (null == this.list_button) {return;}
        // If entries already exist, Awake leaves the dictionary and button responses as they are
        // instead of registering the buttons again.
        if (this.dic_button.Count > 0) {return;}

        int index = 0;
        foreach(CommonButton button in this.list_button)
        {
            // A button whose name is already registered is skipped: it is neither armed nor added,
            // and index is not advanced for it.
            if (this.dic_button.ContainsKey(button.gameObject.name)) {continue;}

            button.SetResponse(this.callback_select_button,index);
            this.dic_button.Add(button.gameObject.name,button);
            ++index;
        }
    }
    
    /// <summary>
    /// コールバック関数
    /// </summary>
    /// <param name="_num"></param>
    private void callback_select_button(int _num)
    {
        // Ignores indices outside the list, for example an index left over after the list shrank.
        if (_num < 0 || _num >= this.list_button.Count) {return;}

        // During a drag the press is undone by re-arming the same button with its own index, and
        // neither the selection nor callback_event changes.
        if (null != this.scroll_rect && this.scroll_rect.isDrag)
        {
            this.list_button[_num].SetResponse(this.callback_select_button,_num);
            return;
        }
		
		// 新しく押されたボタン以外を元に戻す
		if(null != this.select_button) 
		{
            // Only the previous button is re-armed; the newly pressed one keeps whatever state the
            // press left it in until another selection or a deselect re-arms it.
            this.list_button[this.select_button_num].SetResponse(this.callback_select_button,this.select_button_num);
		}
        
        this.select_button_num = _num;
        this.select_button     = this.list_button[_num];

        // The callback is optional; without one the selection is still recorded.
        if (null != this.callback_event)
        {
            this.callback_event(this.list_button[_num].gameObject.name);
        }
    }

    /// <summary>
    /// Replaces any earlier callback, because only one is held.
    /// </summary>
    public void SetResponce(CallbackButtonEvent _callback)
    {
        this.callback_event = _callback;
    }

    /// <summary>
    /// ラジオボタン全体の有効無効
    /// </summary>
    /// <param name="_enable"></param>
    public void SetEnable(bool _enable)
    {
        // index follows the dictionary's enumeration order, and it still advances for skipped
        // buttons.
        int index = 0;
        foreach(CommonButton button in this.dic_button.Values)
        {
            if (button.isDeactive)      {++index;continue;}
            // Deactivated buttons and the selected button are left untouched, so the selection and
            // any deactivation survive both enabling and disabling.
            if (this.select_button == button)  {++index;continue;}

            if (_enable)
            {
                button.SetResponse(this.callback_select_button,index);
            }
            else
            {
                button.SetNonResponse();
            }
            ++index;
        }
    }

    /// <summary>
    /// 選択状態にする
    /// </summary>
    public void SelectImmediate(string _button_name)
    {
        // Unknown names are ignored.
        if (!this.dic_button.ContainsKey(_button_name)) {return;}
        
        // 新しく押されたボタン以外を元に戻す
        if(this.select_button != null) 
        {
            this.list_button[this.select_button_num].SetResponse(this.callback_select_button,this.select_button_num);
            // The previous button is both re-armed and given its destination colour, unlike a
            // press, which only re-arms it.
            this.list_button[this.select_button_num].SetDestinationColor();
        }
        
        this.select_button        = this.dic_button[_button_name];
        // Finds the list position of the newly selected button so that a later press or select can
        // re-arm it.
        this.select_button_num    = this.list_button.FindIndex(_button=> _button == this.select_button);
		
		// Shows the selection without going through callback_select_button, so callback_event is
		// not called.
		this.select_button.SetForceSelect();
    }

    public void SetAllButtonDestinationColor()
    {
        if (null == this.list_button) {return;}

        for (int i=0;i<this.list_button.Count;++i)
        {
            CommonButton button = this.list_button[i];
            if (null == button) {continue;}

            button.SetDestinationColor();
        }
    }

    
    /// <summary>
    /// 対象のレディオボタンの選択状態を解除する
    /// </summary>
    /// <param name="_button_name"></param>
    public void DeselectImmediate(string _button_name)
    {
        if (!this.dic_button.ContainsKey(_button_name)) {return;}

        // Looks up the list position, because SetResponse needs the index that
        // callback_select_button will receive.
        int index = this.list_button.FindIndex(_button=>_button.gameObject.name == _button_name);
        if (index < 0) {return;}

        this.list_button[index].SetResponse(this.callback_select_button,index);
        this.list_button[index].SetDestinationColor();
        // The selection is cleared only if the named button was the selected one.
        if (this.select_button == this.list_button[index]) {this.select_button = null;}
    }

    /// <summary>
    /// 対象のボタンを非活性化
    /// </summary>
    /// <param name="_button_name"></param>
    public void SetDeactive(string _button_name)
    {
        if (!this.dic_button.ContainsKey(_button_name)) {return;}

        int index = this.list_button.FindIndex(_button=>_button.gameObject.name == _button_name);
        if (index < 0) {return;}

        // SetEnable and ShopMenuButtons-style enable loops skip buttons whose isDeactive is set,
        // so this state persists until the button is re-armed.
        this.list_button[index].SetDeactive();
    }

    public void DeselectImmediateAll()
    {
        // Re-arms every button with its list position and clears the selection; select_button_num
        // is left as is.
        int index = 0;
        foreach (CommonButton button in this.list_button)
        {
            button.SetResponse(this.callback_select_button,index);
            button.SetDestinationColor();
            ++index;
        }

        this.select_button      = null;
    }

    /// <summary>
    /// あえてGameObject取れるように。
    /// </summary>
    /// <param name="_button_name"></param>
    /// <returns></returns>
    public GameObject FindGameObject(string _button_name)
    {
        // Returns null for names that are not registered.
        if (!this.dic_button.ContainsKey(_button_name)) {return null;}

        return this.dic_button[_button_name].gameObject;
    }

    /// <summary>
    /// ボタンを追加するやつ
    /// </summary>
    /// <param name="_button"></param>
    public void AddRadioButton(CommonButton _button)
    {
        if (null == _button) {return;}
        // A null button or an already registered name is ignored.
        if (this.dic_button.ContainsKey(_button.gameObject.name)) {return;}

        this.dic_button.Add(_button.gameObject.name,_button);
        // Appended at the end of the list, but SetResponse is not called here, so the button
        // reports presses only after something such as DeselectImmediateAll arms it.
        this.list_button.Add(_button);
    }

    /// <summary>
    /// ボタンをセットし直す
    /// </summary>
    /// <param name="_buttons"></param>
    public void SetRadioButtons(CommonButton[] _buttons)
    {
        // Both collections are rebuilt together so names and indices line up again; a duplicate
        // name in the new array makes Dictionary.Add throw. The selection is cleared, since it
        // could otherwise point to a button that was removed.
        this.select_button     = null;
        this.select_button_num = 0;
        this.dic_button.Clear();
        this.list_button.Clear();
        this.list_button.AddRange(_buttons);

        int index = 0;
        foreach(CommonButton button in this.list_button)
        {
            // Indices restart at 0 in the order of the new array.
            button.SetResponse(this.callback_select_button,index);
            this.dic_button.Add(button.gameObject.name,button);
            ++index;
        }
    }

    /// <summary>
    /// ボタンの表示非表示設定
    /// </summary>
    /// <param name="_button_name"></param>
    /// <param name="_visible"></param>
    public void SetVisibleButton(string _button_name,bool _visible)
    {
        CommonButton button = null;
        // Unknown names are ignored.
        if (!this.dic_button.TryGetValue(_button_name,out button)) {return;}


        // Only visibility changes; selection and response state stay as they were.
        button.gameObject.SetActive(_visible);
    }

    /// <summary>
    /// すべてのボタンの表示非表示設定
    /// </summary>
    /// <param name="_visible"></param>
    public void SetVisibleButtonAll(bool _visible)
    {
        foreach(CommonButton button in this.dic_button.Values)
        {
            button.gameObject.SetActive(_visible);
        }
    }
}
