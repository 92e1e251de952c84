/*
 * Confirmation window for slot configuration, with Back and Save buttons, found under the
 * SlotMessage child of the SlotConfigMenuManager. The constructor fetches the message text and
 * each button by index, and labels each one from the ButtonType of the same number.
 * SetSelectIconParameter or SetSkillPanelIndex fills the message and switches Save off or on.
 * SetVisible shows the window, rewires every button and registers it with WindowFocusManager.
 * Button presses and OnEscape go through on_button_response, which calls back into the menu
 * manager and plays a sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.Common.GameParameter;
using WordsAndText;

//=================================================
// 
//=================================================
public class SlotMessage : IWindow
{
    //-----------------------------------
    // 定数
    private const string PATH_ROOT = "SlotMessage";
    /// <summary>
    /// Paths are relative to the SlotMessage root.
    /// </summary>
    private const string PATH_MESSAGE_TEXT = "MessageWindow/text";
    /// <summary>
    /// Buttons are named with this prefix plus their index, such as SlotMessageButton_0, each with
    /// a text child.
    /// </summary>
    private const string PATH_BUTTON = "SlotMessageButton_";
    private const string PATH_TEXT = "/text";

    /// <summary>
    /// One button per ButtonType value; the array index equals the enum value.
    /// </summary>
    private const int MAX_BUTTON = 2;

    //-----------------------------------
    private GameObject game_object;

    private Text text;
    /// <summary>
    /// Used only to color the item name in the message through a rich-text tag.
    /// </summary>
    private readonly Color32 COLOR_ITEM = new Color32(255, 245, 210, 255);

    //-----------------------------------
    /// <summary>
    /// 
    /// </summary>
    private CommonButton[] array_buttons = new CommonButton[MAX_BUTTON];

    //-----------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    public SlotMessage()
    {
        // The SlotMessage child must exist under the menu manager, because every later lookup
        // starts from this root.
        game_object = SlotConfigMenuManager.Instance.FindChildObject(PATH_ROOT);

        GameObject child_object = find_child_object(PATH_MESSAGE_TEXT);
        text = child_object.GetComponent<Text>();

        for (int i = 0; i < MAX_BUTTON; i++)
        {
            GameObject gobj_root = find_child_object(PATH_BUTTON + i);
            CommonButton button_component = gobj_root.GetComponent<CommonButton>();
            array_buttons[i] = button_component;

            GameObject gobj_text = find_child_object(PATH_BUTTON + i + PATH_TEXT);
            Text button_text = gobj_text.GetComponent<Text>();

            string label = string.Empty;
            // The loop index is cast to ButtonType: 0 gets the Back label and 1 the Save label.
            switch ((ButtonType)i)
            {
                case ButtonType.Back:
                    label = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Back);
                    break;
                case ButtonType.Save:
                    label = Singleton<TextDataManager>.Instance.GetChoiceText(ChoiceTextID.Save);
                    break;
            }
            button_text.text = label;
        }
    }

    //-----------------------------------------------
    /// <summary>
    /// root からの相対パスで gameobject を検索
    /// </summary>
    /// <param name="_path"></param>
    /// <returns></returns>
    private GameObject find_child_object(string _path)
    {
        var child_transform = game_object.transform.Find(_path);

        if (null == child_transform)
        {
            return null;
        }

        return child_transform.gameObject;
    }

    /// <summary>
    /// アイテムメッセージセット
    /// </summary>
    /// <param name="_parameter"></param>
    public void SetSelectIconParameter(SlotIconParameter _parameter)
    {
        // 選択しているアイテムをそのまま使用する場合（選択肢はキャンセルと保存）
        string name = string.Empty;

        // The name source depends on the page; bullet-page shot buttons use their action name
        // instead.
        switch (_parameter.pageType)
        {
            case UIBtlSpritesManager.PageType.BLADE:
            case UIBtlSpritesManager.PageType.CITY:
                name = _parameter.Name;
                break;

            case UIBtlSpritesManager.PageType.GUN:
                switch (_parameter.actionButtons)
                {
                    // The Name from CreateForGun is the equipped bullet's name for these buttons,
                    // so the action name is used here instead.
                    case ActionButtons.ACTION_BUTTONS.ShotNormalMain:   // 射撃_メイン
                    case ActionButtons.ACTION_BUTTONS.ShotNormalSub:    // 射撃_サブ
                        name = Singleton<TextDataManager>.Instance.GetActionNameText(_parameter.actionButtons);
                        break;

                    default:
                        name = _parameter.Name;
                        break;
                }
                
                break;

            default:
                // Any other page returns without changing the message or the Save button.
                return;
        }

        // A Unity rich-text color tag built from three hex components followed by the text.
        string color_text = "<color=#{0}{1}{2}>{3}</color>";

        // Worked example: 255, 245 and 210 format as "ff", "f5" and "d2", giving
        // "<color=#fff5d2>name</color>".
        name = string.Format(color_text,
            COLOR_ITEM.r.ToString("x"),
            COLOR_ITEM.g.ToString("x"),
            COLOR_ITEM.b.ToString("x"), 
            name);
        
        text.text = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SlotSelectItem), name);

        // SetVisible(true) re-enables every button, so this call must come after showing the
        // window or Save becomes usable again.
        set_enable(ButtonType.Save, false); // アイテム選択は保存不可
    }

    /// <summary>
    /// スキルパネルメッセージセット
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_change_index"></param>
    public void SetSkillPanelIndex(int _index, int _change_index)
    {
        // Shown one-based. For example, _index 2 with _change_index 0 shows "3" and 1 in the
        // SlotReplace text.
        string index_num = (_index + 1).ToString();

        string message = string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SlotSelectPanelMessage), index_num) + '\n';

        // A negative change index means no panel is being replaced, so the plain save message is
        // used.
        if (0 <= _change_index)
        {
            message += string.Format(Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SlotReplace), index_num, _change_index + 1);
        }
        else
        {
            message += Singleton<TextDataManager>.Instance.GetMenuTextData(MenuTextID.SlotSave);
        }

        text.text = message;

        set_enable(ButtonType.Save, true); // スキルパネル選択は保存可能
    }

    //------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_visible"></param>
    public void SetVisible(bool _visible)
    {
        game_object.SetActive(_visible);
        // Responses are wired on open and removed on close, so hidden buttons stop reacting.
        set_response_all(_visible);

        // ウィンドウ開閉
        if (_visible)
        {
            // Opening registers the window with the focus manager at this class's Priority, and
            // closing unregisters it.
            WindowFocusManager.Instance.OpenWindow(this);
        }
        else
        {
            WindowFocusManager.Instance.CloseWindow(this);
        }
    }

    //--------------------------------
    /// <summary>
    /// 表示時に呼ぶ
    /// </summary>
    /// <param name="_enable"></param>
    private void set_response_all(bool _enable)
    {
        for (int i = 0; i < array_buttons.Length; i++)
        {
            if (_enable)
            {
                // Each button reports its own index, which on_button_response casts back to
                // ButtonType.
                array_buttons[i].SetResponse(on_button_response, i);
                array_buttons[i].SetDestinationColor();
            }
            else
            {
                array_buttons[i].SetNonResponse();
                array_buttons[i].SetDestinationColor();
            }
        }
    }

    //--------------------------------
    /// <summary>
    /// ボタンの応答無効化用
    /// </summary>
    private void set_enable(ButtonType _type, bool _enable)
    {
        CommonButton button = null;

        switch (_type)
        {
            case ButtonType.Back:
            case ButtonType.Save:
                // Both values index the array directly; any other value returns without changes.
                button = array_buttons[(int)_type];
                break;

            default:
                return;
        }

        if (_enable)
        {
            button.SetResponse(on_button_response, (int)_type);
        }
        else
        {
            // Disabling uses SetDeactive rather than the SetNonResponse used in set_response_all.
            button.SetDeactive();
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="_index"></param>
    private void on_button_response(int _index)
    {
        switch ((ButtonType)_index)
        {
            case ButtonType.Back:
                // Back returns to the current tab of the menu before playing the cancel sound.
                SlotConfigMenuManager.Instance.SelectCurrentTab();
                SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_CANCEL1);
                break;

            case ButtonType.Save:
                // Save asks the menu manager to save the slot, then plays the enter sound.
                SlotConfigMenuManager.Instance.SaveSlot();
                SoundManager.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
                break;

            default:
                return;
        }
    }

    #region IWindow メンバ

    /// <summary>
    /// ウィンドウの優先度
    /// </summary>
    public WindowPriority Priority
    {
        get { return WindowPriority.SlotConfigMessage; }
    }

    /// <summary>
    /// allPoint 割り当て可能か
    /// </summary>
    public bool IsEnableControll
    {
        // The window accepts control only while its root is active.
        get { return game_object.activeSelf; }
    }

    /// <summary>
    /// ウィンドウ操作キャンセル時の処理
    /// </summary>
    public void OnEscape()
    {
        // Escape behaves exactly like pressing Back.
        on_button_response((int)ButtonType.Back);
    }

    #endregion

    // ボタンタイプ定義
    public enum ButtonType
    {
        /// <summary>
        /// The values double as button indices and as the numeric suffix in the button paths.
        /// </summary>
        Back = 0,
        Save,
    }
}
