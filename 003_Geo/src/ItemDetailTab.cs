/*
 * Drives the Status and Skill tab pair on the item detail screen through a radio-button group
 * whose references come from the serialized AttachItemDetailTab. The constructor routes the
 * group's responses to callback_tab_button_event and selects Status. It also sizes, labels and
 * places the two buttons according to the screen type, and hides the whole tab for an equip
 * change. Each later press is mapped to a DetailArmsType, kept in detailArmsType, and passed to
 * the owner's callback, then to an optional external one, followed by a select sound. Initalize
 * moves the selection back to Status, and SetVisible cannot re-show a tab the constructor hid.
 */
using UnityEngine;
using WordsAndText;
using Geo.Common;


/// <summary>
/// Serializable so these scene references can be assigned in the Unity Inspector and handed to the
/// ItemDetailTab constructor.
/// </summary>
[System.Serializable]
public class AttachItemDetailTab
{
    public RectTransform RootTransform;
    public GameObject Background;
    public RadioCommonButton RadioButton;
    public AttachCommonButtonWithLabel StatusButton;
    public AttachCommonButtonWithLabel SkillButton;
}

/// <summary>
/// 詳細タブ管理.
/// </summary>
public class ItemDetailTab
{
    public enum DetailArmsType
    {
        Status = 0,
        Skill,
        /// <summary>
        /// None stands for any pressed button that is neither the Status nor the Skill button, such
        /// as one added through AddTabButton.
        /// </summary>
        None
    }

    private AttachItemDetailTab         attach_tab  = null;
    public DetailArmsType               detailArmsType;
    public delegate void CallbackTabEvent( DetailArmsType type );
    private CallbackTabEvent            callback_tab_event      = null;
    /// <summary>
    /// Second listener, set through SetExternalTabEvent. It is called after callback_tab_event on
    /// each accepted press.
    /// </summary>
    private CallbackTabEvent            add_radio_button_event  = null;
    /// <summary>
    /// Item and equip menus use the 72-high size; every other screen type uses the 82-high one.
    /// </summary>
    private readonly Vector2            tab_button_size_item_menu   = new Vector2( 282f, 72f );
    private readonly Vector2            tab_button_size_garage_menu = new Vector2( 282f, 82f );
    private readonly Vector2            pos_default_button_left     = new Vector2( -160f, 0f );
    private readonly Vector2            pos_default_button_right    = new Vector2( 160f, 0f );
    /// <summary>
    /// On the forge screen the two buttons sit 290 apart, starting at the origin, instead of the
    /// symmetric plus and minus 160 of the default layout.
    /// </summary>
    private readonly Vector2            pos_forge_button_left       = new Vector2( 0f, 0f );
    private readonly Vector2            pos_forge_button_right      = new Vector2( 290f, 0f );
    /// <summary>
    /// Cleared only by the EquipChange case in the constructor. Once it is false, SetVisible leaves
    /// the tab hidden for good.
    /// </summary>
    private bool                        visible_object              = true;

    /// <summary>
    /// コンストラクタ.
    /// アタッチした情報をもらう.
    /// </summary>
    /// <param name="_attach_tab">アタッチ情報.</param>
    public ItemDetailTab( AttachItemDetailTab _attach_tab, ItemDetailShowType _show_type, CallbackTabEvent _callback_tab_event )
    {
        this.attach_tab = _attach_tab;
        this.callback_tab_event = _callback_tab_event;

        // Buttons are identified by GameObject name: the handler compares Button.name and
        // SelectImmediate is passed it, so the Status and Skill buttons need distinct names.
        attach_tab.RadioButton.SetResponce( callback_tab_button_event );
        attach_tab.RadioButton.SelectImmediate( this.attach_tab.StatusButton.Button.name );

        RectTransform   status_rect = attach_tab.StatusButton.Button.GetComponent<RectTransform>();
        RectTransform   skill_rect  = attach_tab.SkillButton.Button.GetComponent<RectTransform>();

        // Only ItemMenu turns the background on. EquipChange and any unlisted type fall to the
        // default case and get the garage size, the same as the explicit garage, shop and forge
        // cases.
        switch ( _show_type )
        {
        case ItemDetailShowType.ItemMenu:
        {
            attach_tab.StatusButton.Button.SetButtonSize( tab_button_size_item_menu );
            attach_tab.SkillButton.Button.SetButtonSize( tab_button_size_item_menu );
            attach_tab.Background.SetActive( true );
        }
        break;

        case ItemDetailShowType.EquipMenu:
        {
            attach_tab.StatusButton.Button.SetButtonSize( tab_button_size_item_menu );
            attach_tab.SkillButton.Button.SetButtonSize( tab_button_size_item_menu );
            attach_tab.Background.SetActive( false );
        }
        break;

        case ItemDetailShowType.GarageMenu:
        case ItemDetailShowType.ShopMenuBuy:
        case ItemDetailShowType.ShopMenuSell:
        case ItemDetailShowType.ForgeDefault:
        {
            attach_tab.StatusButton.Button.SetButtonSize( tab_button_size_garage_menu );
            attach_tab.SkillButton.Button.SetButtonSize( tab_button_size_garage_menu );
            attach_tab.Background.SetActive( false );
        }
        break;

        default:
        {
            attach_tab.StatusButton.Button.SetButtonSize( tab_button_size_garage_menu );
            attach_tab.SkillButton.Button.SetButtonSize( tab_button_size_garage_menu );
            attach_tab.Background.SetActive( false );
        }
        break;
        }

        attach_tab.StatusButton.Label.LabelText.text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ArmsStatus );
        attach_tab.SkillButton.Label.LabelText.text = Singleton<TextDataManager>.Instance.GetMenuTextData( MenuTextID.ArmsSkill );

