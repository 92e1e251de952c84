/*
 * Shows a name label and a 1-based number for each of six skill slots, using the children "slot_0"
 * to "slot_5" under "Panel/SkillPanels/NameAndNumber". The nested NameAndNumber wraps one slot's
 * root, its number RectTransform and its name Text. The outer class keeps an array of these
 * indexed by a UIBtlSpritesManager.Skill value cast to int, and every public call checks that
 * index against the array bounds. Number offsets are set once in the constructor from the slot
 * size. Name offsets are set on each SetPos call and depend on state, placing small slots higher
 * during skill panel selection. Gun-page parameters for the two normal shot actions take their
 * label from the action name text instead of the parameter's Name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スロットパネルの名前
/// </summary>
public class SlotPanelName
{
    /// <summary>
    /// 名前と番号
    /// </summary>
    private class NameAndNumber
    {
        /// <summary>
        /// Number and name positions are set on these children, relative to the slot root that
        /// SetPos moves.
        /// </summary>
        private RectTransform transform_root;       // ルート
        private RectTransform transform_number;     // 番号
        private Text text_name;                     // 名前

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_gobj_root">ルート</param>
        /// <param name="_number">番号</param>
        public NameAndNumber(GameObject _gobj_root, int _number)
        {
            transform_root = _gobj_root.GetComponent<RectTransform>();
            // The nested class reads the outer class's private path and size constants, which C#
            // allows for nested types.
            transform_number = find_component<RectTransform>(PATH_NUMBER);

            Text text_number = find_component<Text>(PATH_NUMBER_TEXT);
            // The number is written once as the 1-based slot index; afterwards only its visibility
            // and position change.
            text_number.text = _number.ToString();

            text_name = find_component<Text>(PATH_NAME);
            // Every name label is set to a font size of 30, whatever the prefab holds.
            text_name.fontSize = SIZE_TEXT;
        }

        /// <summary>
        /// コンポーネント検索
        /// </summary>
        /// <param name="_path">パス</param>
        /// <returns>コンポーネント</returns>
        private T find_component<T>(string _path) where T : Component
        {
            // Each missing step (root, child or component) yields null instead of throwing.
            if (null == transform_root) {
                return(T)(object)null;
            }

            Transform transform = transform_root.Find(_path);
            if (null == transform) {
                return(T)(object)null;
            }

            T component = transform.GetComponent<T>();
            if (null == component) {
                return(T)(object)null;
            }

            return component;
        }

        /// <summary>
        /// 番号の表示
        /// </summary>
        /// <param name="_visible">表示フラグ</param>
        public void SetVisibleNumber(bool _visible)
        {
            transform_number.gameObject.SetActive(_visible);
        }

        /// <summary>
        /// パネル名のセット
        /// </summary>
        /// <param name="_name">名前</param>
        public void SetName(string _name)
        {
            text_name.text = _name;
        }

        /// <summary>
        /// 名前の位置セット
        /// </summary>
        /// <param name="_pos">位置</param>
        public void SetNamePos(Vector2 _pos)
        {
            // Moves the name text's own RectTransform, so the offset is relative to the slot root,
            // not the panel.
            text_name.rectTransform.anchoredPosition = _pos;
        }

        /// <summary>
        /// 数字の位置セット
        /// </summary>
        /// <param name="_pos">位置</param>
        public void SetNumberPos(Vector2 _pos)
        {
            transform_number.anchoredPosition = _pos;
        }

        /// <summary>
        /// 位置セット
        /// </summary>
        /// <param name="_pos">位置</param>
        public void SetPos(Vector2 _pos)
        {
            // Sets localPosition, not anchoredPosition, so the value is applied in the parent's
            // local space.
            transform_root.localPosition = _pos;
        }

    }

    private const string PATH_ROOT = "Panel/SkillPanels/NameAndNumber";     //!< パス)   ルート
    /// <summary>
    /// The slot index is appended to this prefix, e.g. i = 3 gives "slot_3".
    /// </summary>
    private const string PATH_SLOT = "slot_";                               //!< パス)   スロット
    private const string PATH_NUMBER = "Number";                            //!< パス)   番号
    private const string PATH_NUMBER_TEXT = "Number/text";                  //!< パス)   番号
    private const string PATH_NAME = "text_name";                           //!< パス)   パネル名
    private const int SIZE_TEXT = 30;                                       //!< サイズ) テキストのサイズ
    /// <summary>
    /// Fixes both the array size and the loop ranges, so index 0 to 5 map to "slot_0" to "slot_5"
    /// and numbers 1 to 6.
    /// </summary>
    private const int MAX_SLOT = 6;                                         //!< 最大数) 全スロット数

    private static readonly Vector2 ADD_POS_TEXT_SMALL = new Vector2(0, 80);            //!< 位置) テキスト加算量 小カードスロット
    /// <summary>
    /// 20 higher than ADD_POS_TEXT_SMALL; used for small slots in the two skill panel states.
    /// </summary>
    private static readonly Vector2 ADD_POS_TEXT_SMALL_UPPER = new Vector2(0, 100);     //!< 位置) テキスト加算量 小カードスロット 少し上
    /// <summary>
    /// Negative y: middle and large slots put the name lower than the slot root, while small slots
    /// put it higher.
    /// </summary>
    private static readonly Vector2 ADD_POS_TEXT_MIDDLE = new Vector2(0, -120);         //!< 位置) テキスト加算量 中カードスロット
    private static readonly Vector2 ADD_POS_TEXT_LARGE = new Vector2(0, -140);          //!< 位置) テキスト加算量 大カードスロット
    private static readonly Vector2 ADD_POS_NUMBER_SMALL = new Vector2(0, 30);          //!< 位置) 番号加算量 小カードスロット
    private static readonly Vector2 ADD_POS_NUMBER_MIDDLE = new Vector2(0, 45);         //!< 位置) 番号加算量 中カードスロット
    private static readonly Vector2 ADD_POS_NUMBER_LARGE = new Vector2(0, 60);          //!< 位置) 番号加算量 大カードスロット

    private GameObject game_object;                                                     //!< ゲームオブジェクト
    private NameAndNumber[] array_name_and_numbers;                                     //!< 名前と番号

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SlotPanelName()
    {
        game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject(PATH_ROOT);

        // The array and every entry are created here and never replaced, so the bounds checks
        // below compare against a length of 6.
        array_name_and_numbers = new NameAndNumber[MAX_SLOT];
        for (int i = 0; i < MAX_SLOT; ++i) {
            GameObject gobj = find_child_object(PATH_SLOT + i);
            NameAndNumber nan = new NameAndNumber(gobj, i + 1);
            array_name_and_numbers[i] = nan;

            // Index i is also cast to Skill to choose the number offset; a Skill value that no
            // case lists gets Vector2.zero.
            array_name_and_numbers[i].SetNumberPos(pos_number((UIBtlSpritesManager.Skill)i));
        }
    }

    /// <summary>
    /// ゲームオブジェクトの参照を取得
    /// </summary>
    /// <param name="_path">パス</param>
    /// <returns>ゲームオブジェクト</returns>
    private GameObject find_child_object(string _path)
    {
        if (null == game_object) {
            return null;
        }

        Transform find_obj = game_object.transform.Find(_path);
        if (null == find_obj) {
            return null;
        }
        return find_obj.gameObject;
    }

    /// <summary>
    /// 番号の表示
    /// </summary>
    /// <param name="_visible">表示フラグ</param>
    public void SetVisibleNumberAll(bool _visible)
    {
        // Goes through SetVisibleNumber, so each index gets the same bounds check as a single
        // call.
        for (int i = 0; i < MAX_SLOT; ++i) {
            SetVisibleNumber((UIBtlSpritesManager.Skill)i, _visible);
        }
    }

    /// <summary>
    /// 番号の表示
    /// </summary>
    /// <param name="_visible">表示フラグ</param>
    public void SetVisibleNumber(UIBtlSpritesManager.Skill _skill, bool _visible)
    {
        int index = (int)_skill;
        // Skill values outside 0 to 5 are ignored without error.
        if(index < 0 || index >= array_name_and_numbers.Length) {
            return;
        }

        array_name_and_numbers[index].SetVisibleNumber(_visible);
    }

    /// <summary>
    /// スキルパネルのセット
    /// </summary>
    /// <param name="_skill">スキル</param>
    /// <param name="_parameter">パラメーター</param>
    public void SetSkillPanel(UIBtlSpritesManager.Skill _skill, SlotIconParameter _parameter)
    {
        // A null parameter leaves the name empty, which clears that slot's label.
        string name = string.Empty;
        if (_parameter != null) {
            // Only gun-page parameters go through get_gun_type_name; every other page uses Name
            // directly.
            if (_parameter.pageType == UIBtlSpritesManager.PageType.GUN) {
                name = get_gun_type_name(_parameter);
            } else {
                name = _parameter.Name;
            }
        }

        int index = (int)_skill;
        if(index < 0 || index >= array_name_and_numbers.Length) {
            return;
        }

        array_name_and_numbers[index].SetName(name);
    }

    /// <summary>
    /// 銃タイプの名称を取得
    /// </summary>
    /// <param name="_parameter">パラメータ</param>
    /// <returns>銃タイプの名称</returns>
    private string get_gun_type_name(SlotIconParameter _parameter)
    {
        if(_parameter == null) {
            return string.Empty;
        }

        // Only the two normal shot actions use the action name text; every other gun action falls
        // back to the parameter's Name.
        switch (_parameter.actionButtons) {
            case ActionButtons.ACTION_BUTTONS.ShotNormalMain:
            case ActionButtons.ACTION_BUTTONS.ShotNormalSub:
                return Singleton<TextDataManager>.Instance.GetActionNameText(_parameter.actionButtons);
            default:
                return _parameter.Name;
        }
    }

    /// <summary>
    /// 位置のセット
    /// </summary>
    /// <param name="_skill">スキル</param>
    /// <param name="_local_pos">UIのローカル位置</param>
    public void SetPos(UIBtlSpritesManager.Skill _skill, Vector3 _local_pos, SlotConfigMenuManager.State _state)
    {
        int index = (int)_skill;
        if(index < 0 || index >= array_name_and_numbers.Length) {
            return;
        }

        // The Vector3 argument narrows implicitly to Vector2, dropping z, and widens back with z =
        // 0 when assigned to localPosition. The name offset is recalculated from the state on
        // every call.
        array_name_and_numbers[index].SetPos(_local_pos);
        array_name_and_numbers[index].SetNamePos(pos_text(_skill, _state));
    }

    /// <summary>
    /// 少し上に上げた位置の状態か
    /// </summary>
    /// <param name="_state">状態</param>
    /// <returns>少し上に上げた位置の状態ならtrue</returns>
    private bool is_upper_text_state(SlotConfigMenuManager.State _state)
    {
        // True for both skill panel states, the same pair that set_pos and set_size in
        // SlotPanelMenu map to the PANEL_ layout.
        switch (_state) {
            case SlotConfigMenuManager.State.SelectSkillPanel:      // スキルパネル選択
            case SlotConfigMenuManager.State.SelectedSkillPanel:    // スキルパネル選択後
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// テキストの位置加算量
    /// </summary>
    /// <param name="_skill">スキルの種類</param>
    /// <returns>テキストの位置加算量</returns>
    private Vector2 pos_text(UIBtlSpritesManager.Skill _skill, SlotConfigMenuManager.State _state)
    {
        // Example: BTN_SMALL2 in SelectSkillPanel returns (0, 100), and in SelectAction returns
        // (0, 80); BTN_SMALL5 and BTN_LARGE ignore the state.
        switch (_skill) {
            case UIBtlSpritesManager.Skill.BTN_SMALL1:      // 小カードスロット
            case UIBtlSpritesManager.Skill.BTN_SMALL2:      // 小カードスロット
            case UIBtlSpritesManager.Skill.BTN_SMALL3:      // 小カードスロット
            case UIBtlSpritesManager.Skill.BTN_SMALL4:      // 小カードスロット
                if (is_upper_text_state(_state)) {
                    return ADD_POS_TEXT_SMALL_UPPER;
                }
                return ADD_POS_TEXT_SMALL;
            case UIBtlSpritesManager.Skill.BTN_SMALL5:      // 中カードスロット
                return ADD_POS_TEXT_MIDDLE;
            case UIBtlSpritesManager.Skill.BTN_LARGE:       // 大カードスロット
                return ADD_POS_TEXT_LARGE;
            default:                                        // それ以外
                return Vector2.zero;
        }
    }

    /// <summary>
    /// 番号の位置加算量
    /// </summary>
    /// <param name="_skill">スキルの種類</param>
    /// <returns>番号の位置加算量</returns>
    private Vector2 pos_number(UIBtlSpritesManager.Skill _skill)
    {
        // Does not depend on state; it is applied only once, in the constructor.
        switch (_skill) {
            case UIBtlSpritesManager.Skill.BTN_SMALL1:      // 小カードスロット
            case UIBtlSpritesManager.Skill.BTN_SMALL2:      // 小カードスロット
            case UIBtlSpritesManager.Skill.BTN_SMALL3:      // 小カードスロット
            case UIBtlSpritesManager.Skill.BTN_SMALL4:      // 小カードスロット
                return ADD_POS_NUMBER_SMALL;
            case UIBtlSpritesManager.Skill.BTN_SMALL5:      // 中カードスロット
                return ADD_POS_NUMBER_MIDDLE;
            case UIBtlSpritesManager.Skill.BTN_LARGE:       // 大カードスロット
                return ADD_POS_NUMBER_LARGE;
            default:                                        // それ以外
                return Vector2.zero;
        }
    }
}
