/*
 * Drives one icon widget in the slot UI. The constructor looks up child Image and Text components
 * under a root GameObject by relative path, and SetIcon later repaints them from a
 * SlotIconParameter. SetIcon stores the parameter, resets the base color and icon visibility, and
 * then dispatches on the parameter's icon type to an action, bullet or emotion routine; the bullet
 * and emotion routines fall back to the action routine in some cases. Whether the widget is a
 * skill-panel icon is derived from current_skill. That decides which children are looked up and
 * whether the count, gun and element children are touched later. SetTransparent dims the whole
 * widget through a CanvasGroup and records the state in isTransparent.
 */
using UnityEngine;
using UnityEngine.UI;
using Geo.Common.GameParameter;

//=================================================
// 
//=================================================
public class SlotIcon
{
    //--------------------------------------
    // パスの定義
    //--------------------------------------
    private const string PATH_IMAGE_BASE = "bg";
    /// <summary>
    /// Paths are relative to the root object given to the constructor and are resolved with
    /// Transform.Find, so a slash descends one level.
    /// </summary>
    private const string PATH_IMAGE_ICON = "icon";
    private const string PATH_IMAGE_ICON_SUB = "icon_item_sub";
    private const string PATH_TEXT_SIZE = "text_size";
    // スキルパネル用
    private const string PATH_NUM = "num";
    /// <summary>
    /// Both texts sit under the num child; gobj_num, resolved from PATH_NUM, is the container that
    /// shows or hides them together.
    /// </summary>
    private const string PATH_NUM_TEXT = "num/Text";
    private const string PATH_NUM_TEXT_SUB = "num/Text_sub";
    /// <summary>
    /// Element badge image, looked up only for skill-panel icons.
    /// </summary>
    private const string PATH_GUN = "gun";

    //--------------------------------
    private GameObject game_object;

    // 基本
    private Image image_base;
    /// <summary>
    /// Looked up for every variant; a missing child leaves the field null.
    /// </summary>
    private Image image_icon;
    private Image image_icon_sub;
    private Text text_size;

    // スキルパネルのみ
    private GameObject gobj_num;
    /// <summary>
    /// These stay null unless is_skill_panel_icon was true when the constructor ran.
    /// </summary>
    private Text text_num;
    private Text text_num_sub;
    private Image image_icon_gun;

    /// <summary>
    /// Public and writable: changing it later changes is_skill_panel_icon for later calls, but not
    /// which children were looked up in the constructor.
    /// </summary>
    public UIBtlSpritesManager.Skill current_skill;

    //------------------------------------------
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_root_object"></param>
    public SlotIcon(GameObject _root_object, UIBtlSpritesManager.Skill _skill)
    {
        game_object = _root_object;
        current_skill = _skill;
        // Set without touching the CanvasGroup, so the flag reflects only this default or the last
        // SetTransparent call.
        isTransparent = false;

        // A null root still yields an instance, but every component field stays null.
        if (null == game_object)
        {
            return;
        }

        image_icon = this.find_child_component<Image>(PATH_IMAGE_ICON);
        image_icon_sub = this.find_child_component<Image>(PATH_IMAGE_ICON_SUB);
        text_size = this.find_child_component<Text>(PATH_TEXT_SIZE);

        // スキルパネルかそうじゃないか
        if (is_skill_panel_icon == false)
        {
            // Non-skill icons take their background from the bg child, while skill-panel icons use
            // the Image on the root itself.
            image_base = this.find_child_component<Image>(PATH_IMAGE_BASE);
            return;
        }

        image_base = game_object.GetComponent<Image>();
        gobj_num = this.find_child_object(PATH_NUM);
        text_num = this.find_child_component<Text>(PATH_NUM_TEXT);
        text_num_sub = this.find_child_component<Text>(PATH_NUM_TEXT_SUB);
        image_icon_gun = this.find_child_component<Image>(PATH_GUN);
    }

    /// <summary>
    /// 
    /// </summary>
    public bool isTransparent { get; private set; }

