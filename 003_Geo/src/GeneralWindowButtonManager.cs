/*
 * Shows up to four shared message-box buttons in one of several fixed layouts. Start builds one
 * wrapper per button slot, finds its scene object under "MessageBox/UI/GeneralButton_N", caches
 * its components and hides it. CreateButtonSet takes a layout, places and labels buttons 0..n-1 in
 * order and gives each its callback and enabled or disabled look. It then sizes all four buttons
 * to one common size, and vertical layouts widen with the longest label. The gen_button array is
 * the shared state: a layout is refused while any slot it needs is still shown, so DeactivateAll
 * (or a per-button SetDeactivate) must clear the previous set first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GeneralWindowButtonManager : SingletonMonoBehaviour<GeneralWindowButtonManager>
{
    public enum ButtonID
    {
        Button_1 = 0,
        Button_2,
        Button_3,
        Button_4,

        TotalNum,
    }

    public enum ButtonType
    {
        Enable = 0,
        Disable,
    }

    public enum ButtonSet
    {
        Horizon_1 = 0,
        Horizon_2,
        Horizon_3,
        Vartical_1,
        Vartical_2,
        Vartical_3,
        Vartical_4,
        Double_4,

        TotalNum,
    }

    public delegate void OnGeneralWindowButton();

    /// <summary>
    /// Extra width beyond the default that the last CreateButtonSet gave the buttons; 0 after Awake
    /// and for non-vertical layouts.
    /// </summary>
    public float extension_width { get; private set; }

    /// <summary>
    /// Wraps one scene button with its label text, its filter rect and the callback it currently
    /// forwards taps to.
    /// </summary>
    private class GeneralWindowButton
    {
        private const string str_button_text = "button_text";
        private const string str_filter = "filter";

        public Image imageComponent { get; private set; }
        public Text textComponent { get; private set; }

        private CommonButton common_button;
        private RectTransform rect_button;
        private RectTransform rect_filter;
        private OnGeneralWindowButton on_button;

        public bool isActive { get { return (null == common_button) ? false : common_button.gameObject.activeSelf; } }

        public GeneralWindowButton()
        {
        }

        /// <summary>
        /// Stops at the first child it cannot find, leaving the later fields null; the button is
        /// hidden only once its text child has been found.
        /// </summary>
        public void Initialize(string _button_name)
        {
            string path = "MessageBox/UI/" + _button_name;

            GameObject obj = UIManager.FindChildObject(path);
            if (null == obj) { return; }

            this.imageComponent = obj.GetComponent<Image>();
            this.common_button = obj.GetComponent<CommonButton>();
            this.rect_button = obj.GetComponent<RectTransform>();
            SingletonMonoBehaviour<UIManager>.Instance.AddButton(obj);

            obj = UIManager.FindChildObject(path + "/" + str_button_text);
            if (null == obj) { return; }

            this.textComponent = obj.GetComponent<Text>();
            this.common_button.gameObject.SetActive(false);

            obj = UIManager.FindChildObject(path + "/" + str_filter);
            if (null == obj) { return; }

            this.rect_filter = obj.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Does nothing for a missing or already shown button, so a slot in use is never
        /// overwritten. Otherwise it clears the old callback, applies the type, places the button,
        /// shows it, then stores the new label and callback.
        /// </summary>
        public void UseButton(ButtonType _type, Vector2 _pos, ParamGeneralWindowButton _param)
        {
            if (null == this.common_button) { return; }
            if (true == this.common_button.gameObject.activeSelf) { return; }

            SetDeactivate();

            ChangeType(_type);

            this.common_button.transform.localPosition = new Vector3(_pos.x, _pos.y, 0);

            this.common_button.gameObject.SetActive(true);

            textComponent.text = _param.textButton;

            this.on_button = _param.callbackFunction;
        }

        /// <summary>
        /// Tap handler registered by ChangeType for enabled buttons; it forwards to whatever
        /// callback UseButton last stored, or does nothing after SetDeactivate cleared it.
        /// </summary>
        private void on_common_button_event()
        {
            if (null != this.on_button) { this.on_button(); }
        }

        /// <summary>
        /// Clears the callback before the null check, so even an unfound button drops its callback.
        /// </summary>
        public void SetDeactivate()
        {
            this.on_button = null;

            if (null == this.common_button) { return; }

            this.common_button.SetDestinationColor();

            this.common_button.gameObject.SetActive(false);
        }

        public void SetNonResponse()
        {
            if (null == this.common_button) { return; }

            this.common_button.SetNonResponse();
        }

        public void SetDeactive()
        {
            if (null == this.common_button) { return; }

            this.common_button.SetDeactive();
        }

        /// <summary>
        /// Expects Initialize to have found the button object. Disable calls SetDeactive and
        /// registers no tap handler; Enable wires on_common_button_event. Both then refresh the
        /// colour.
        /// </summary>
        public void ChangeType(ButtonType _type)
        {
            if (_type == ButtonType.Disable)
            {
                this.common_button.SetDeactive();
            }
            else
            {
                this.common_button.SetResponse(on_common_button_event);
            }

            this.common_button.SetDestinationColor();
        }

        /// <summary>
        /// The filter rect gets the same size so it keeps covering the whole button.
        /// </summary>
        public void SetButtonSize(Vector2 _size)
        {
            this.rect_button.sizeDelta = _size;
            this.rect_filter.sizeDelta = _size;
        }

        public void SetTextFontSize(int _size)
        {
            this.textComponent.fontSize = _size;
        }
    }

    private const int default_char = 7;
    private const int max_char = 15;

    private const float default_width = 364f;
    private const float default_height_vertical = 80f;
    private const float default_height = 94f;

    private const float width_of_char = 44f;

    private const int default_font_size = 50;
    private const int default_font_size_vertical = 40;

    /// <summary>
    /// One entry per ButtonID, indexed by the enum's int value; entries are null until Start runs.
    /// </summary>
    private GeneralWindowButton[] gen_button = new GeneralWindowButton[(int)ButtonID.TotalNum];

    private string str_button_name = "GeneralButton_";

    private void Awake()
    {
        SetParent("MessageBoxManager");
        extension_width = 0f;
    }

    private void Start()
    {
        for (int i = 0; i < (int)ButtonID.TotalNum; i++)
        {
            this.gen_button[i] = new GeneralWindowButton();
            this.gen_button[i].Initialize(str_button_name + i.ToString());
        }
    }

    /// <summary>
    /// Returns false when the layout has no positions, when fewer parameters than positions are
    /// given, or when any needed slot is null or already active. All slots are checked before any
    /// is touched, so a refusal leaves the screen unchanged. Extra parameters beyond the position
    /// count are ignored.
    /// </summary>
    public bool CreateButtonSet(ButtonSet _set, ParamGeneralWindowButton[] _param)
    {
        Vector2[] pos = create_position_group(_set);
        if (0 == pos.Length) { return false; }

        if (_param.Length < pos.Length) { return false; }

        for (int i = 0; i < pos.Length; ++i)
        {
            if (false == can_use((ButtonID)i)) { return false; }
        }

        for (int i = 0; i < pos.Length; ++i)
        {
            ButtonType type = ButtonType.Enable;
            if (false == _param[i].canUse)
            {
                type = ButtonType.Disable;
            }
            this.gen_button[i].UseButton(type, pos[i], _param[i]);
        }

        int font_size = default_font_size;
        Vector2 size = new Vector2(default_width, default_height);

        // Vertical width example: a longest label of 10 characters is clamped into 7..15 and stays
        // 10, so diff is 3 and width is 364 + 3 * 44 = 496, giving extension_width 132. A
        // 3-character label clamps to 7 and keeps the width at 364.
        if (_set == ButtonSet.Vartical_1 || _set == ButtonSet.Vartical_2 || _set == ButtonSet.Vartical_3 || _set == ButtonSet.Vartical_4)
        {
            int max_length = 0;
            for (int i = 0; i < pos.Length; ++i)
            {
                int length = this.gen_button[i].textComponent.text.Length;
                if (length > max_length) { max_length = length; }
            }

            max_length = Mathf.Clamp(max_length, default_char, max_char);

            int diff_length = max_length - default_char;

            float add_width = default_width + (diff_length * width_of_char);

            size.x = add_width;
            size.y = default_height_vertical;

            font_size = default_font_size_vertical;
        }

        this.extension_width = size.x - default_width;

        // Sizes every slot, including those this layout left hidden, so all four share one size.
        for (int i = 0; i < this.gen_button.Length; i++)
        {
            GeneralWindowButton button = this.gen_button[i];
            button.SetButtonSize(size);
            button.SetTextFontSize(font_size);
        }

        return true;
    }

    public void AllButtonNonResponse()
    {
        for (int i = 0; i < this.gen_button.Length; i++)
        {
            GeneralWindowButton button = this.gen_button[i];
            button.SetNonResponse();
        }
    }

    /// <summary>
    /// Positions are in the buttons' local space. Horizontal sets sit on y = -190; Double_4 is a 2
    /// x 2 grid at x = ±260. Each vertical set is spaced 120 apart around y = -10. TotalNum yields
    /// an empty array, which CreateButtonSet treats as failure.
    /// </summary>
    private Vector2[] create_position_group(ButtonSet _set)
    {
        List<Vector2> pos = new List<Vector2>();
        switch (_set)
        {
        case ButtonSet.Horizon_1:
            pos.Add(new Vector2(0f, -190f));
            break;
        case ButtonSet.Horizon_2:
            pos.Add(new Vector2(-260f, -190f));
            pos.Add(new Vector2( 260f, -190f));
            break;
        case ButtonSet.Horizon_3:
            pos.Add(new Vector2(-360f, -190f));
            pos.Add(new Vector2(   0f, -190f));
            pos.Add(new Vector2( 360f, -190f));
            break;
        case ButtonSet.Double_4:
            pos.Add(new Vector2(-260f, -190f));
            pos.Add(new Vector2( 260f, -190f));
            pos.Add(new Vector2(-260f, -290f));
            pos.Add(new Vector2( 260f, -290f));
            break;
        case ButtonSet.Vartical_1:
            pos.Add(new Vector2(0f,  -10f));
            break;
        case ButtonSet.Vartical_2:
            pos.Add(new Vector2(0f,   50f));
            pos.Add(new Vector2(0f,  -70f));
            break;
        case ButtonSet.Vartical_3:
            pos.Add(new Vector2(0f,  110f));
            pos.Add(new Vector2(0f,  -10f));
            pos.Add(new Vector2(0f, -130f));
            break;
        case ButtonSet.Vartical_4:
            pos.Add(new Vector2(0f,  170f));
            pos.Add(new Vector2(0f,   50f));
            pos.Add(new Vector2(0f,  -70f));
            pos.Add(new Vector2(0f, -190f));
            break;
        }

        return pos.ToArray();
    }

    /// <summary>
    /// Skips null entries, so this can be called before Start has created the wrappers.
    /// </summary>
    public void DeactivateAll()
    {
        for (int i = 0; i < (int)ButtonID.TotalNum; ++i)
        {
            if (null == this.gen_button[i]) { continue; }

            this.gen_button[i].SetDeactivate();
        }
    }

    /// <summary>
    /// Indexes outside 0..3 are ignored. This greys the button via SetDeactive but keeps it
    /// visible, unlike DeactivateAll, which hides buttons.
    /// </summary>
    public void SetDeactivate(int _index)
    {
        if (0 > _index || this.gen_button.Length <= _index) { return; }

        this.gen_button[_index].SetDeactive();
    }

    /// <summary>
    /// The ID is used as an array index without a range check, so TotalNum is out of range here.
    /// </summary>
    public void ChangeButtonType(ButtonID _id, ButtonType _type)
    {
        this.gen_button[(int)_id].ChangeType(_type);
    }

    /// <summary>
    /// A slot counts as usable only when its wrapper exists and its button object is not active.
    /// </summary>
    private bool can_use(ButtonID _id)
    {
        if (null == this.gen_button[(int)_id]) { return false; }
        if (true == this.gen_button[(int)_id].isActive) { return false; }
        return true;
    }
}
