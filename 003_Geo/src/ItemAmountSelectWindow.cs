/*
 * Popup window for picking an item quantity, shown with Yes/No buttons.
 * CreateObjectAndInstantiateReq loads the prefab asynchronously. When it finishes, the copy is
 * instantiated, its children are cached by path, the window is hidden, and the creation callback
 * gets the kickback id. The setters use those cached references, so callers wait for that callback
 * first. The plus and minus buttons change current_amount within 1..max_amount and report each
 * change. Cancel or Select reports the choice once and then stops all buttons from responding.
 * Showing and hiding are mirrored to WindowFocusManager, and Escape counts as Cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using MocaTable;
using WordsAndText;

/// <summary>
/// 数量選択ウインドウ
/// </summary>
public class ItemAmountSelectWindow : IWindow
{
    public enum VisibleFcType
    {
        Hide,
        Top,
        Center,
        Bottom
    }

    public enum VisibleAmountType
    {
        Hide,
        PlusMinusButton,
        ValueOnly,
    }

    /// <summary>
    /// Canncel and Select are button indexes 0 and 1; Max is the count, and prefab buttons are
    /// found as ItemAmountSelectButton_0 and _1.
    /// </summary>
    public enum ButtonType
    {
        Canncel,
        Select,
        Max
    }

    private const string PATH_PREFAB = "Prefabs/ItemAmountSelectWindow";

    private const string PATH_ITEM = "SelectItem";

    private const string PATH_CAPTION = "Caption";
    private const string PATH_LABEL = "Label";
    private const string PATH_ELEMENT_LAVEL = "Element/text_label";
    private const string PATH_ELEMENT_VALUE = "Element/text_value";
    private const string PATH_AMOUNT = "Amount";
    private const string PATH_AMOUNT_SELECT = "Amount/AmountSelect";
    private const string PATH_PLUS = "Amount/AmountSelect/ItemAmountSelectPlusButton";
    private const string PATH_MINUS = "Amount/AmountSelect/ItemAmountSelectMinusButton";
    private const string PATH_AMOUNT_TEXT = "Amount/AmountSelect/text";
    private const string PATH_AMOUNT_LABEL = "Amount/text_label";
    private const string PATH_AMOUNT_VALUE = "Amount/text_value";

    private const string PATH_BUTTON = "ItemAmountSelectButton_";
    private const string PATH_IMAGE_FC = "Element/image";
    private const string PATH_TEXT = "/text";
    private const string PATH_BAR = "Bar";

    /// <summary>
    /// Local y positions for the element image used by SetVisibleFc for Center, Top and Bottom.
    /// </summary>
    private const float center_fc_pos_y = 0f;
    private const float top_fc_pos_y    = 30f;
    private const float bottom_fc_pos_y = -25f;

    public delegate void CallbackCreatedObject(int _kickback_id);

    public delegate void CallbackButton(ButtonType _button_type, int _current_amount);

    public delegate void CallbackPlusMinusButton(int _current_amount);

    private enum TextType
    {
        Caption,
        Label,
        ElementLabel,
        ElementValue,
        AmountLabel,
        AmountValue,

        Max
    }

    private PopUpWindow popup_window;
    private ItemButton item_graphic;

    private GameObject gobj_amount;
    private GameObject gobj_amount_select;

    private PlusMinusButtonSet plus_minus_button;
    private Text text_amount_select;

    private int current_amount;
    private int max_amount;

    private CommonButton[] array_buttons = new CommonButton[(int)ButtonType.Max];
    private Text[] array_texts = new Text[(int)TextType.Max];

    private CallbackButton callback_button;
    private RectTransform transform_fc;
    private GameObject gobj_bar;
    private CallbackCreatedObject callback_created;
    private CallbackPlusMinusButton callback_plus_minus_button;

    public int currentAmount { get { return current_amount; } }

    /// <summary>
    /// The kickback id travels through the loader and comes back unchanged in the creation
    /// callback, so a caller can tell requests apart.
    /// </summary>
    public void CreateObjectAndInstantiateReq(CallbackCreatedObject _callback_created, int _kickback_id)
    {
        Singleton<ResourceManager>.Instance.LoadResourceAsync<GameObject>(PATH_PREFAB, _kickback_id, load_object_callback);
        callback_created = _callback_created;
    }

    /// <summary>
    /// When the resource does not load as a GameObject, nothing is built and the creation callback
    /// is never called.
    /// </summary>
    private void load_object_callback(ResourceHolder _load_object, int _kickback_id)
    {
        GameObject load_object = ResourceHolder.GetResource<GameObject>(_load_object);
        if (null == load_object) { return; }

        init_load_finish(load_object, _kickback_id);
    }

    /// <summary>
    /// Paths are relative to the instantiated popup, so this works only after init_load_finish has
    /// set popup_window.
    /// </summary>
    private GameObject find_child_object(string _path_from_object)
    {
        Transform obj = popup_window.transform.Find(_path_from_object);
        if (null == obj) { return null; }

        return obj.gameObject;
    }

    private void init_load_finish(GameObject _load_object, int _kickback_id)
    {
        GameObject easy_load_object = GameObject.Instantiate(_load_object) as GameObject;

        popup_window = easy_load_object.GetComponentWithAdd<PopUpWindow>();

        GameObject item_object = find_child_object(PATH_ITEM);
        this.item_graphic = new ItemButton(item_object, ItemListType.ItemAmount);

        // ボタンを設定
        for (int i = 0; i < (int)ButtonType.Max; ++i)
        {
            GameObject obj = find_child_object(PATH_BUTTON + i);
            array_buttons[i] = obj.GetComponent<CommonButton>();
            GameObject gobj = find_child_object(PATH_BUTTON + i + PATH_TEXT);
            Text text = gobj.GetComponent<Text>();
            // Select is labelled with the Yes choice text and Canncel with the No choice text.
            switch ((ButtonType)i)
            {
                case ButtonType.Select:
                    text.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Yes);
                    break;
                case ButtonType.Canncel:
                    text.text = Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.No);
                    break;
            }
        }

        // Each TextType maps to one child Text so later setters can index array_texts by type; the
        // default branch skips Max.
        for (int i = 0; i < (int)TextType.Max; ++i)
        {
            string path = string.Empty;
            switch ((TextType)i)
            {
            case TextType.Caption:
                path = PATH_CAPTION + PATH_TEXT;
                break;

            case TextType.Label:
                path = PATH_LABEL + PATH_TEXT;
                break;

            case TextType.ElementLabel:
                path = PATH_ELEMENT_LAVEL;
                break;

            case TextType.ElementValue:
                path = PATH_ELEMENT_VALUE;
                break;

            case TextType.AmountLabel:
                path = PATH_AMOUNT_LABEL;
                break;

            case TextType.AmountValue:
                path = PATH_AMOUNT_VALUE;
                break;

            default:
                continue;
            }

            GameObject obj = find_child_object(path);
            array_texts[i] = obj.GetComponent<Text>();
        }

        GameObject foe_object = find_child_object(PATH_IMAGE_FC);
        this.transform_fc = foe_object.GetComponent<RectTransform>();

        this.gobj_bar = find_child_object(PATH_BAR);

        this.gobj_amount = find_child_object(PATH_AMOUNT);
        this.gobj_amount_select = find_child_object(PATH_AMOUNT_SELECT);
        GameObject gobj_amount_text = find_child_object(PATH_AMOUNT_TEXT);
        this.text_amount_select = gobj_amount_text.GetComponent<Text>();

        this.plus_minus_button = this.gobj_amount.GetComponentWithAdd<PlusMinusButtonSet>();
        this.plus_minus_button.SetCallback(this.callback_plus_minus_button_event);

        // Starts hidden with the element image off; the caller decides what to show after the
        // creation callback.
        HideImmediately();
        SetVisibleFc(VisibleFcType.Hide);

        // The creation callback is cleared after it runs so it fires only once per load request.
        if (null != this.callback_created)
        {
            this.callback_created(_kickback_id);
            this.callback_created = null;
        }
    }

    /// <summary>
    /// Indexes outside 0..Max-1 are ignored. After reporting the choice, every button is set to
    /// non-response and both plus and minus are disabled, so a second tap cannot report again.
    /// SetCallbackButton calls SetResponse on each button again.
    /// </summary>
    private void callback_button_tap_up(int _number)
    {
        if (0 > _number || (int)ButtonType.Max <= _number) { return; }

        ButtonType button_type = (ButtonType)_number;

        switch (button_type)
        {
        case ButtonType.Canncel:
        case ButtonType.Select:
            if (null != callback_button) { callback_button(button_type, this.current_amount); }
            break;
        }

        for (int i = 0; i < array_buttons.Length; ++i)
        {
            array_buttons[i].SetNonResponse();
        }

        this.plus_minus_button.SetActive(PlusMinusButtonSet.ButtonType.Plus, false);
        this.plus_minus_button.SetActive(PlusMinusButtonSet.ButtonType.Minus, false);
    }

    /// <summary>
    /// Initial touch and normal or fast repeat step by 1, and really fast repeat steps by 10; any
    /// other touch state returns before changing the amount or playing a sound. Example: max 25,
    /// current 20, a really fast plus gives 30, which clamps to 25 and disables plus.
    /// </summary>
    private void callback_plus_minus_button_event(PlusMinusButtonSet.ButtonType _button_type, PlusMinusButtonSet.TouchState _long_touch_state)
    {
        int plus_value = 0;
        switch (_long_touch_state)
        {
            case PlusMinusButtonSet.TouchState.InitialTouch:
            case PlusMinusButtonSet.TouchState.Repeat:
                plus_value = 1;
                break;

            case PlusMinusButtonSet.TouchState.FastRepeat:
                plus_value = 1;
                break;

            case PlusMinusButtonSet.TouchState.ReallyFastRepeat:
                plus_value = 10;
                break;

            default:
                return;
        }

        switch (_button_type)
        {
            case PlusMinusButtonSet.ButtonType.Minus:
                this.current_amount -= plus_value;
                break;

            case PlusMinusButtonSet.ButtonType.Plus:
                this.current_amount += plus_value;
                break;
        }

        check_amount_and_button_parameter();

        set_amount_select_value_text(this.current_amount);
        if (null != this.callback_plus_minus_button) { this.callback_plus_minus_button(this.current_amount); }

        play_se_select();
    }

    /// <summary>
    /// Keeps current_amount within 1..max_amount and turns off minus at 1 and plus at the maximum.
    /// For example, default 0 with max 5 becomes 1 with only plus active, and max 1 leaves both
    /// disabled.
    /// </summary>
    private void check_amount_and_button_parameter()
    {
        this.current_amount = Mathf.Clamp(this.current_amount, 1, this.max_amount);

        if (1 >= this.current_amount)
        {
            this.plus_minus_button.SetActive(PlusMinusButtonSet.ButtonType.Minus, false);
        }
        else
        {
            this.plus_minus_button.SetActive(PlusMinusButtonSet.ButtonType.Minus, true);
        }

        if (this.max_amount <= this.current_amount)
        {
            this.plus_minus_button.SetActive(PlusMinusButtonSet.ButtonType.Plus, false);
        }
        else
        {
            this.plus_minus_button.SetActive(PlusMinusButtonSet.ButtonType.Plus, true);
        }
    }

    /// <summary>
    /// CloseWindow is sent only while the popup is shown, which pairs it with the OpenWindow sent
    /// by SetVisible(true).
    /// </summary>
    public void HideImmediately()
    {
        if (popup_window.isShow) { Singleton<WindowFocusManager>.Instance.CloseWindow(this); }
        this.popup_window.HideImmediately();
    }

    public void SetVisible(bool _visible)
    {
        if (_visible)
        {
            this.popup_window.Show();
            Singleton<WindowFocusManager>.Instance.OpenWindow(this);
        }
        else
        {
            this.popup_window.Hide();
            Singleton<WindowFocusManager>.Instance.CloseWindow(this);
        }
    }

    /// <summary>
    /// The button index is passed as the response argument, which callback_button_tap_up turns back
    /// into a ButtonType.
    /// </summary>
    public void SetCallbackButton(CallbackButton _callback_button)
    {
        callback_button = _callback_button;

        for (int i = 0; i < array_buttons.Length; ++i)
        {
            array_buttons[i].SetResponse(callback_button_tap_up, i);
        }
    }

    public void SetCallbackPlusMinusButton(CallbackPlusMinusButton _callback_plus_minus_button)
    {
        callback_plus_minus_button = _callback_plus_minus_button;
    }

    /// <summary>
    /// Does nothing before the prefab has loaded. The popup is reparented without keeping its world
    /// position, then recentred and moved to the given sibling slot, which sets its draw order
    /// among the new siblings.
    /// </summary>
    public void SetParentAndSiblingIndex(Transform _target_parent, int _sibling_index)
    {
        if (null == this.popup_window) { return; }

        this.popup_window.transform.SetParent(_target_parent, false);
        var rect = this.popup_window.transform.GetComponent<RectTransform>();
        rect.anchoredPosition = UIManager.AnchorPosition(AnchorHoriz.Center, AnchorVert.Center);

        this.popup_window.transform.SetSiblingIndex(_sibling_index);
    }

    public void SetCaptionText(string _text)
    {
        array_texts[(int)TextType.Caption].text = _text;
    }

    public void SetLabelText(string _text)
    {
        array_texts[(int)TextType.Label].text = _text;
    }

    public void SetElementLabelText(string _text_left, string _text_right)
    {
        array_texts[(int)TextType.ElementLabel].text  = _text_left;
        array_texts[(int)TextType.ElementValue].text = _text_right;
    }

	/// <summary>
    /// 数量選択を使用する場合は必ず呼んでください
    /// </summary>
	/// <param name="_default_value">デフォルトの選択数</param>
	/// <param name="_max_value">最大数</param>
    public void SetAmountSelectValue(int _default_value, int _max_value)
    {
        // Values are stored as given and clamped in the next call, so a default of 0 shows as 1.
        current_amount = _default_value;
        max_amount = _max_value;

        check_amount_and_button_parameter();
        set_amount_select_value_text(this.current_amount);
    }

    public void SetAmountValue(string _value_text)
    {
        array_texts[(int)TextType.AmountValue].text = _value_text;
    }

    public void SetAmountLabel(string _text)
    {
        array_texts[(int)TextType.AmountLabel].text = _text;
    }

    private void set_amount_select_value_text(int _value)
    {
        this.text_amount_select.text = _value.ToString();
    }

    /// <summary>
    /// PlusMinusButton shows the selector and hides the plain value text; ValueOnly does the
    /// reverse; Hide turns off the bar and the whole amount area.
    /// </summary>
    public void SetVisibleAmountType(VisibleAmountType _type)
    {
        switch (_type)
        {
            case VisibleAmountType.Hide:
                gobj_bar.SetActive(false);
                gobj_amount.SetActive(false);
                break;

            case VisibleAmountType.PlusMinusButton:
                gobj_bar.SetActive(true);
                gobj_amount.SetActive(true);
                gobj_amount_select.SetActive(true);
                array_texts[(int)TextType.AmountValue].gameObject.SetActive(false);
                break;

            case VisibleAmountType.ValueOnly:
                gobj_bar.SetActive(true);
                gobj_amount.SetActive(true);
                gobj_amount_select.SetActive(false);
                array_texts[(int)TextType.AmountValue].gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Keeps the image's current x and replaces only y. Hide deactivates the image and returns
    /// without moving it.
    /// </summary>
    public void SetVisibleFc(VisibleFcType _visible_type)
    {
        Vector3 position = new Vector3(transform_fc.anchoredPosition.x, 0f, 0f);
        switch (_visible_type)
        {
            case VisibleFcType.Hide:
                this.transform_fc.gameObject.SetActive(false);
                return;

            case VisibleFcType.Top:
                position.y = top_fc_pos_y;
                break;

            case VisibleFcType.Center:
                position.y = center_fc_pos_y;
                break;

            case VisibleFcType.Bottom:
                position.y = bottom_fc_pos_y;
                break;
        }

        this.transform_fc.gameObject.SetActive(true);
        transform_fc.anchoredPosition = position;
    }

    public void SetItemData(InventoryItemParameter _item_inventory_parameter)
    {
        ItemButtonData data = new ItemButtonData(_item_inventory_parameter, 0);
        this.item_graphic.ChangeButtonData(data);
    }

    /// <summary>
    /// Does nothing until SetItemData has set button data. Otherwise it changes the amount on the
    /// existing data's parameter and passes the same data back to ChangeButtonData.
    /// </summary>
    public void SetItemAmount(int _value)
    {
        if (null != this.item_graphic.buttonData)
        {
            this.item_graphic.buttonData.Parameter.SetAmount(_value);
            this.item_graphic.ChangeButtonData(this.item_graphic.buttonData);
        }
    }

    private void play_se_select()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_SELECT1);
    }

    #region   IWindow member function

    public WindowPriority Priority
    {
        get
        {
            return WindowPriority.ItemAmountSelect;
        }
    }

    /// <summary>
    /// The window takes input only while its popup is shown.
    /// </summary>
    public bool IsEnableControll
    {
        get
        {
            return popup_window.isShow;
        }
    }

    /// <summary>
    /// Index 0 is Canncel, so Escape behaves like tapping the cancel button, including disabling
    /// every button.
    /// </summary>
    public void OnEscape()
    {
        callback_button_tap_up(0);
    }

    #endregion
}