        // Placement is a separate switch. ForgeDefault gets the wide spacing, and EquipChange
        // hides the root without moving the buttons. All other types, ItemMenu included, get the
        // default plus and minus 160 spacing.
        switch ( _show_type )
        {
        //  武器選択画面の武器強化タブは間隔をあける.
        case ItemDetailShowType.ForgeDefault:
        {
            status_rect.anchoredPosition = pos_forge_button_left;
            skill_rect.anchoredPosition  = pos_forge_button_right;
        }
        break;

        //  交換のときは非表示.
        case ItemDetailShowType.EquipChange:
        {
            visible_object = false;
            attach_tab.RootTransform.gameObject.SetActive( false );
        }
        break;

        default:
        {
            status_rect.anchoredPosition = pos_default_button_left;
            skill_rect.anchoredPosition  = pos_default_button_right;
        }
        break;
        }

        // The field starts on Status to match the button selected above, even when the tab has
        // just been hidden.
        detailArmsType = DetailArmsType.Status;
    }

    /// <summary>
    /// 指定した名前の子オブジェクトを探す.
    /// </summary>
    /// <param name="_target_object">The _target_object.</param>
    /// <param name="_path_from_tagert">対象からみたパス</param>
    /// <returns></returns>
    GameObject find_game_object( GameObject _target_object, string _path_from_tagert )
    {
        // Returns null both for a null target and for a path that Transform.Find cannot resolve.
        if ( null == _target_object )
        {
            return null;
        }
        Transform   find_object = _target_object.transform.Find( _path_from_tagert );
        if ( null == find_object )
        {
            return null;
        }
        return find_object.gameObject;
    }



    /// <summary>
    /// タブの初期化.
    /// </summary>
    public void Initalize()
    {
        detailArmsType = DetailArmsType.Status;
        // Resets the field and the visible selection together so the two stay in step.
        this.attach_tab.RadioButton.SelectImmediate( this.attach_tab.StatusButton.Button.name );
    }




    /// <summary>
    /// ボタンが押された時のイベント.
    /// </summary>
    /// <param name="_button_name">押されたボタン名称.</param>
    private void callback_tab_button_event( string _button_name )
    {
        // Presses are ignored while the tab root is inactive in the hierarchy. In that case
        // neither callback fires, no sound plays, and detailArmsType keeps its last value.
        if ( !attach_tab.RootTransform.gameObject.activeInHierarchy )
        {   return; }

        if ( attach_tab.StatusButton.Button.name == _button_name )
        {
            detailArmsType = DetailArmsType.Status;
        }
        else if ( attach_tab.SkillButton.Button.name == _button_name )
        {
            detailArmsType = DetailArmsType.Skill;
        }
        else
        {
            detailArmsType = DetailArmsType.None;
        }

        // The owner's callback runs before the external one, and both receive the same value, for
        // example Skill after the Skill button is pressed.
        if ( null != callback_tab_event )
        {
            callback_tab_event( detailArmsType );
        }

        if ( null != add_radio_button_event )
        {
            add_radio_button_event( detailArmsType );
        }

        //  SE 再生.
        play_select_se();
    }

    /// <summary>
    /// タブボタンを追加.
    /// </summary>
    /// <param name="_add_common_button">追加したいボタン.</param>
    public void AddTabButton( CommonButton _add_common_button )
    {
        // A null button is ignored. Otherwise the button joins the radio group, and pressing it
        // later reports None.
        if ( null == _add_common_button )
        {   return; }

        attach_tab.RadioButton.AddRadioButton( _add_common_button );
        return;
    }

    //  外部での追加イベントによる処理追加.
    public void SetExternalTabEvent( CallbackTabEvent _callback_tab_event )
    {
        // Replaces any earlier external handler; passing null removes it.
        add_radio_button_event = _callback_tab_event;
    }

    public void SetButtonEnable( bool _enable )
    {
        attach_tab.RadioButton.SetEnable( _enable );
    }

    //  表示設定.
    public void SetVisible( bool _visible )
    {
        if ( !visible_object )
        {
            return;
        }
        attach_tab.RootTransform.gameObject.SetActive( _visible );
    }

    //  SE 再生.
    void play_select_se()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
    }
}