    /// <summary>
    /// True only for the five small buttons and the large button. Any other value, such as INVALID
    /// passed by SlotListObject, gives false.
    /// </summary>
    private bool is_skill_panel_icon
    {
        get
        {
            switch (current_skill)
            {
                case global::UIBtlSpritesManager.Skill.BTN_SMALL1:
                case global::UIBtlSpritesManager.Skill.BTN_SMALL2:
                case global::UIBtlSpritesManager.Skill.BTN_SMALL3:
                case global::UIBtlSpritesManager.Skill.BTN_SMALL4:
                case global::UIBtlSpritesManager.Skill.BTN_SMALL5:
                case global::UIBtlSpritesManager.Skill.BTN_LARGE:
                    return true;

                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public SlotIconParameter slotIconParameter { get; private set; }

    //------------------------------------------
    /// <summary>
    /// root からの相対パスで gameobject を検索
    /// </summary>
    /// <param name="_path"></param>
    /// <returns></returns>
    private GameObject find_child_object(string _path)
    {
        // Transform.Find takes a path relative to this transform and returns null when nothing
        // matches.
        var child_transform = game_object.transform.Find(_path);

        if (null == child_transform)
        {
            return null;
        }

        return child_transform.gameObject;
    }

    //------------------------------------------
    /// <summary>
    /// root からの相対パスで component を検索
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_path"></param>
    /// <returns></returns>
    private T find_child_component<T>(string _path) where T : Component
    {
        // Returns null both when the child is missing and when it has no T component, so callers
        // see a single null case.
        GameObject child_object = find_child_object(_path);

        if (null == child_object)
        {
            return null;
        }

        T component = child_object.GetComponent<T>();

        if (null == component)
        {
            return null;
        }

        return component;
    }

    //------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_parameter"></param>
    public void SetIcon(SlotIconParameter _parameter)
    {
        //--------------------------------
        // 引き数を保持
        //--------------------------------
        slotIconParameter = _parameter;

        // A null parameter is still stored, so slotIconParameter becomes null while the visuals
        // keep whatever the previous call drew.
        if (_parameter == null)
        {
            return;
        }

        //--------------------------------
        // 初期化
        //--------------------------------
        image_base.color = Color.white;
        // The NONE bullet case deactivates image_icon and no type routine reactivates it, so this
        // reset is what brings the icon back for the next parameter.
        image_icon.gameObject.SetActive(true);

        //--------------------------------
        // アイコンタイプによって表示分岐
        //--------------------------------
        switch (_parameter.iconType)
        {
            // iconType comes from pageType (BLADE gives ACTION, GUN gives BULLETES, CITY gives
            // EMOTION); any other page maps to MAX and lands in default, so only the reset above
            // is applied.
            case UIBtlSpritesManager.IconType.ACTION:
                set_action_icon(_parameter);
                break;

            case UIBtlSpritesManager.IconType.BULLETES:
                set_bullets_icon(_parameter);
                break;

            case UIBtlSpritesManager.IconType.EMOTION:
                set_emotion_icon(_parameter);
                break;

            default:
                break;
        }
    }

    //------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_parameter"></param>
    private void set_action_icon(SlotIconParameter _parameter)
    {
        // BASE
        image_base.color = UIBtlSkillPanels.Instance.actionBaseColor;

        // ICON
        set_material(UIBtlSkillPanels.MaterialType.Default);
        // Both the sprite and the tint are keyed by actionType, so one value picks the picture and
        // its color.
        image_icon.sprite = UIManager.Instance.BtlSpriteManager.ActionButton(_parameter.actionType);
        image_icon.color = UIBtlSkillPanels.Instance.ActionColor(_parameter.actionType);

        // ICON_SUB
        image_icon_sub.gameObject.SetActive(false);

        // SIZE
        text_size.gameObject.SetActive(false);

        // Non-skill icons have no count or gun children, and they also return before the alpha
        // reset below.
        if (is_skill_panel_icon == false)
        {
            return;
        }

        gobj_num.SetActive(false);
        image_icon_gun.gameObject.SetActive(false);

        // Jump and talk icons are dimmed through the same CanvasGroup, so restoring full alpha
        // here keeps an action drawn into that slot from staying dimmed.
        SetTransparent(false); // ※エモーションから戻ってくる時用
    }

    //------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_parameter"></param>
    private void set_bullets_icon(SlotIconParameter _parameter)
    {
        // CreateForGun returns a GUN parameter with null gunParam for an unset slot, and that slot
        // is drawn as an action icon from whatever actionType holds.
        if (_parameter.gunParam == null)
        {
            // アクションアイコンにする
            set_action_icon(_parameter);
            return;
        }

        // BASE
        image_base.color = UIBtlSkillPanels.Instance.actionBaseColor;

        // マテリアル
        set_material(UIBtlSkillPanels.MaterialType.ColorLayer);

        // テキスト部は常に可視
        SetTransparent(false);

        // ICON
        image_icon.sprite = UIManager.Instance.BtlSpriteManager.BulletButton(_parameter.gunParam.Bullet);

        // ICON_SUB
        image_icon_sub.gameObject.SetActive(false);

        // AIM and NONE return early and skip the element coloring below; the ARGM types show the
        // bullet count and every other type shows the size text.
        switch (_parameter.gunParam.Bullet)
        {
            case UIBtlSpritesManager.BulletType.AIM:
                // 照準用のアイコン
                if (is_skill_panel_icon)
                {
                    gobj_num.SetActive(false);
                    image_icon_gun.gameObject.SetActive(false);
                }

                text_size.gameObject.SetActive(false);
                // AIM keeps a white tint over the actionBaseColor background set above.
                image_icon.color = Color.white;
                return;

            case UIBtlSpritesManager.BulletType.NONE:
                // インベントリ未装備時
                if (is_skill_panel_icon)
                {
                    gobj_num.SetActive(false);
                    image_icon_gun.gameObject.SetActive(false);
                }

                // NONE hides the icon image itself, and it stays hidden until the next SetIcon
                // reactivates it.
                image_icon.gameObject.SetActive(false);
                text_size.gameObject.SetActive(false);
                return;

            case UIBtlSpritesManager.BulletType.ARGM_S:
            case UIBtlSpritesManager.BulletType.ARGM_M:
            case UIBtlSpritesManager.BulletType.ARGM_L:
            case UIBtlSpritesManager.BulletType.ARGM_LL:
            case UIBtlSpritesManager.BulletType.ARGM_PASS:
                // 弾数を表示する場合
                if (is_skill_panel_icon)
                {
                    // The count container is shown with the gun's bullet count.
                    gobj_num.SetActive(true);
                    // set_num_text clamps the displayed count to 99.
                    set_num_text(_parameter.gunParam.Num);
                }

                text_size.gameObject.SetActive(false);
                break;

            default:
                // サイズを表示する場合
                if (is_skill_panel_icon)
                {
                    gobj_num.SetActive(false);
                }

                text_size.gameObject.SetActive(true);
                // The size is written as plain text, and the text object is enabled for every
                // bullet type that reaches this case.
                text_size.text = _parameter.gunParam.Size.ToString();
                break;
        }

        // COLOR
        image_icon.color = UIBtlSkillPanels.Instance.ElementColor(_parameter.gunParam.Element);
        // These override the actionBaseColor set at the top, so counted and sized bullets take
        // both tint and background from the element.
        image_base.color = UIBtlSkillPanels.Instance.ElementBaseColor(_parameter.gunParam.Element);

        if (is_skill_panel_icon == false)
        {
            // スキルパネルではないので、属性アイコンは不要
            return;
        }

        // With no element the badge is hidden. Otherwise it gets the element sprite with a white
        // tint so the sprite's own colors show unchanged.
        switch (_parameter.gunParam.Element)
        {
            case UIBtlSpritesManager.ElementType.NONE:
                image_icon_gun.gameObject.SetActive(false);
                break;

            default:
                image_icon_gun.sprite = UIManager.Instance.BtlSpriteManager.ElementButton(_parameter.gunParam.Element);
                image_icon_gun.color = Color.white;
                image_icon_gun.gameObject.SetActive(true);
                break;
        }
    }

    //------------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_num"></param>
    private void set_num_text(int _num)
    {
        // Returns without changes when either text is missing, so the previously shown count
        // stays.
        if (null == text_num || null == text_num_sub)
        {
            return;
        }

        // Counts above 99 are clamped and drawn smaller with the sub text shown. For example, 150
        // shows "99" at font size 34 at textNumPosSmall, while 42 shows "42" at size 40 at
        // textNumPosNormal with the sub text hidden.
        if (99 < _num)
        {
            _num = 99;
            text_num_sub.gameObject.SetActive(true);
            text_num.fontSize = 34;
            text_num.rectTransform.anchoredPosition = UIBtlSkillPanels.textNumPosSmall;
        }
        else
        {
            text_num_sub.gameObject.SetActive(false);
            text_num.fontSize = 40;
            text_num.rectTransform.anchoredPosition = UIBtlSkillPanels.textNumPosNormal;
        }

        text_num.text = _num.ToString();
    }

    //------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_parameter"></param>
    private void set_emotion_icon(SlotIconParameter _parameter)
    {
        Sprite sprite = null;

        // This routine branches on the button rather than on the icon type, because the talk and
        // emotion buttons all share the CITY page.
        switch (_parameter.actionButtons)
        {
            case ActionButtons.ACTION_BUTTONS.Jump:
                // ジャンプに関しては、アクションアイコンと完全に一致するのでここで処理
                set_action_icon(_parameter);

                // set_action_icon resets alpha to full on skill-panel icons, so the dimming must
                // come after that call or it would be undone.
                SetTransparent(true);// ※ジャンプはエモーションの中にのみ存在するので必ず非表示
                return;

            case ActionButtons.ACTION_BUTTONS.TalkOff:
            case ActionButtons.ACTION_BUTTONS.TalkOn:
                // 会話ボタン（ピース）
                sprite = UIManager.Instance.BtlSpriteManager.TalkButton(_parameter.talkType);
                SetTransparent(true); // 会話はエモーションの中にのみ存在するので必ず非表示
                break;

            case ActionButtons.ACTION_BUTTONS.Emotion1:
            case ActionButtons.ACTION_BUTTONS.Emotion2:
            case ActionButtons.ACTION_BUTTONS.Emotion3:
            case ActionButtons.ACTION_BUTTONS.Emotion4:
                {
                    // The sprite name comes from the emotion data by emotionId and is then
                    // resolved to a sprite by name.
                    string sprite_id = Singleton<EmotionDataManager>.Instance.GetIconSpriteName(_parameter.emotionId);

                    sprite = UIManager.Instance.BtlSpriteManager.SpritebyName(sprite_id);
                    SetTransparent(false);// ※エモーションからスキルパネルに戻ってきた時用
                    break;
                }

            default:
                // Any other button returns here, leaving the previous sprite and colors apart from
                // the SetIcon reset.
                return;
        }

        // Shared tail for the talk and emotion cases: white tint, action background and default
        // material, with the count and gun children hidden.
        image_icon.sprite = sprite;

        image_base.color = UIBtlSkillPanels.Instance.actionBaseColor;

        image_icon.color = Color.white;

        set_material(UIBtlSkillPanels.MaterialType.Default);

        if (is_skill_panel_icon)
        {
            gobj_num.SetActive(false);
            image_icon_gun.gameObject.SetActive(false);
        }

        image_icon_sub.gameObject.SetActive(false);
        text_size.gameObject.SetActive(false);
    }

    //------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_type"></param>
    private void set_material(UIBtlSkillPanels.MaterialType _type)
    {
        // The main and sub icons get the same material so they render consistently.
        UIBtlSkillPanels.Instance.SetIconMaterial(image_icon, _type);
        UIBtlSkillPanels.Instance.SetIconMaterial(image_icon_sub, _type);
    }

    //------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_visible"></param>
    public void SetVisible(bool _visible)
    {
        // Deactivating the root also hides every child the routines above configured.
        game_object.SetActive(_visible);
    }

    //------------
    /// <summary>
    /// 
    /// </summary>
    /// <param name="_is_transparent"></param>
    public void SetTransparent(bool _is_transparent)
    {
        isTransparent = _is_transparent;

        // A transparent widget is drawn at 40% opacity and an opaque one at full opacity.
        float alpha = _is_transparent ? 0.4f : 1.0f;

        // The CanvasGroup alpha multiplies into every child graphic, so the icon, texts and badge
        // all dim together.
        game_object.GetComponentWithAdd<CanvasGroup>().alpha = alpha;
    }
}
