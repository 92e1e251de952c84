/*
 * Runs the slot configuration popup as a small state machine over State: a tab list, an action
 * page, a skill-panel pick, a picked result and an equipment detail sub-window. Start gathers
 * window references and helper menus once text data is ready, and only then lets SetActive open
 * the popup. Helper lists call back into SelectActionList, SelectSkillPanel and
 * ShowEquipDetailsWindow, and each of these moves the state through set_state, which shows or
 * hides helpers and swaps the close icon. The close button and Escape share one path: they step
 * back to the tab list, offering to save unsaved slot changes, or close the popup from the tab
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Geo.Common;
using System.Collections.Generic;
using WordsAndText;

/// <summary>
/// XbgJXbg_ŗp̎Ǘ
///
/// </summary>
public class SlotConfigMenuManager : SingletonMonoBehaviour< SlotConfigMenuManager >
                                   , IWindow
{
  #region enum

  /// <summary>
  /// Ԍq
  /// </summary>
  public enum State
  {
    /// <summary>
    /// What each value shows is decided in set_state's switch. Update ticks helpers only in
    /// SelectAction and SelectSkillPanel.
    /// </summary>
    SelectTabList, // ^ǵstX^SelectActionւ̑匳
    SelectAction, // ^ɉ`Ԃ-X/׹/RV`ؒIݒвŹxA̹IO`Ԃ
    SelectSkillPanel, // `[Wɔԍ `ݒIvSelectedSkillPanelւ̑匳
    SelectedSkillPanel, // `[Wɔԍ `ݒIς `ytX^SelectTabListւ̑匳
    SubWindow // Egp`
  }

  #endregion enum

  #region define

  public const string PATH_ROOT = "SubMenu/SlotConfigMenu";
  private const string PATH_SLOT_SELECT = "SlotItemSelect";
  private const string PATH_CLOSE = "SlotConfigTitle/SlotConfigClose";
  private const string PATH_IMAGE = "/Image";
  private const string PATH_TITLE_TEXT = "SlotConfigTitle/text"; // e@
  private const string PATH_SELECT_CAPTION = "SlotItemSelect/caption_text";
  private const string PATH_SELECT_INFO = "SlotItemSelect/infomation_text";
  private const string PATH_SUB_WINDOW = "SubWindow";

  #endregion define

  #region member variable

  private PopUpWindow window = null; // EBhE
  private CommonButton button_close = null; // {^


  private GameObject gobj_slot_item_select = null;
  private Text text_title = null; // ^CgeLXg
  private Image close_image = null;
  private Text text_select_caption = null; // I L^C^XeLXg
  private Text text_select_info = null; // I ANV^xeLXg

  private SlotTitleMenu slot_title_menu = null; // XbgJXbgj[̎Ǘ
  private SlotActionSelectMenu select_action_menu = null; // bgI̎Ǘ
  private SlotTabMenu tab_menu = null; // ^Ǘ
  private SlotSkillPanels skill_panels = null; // `Ǘ
  private SlotPanelMenu slot_panel_menu = null; // I͂Ä̗Ǘ
  private SlotMessage slot_message = null; // bZ[W͂Ä̗Ǘ
  private SlotIconParameter select_parameter = null; // I񂾃Icoñp[^

  private EquipDetailWindow slot_sub_window = null; // Eց

  private State state = State.SelectTabList; // Ԍq

  /// <summary>
  /// Stays false until Start has filled every reference. SetActive returns early while it is false.
  /// </summary>
  private bool is_enable_manager = false; // ̃}l[W̗L

  #endregion member variable

  #region public accessor

  
  public UIBtlSpritesManager.PageType currentPageType
  {
    get
    {
      // Before Start creates tab_menu this reports MAX, and SlotConfigMessageBox.Show then returns
      // without showing a box.
      if ( null == this.tab_menu ) { return UIBtlSpritesManager.PageType.MAX; }
      return this.tab_menu.currentPageType;
    }
  }

  public bool isChangedSlot
  {
    get
    {
      if ( null == this.skill_panels ) { return false; }

      // @Xbgɕύ쒆ł
      return this.skill_panels.isChangedSlot;
    }
  }

  public bool isShow
  {
    get
    {
      if ( null == this.window ) { return false; }

      return this.window.isShow;
    }
  }

  #endregion public accessor

  #region MonoBehaviour method

  /// <summary>
  /// Awakeݒ
  /// </summary>
  private void Awake()
  {
    // peeM
    SetParent( "SubMenuManager" );

    // R[`OStɃ}l[W̗L𖳌ɂ
    this.is_enable_manager = false;
  }

  /// <summary>
  /// Runs as a coroutine. The window is fetched and hidden at once, then Start yields a frame at a
  /// time until TextDataManager is ready, and only after that fetches texts, buttons and helpers.
  /// </summary>
  private IEnumerator Start()
  {
    GameObject gobj_root = UIManager.FindChildObject( PATH_ROOT );

    // EBhE̎擾
    this.window = gobj_root.GetComponentWithAdd<PopUpWindow>();
    // oꎞEBhE̍WݒBʒuɖ߂Ƃɂ͍ĂݒBinit_windowŉB
    this.window.SetTranslate( Vector2.zero, Vector2.zero, InterpolationType.None );
    // Hidden without animation, so the popup stays invisible during the frames spent waiting for
    // text data.
    this.window.HideImmediately();

    while ( !Singleton< TextDataManager >.Instance.isReady ) { yield return null; }

    // ^CgeLxg̎擾
    this.text_title = this.find_child_component<Text>( PATH_TITLE_TEXT );

    // {^̎擾
    GameObject gobj_close = this.FindChildObject( PATH_CLOSE );
    this.button_close = gobj_close.GetComponent< CommonButton >();

    this.button_close.SetResponse( callback_close_event );
    this.close_image = this.find_child_component<Image>( PATH_CLOSE + PATH_IMAGE );

    this.gobj_slot_item_select = this.FindChildObject( PATH_SLOT_SELECT );
    this.text_select_caption = this.find_child_component<Text>( PATH_SELECT_CAPTION );
    this.text_select_info = this.find_child_component<Text>( PATH_SELECT_INFO );

    // init_window is handed to SubMenuManager to call later; it does nothing unless this popup is
    // shown.
    SingletonMonoBehaviour<SubMenuManager>.Instance.RegisterInitialize( this.init_window );

    // e}l[W[̏
    this.slot_title_menu = new SlotTitleMenu();
    this.select_action_menu = new SlotActionSelectMenu();
    this.tab_menu = new SlotTabMenu();
    this.slot_message = new SlotMessage();
    this.skill_panels = new SlotSkillPanels();
    this.slot_panel_menu = new SlotPanelMenu();

    // peԂN
    GameObject gobj_sub_window = this.FindChildObject( PATH_SUB_WINDOW );
    this.slot_sub_window = gobj_sub_window.GetComponent< EquipDetailWindow >();

    // dl
    this.is_enable_manager = true;
  }

  /// <summary>
  /// WindowFocusׁAEBhE؂ɒʒum
  /// </summary>
  private void init_window()
  {
    if( null == this.window )
    {
      return;
    }
    if( !this.isShow )
    {
      return;
    }

    // G^̌ĂAǉŏ
    this.window.HideImmediately();
    if ( this.slot_message.IsEnableControll )
    {
      this.slot_message.SetVisible( false );
    }
    Singleton< WindowFocusManager >.Instance.CloseWindow( this );
  }

  public GameObject FindChildObject
  (
    string _path
  )
  {
    if( null == this.window )
    {
      return null;
    }

    // Paths are relative to the popup window's transform, for example
    // "SlotConfigTitle/SlotConfigClose".
    Transform t = this.window.transform.Find( _path );
    if( null == t )
    {
      return null;
    }

    return t.gameObject;
  }

  // qIuWFNg̃Rs[lg
  private T find_child_component< T >
  (
    string _path
  ) where T : UnityEngine.Component
  {
    GameObject child_object = this.FindChildObject( _path );
    if ( null == child_object ) { return null; }
    
    T component = child_object.GetComponent< T >();
    if ( null == component ) { return null; }

    return component;
  }

  private void Update()
  {
    if ( !this.isShow ) { return; }

    // Only the action page and the skill-panel pick need per-frame updates; the other states run
    // on button callbacks alone.
    switch ( this.state )
    {
    case State.SelectAction:
      {
        this.select_action_menu.Update();
      }
      break;

    case State.SelectSkillPanel:
      {
        this.slot_panel_menu.Update();
      }
      break;
    }
  }

  private void callback_close_event()
  {
    // {^SE
    play_se_enter();

    this.button_close.SetResponse( callback_close_event );

    // ^CgȊl
    if ( State.SelectTabList != this.state )
    {
      // ʂɈړĂ郁bZ[W\悤Ƃ
      if ( this.skill_panels.isChangedSlot )
      {
        // @ύ쒆
        SlotConfigMessageBox.Show
        (
          SlotConfigMessageBox.MessageType.SlotChangeAndNotSave
        , on_back_and_save_event
        , change_back_event
        );
      }
      else
      {
        // @ύX֖Ƃ
        this.change_back_event();
      }

      // Returns without closing. From any deeper state the button only steps back to the tab list,
      // either at once or after the save prompt. In that prompt, Yes saves through
      // on_back_and_save_event and No discards through change_back_event.
      return;
    }

    // Reached only from SelectTabList, where the button closes the popup.
    this.SetActive( false );
  }

  /// <summary>
  /// m킹ߒɕۑĖ
  /// </summary>
  private void on_back_and_save_event()
  {
    // SaveSlot moves to SelectAction itself, and change_back_event then moves on to SelectTabList.
    // The prompt's Yes therefore ends on the tab list, just as No does.
    this.SaveSlot();
    change_back_event();
  }

  /// <summary>
  /// ugjl΁AeIԂɖ߂
  /// </summary>
  private void change_back_event()
  {
    // ^CgI[Wp
    this.set_state( State.SelectTabList );
    // Redraws the current tab's page and slot icons without a second state change (the last
    // argument is false).
    this.SetTab( this.currentPageType, true, true, false );

    // Close{^
    this.button_close.SetResponse( callback_close_event );
  }

  /// <summary>
  /// Compares the state still stored in this.state with the one being entered, so it must run
  /// before set_state assigns the new one. Leaving SelectTabList shows BACK and returning to it
  /// shows CLOSE. Moves between deeper states, such as SelectAction to SelectSkillPanel, keep the
  /// current sprite.
  /// </summary>
  private void set_close_icon
  (
    State _next_state
  )
  {
    UIBtlSpritesManager.IconButtonType icon_type;
    if( State.SelectTabList == this.state )
    {
      if( State.SelectTabList != _next_state )
      {
        icon_type = UIBtlSpritesManager.IconButtonType.BACK;
      }
      else
      {
        return;
      }
    }
    else
    {
      if( State.SelectTabList == _next_state )
      {
        icon_type = UIBtlSpritesManager.IconButtonType.CLOSE;
      }
      else
      {
        return;
      }
    }



    this.close_image.sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.GetIconButtonSprite( icon_type );
  }

  //
  // o^
  //

  /// <summary>
  /// XbgI
  /// </summary>
  /// <param name="_active"></param>
  public void SetActive( bool _active )
  {
    // Ignored until Start has completed.
    if( false == this.is_enable_manager ) { return; }

    if ( _active )
    {
      // EBhEA\
      this.window.Show();

      // ݃Ar[鏉IcolorŊm
      this.button_close.SetDestinationColor();

      // ʒu̒
      this.SetTab( UIBtlSpritesManager.PageType.BLADE, true, true, false );
      
      // tab list Ԃɂ
      this.set_state( State.SelectTabList );

      // Set directly because set_close_icon leaves the sprite alone when the previous state was
      // already SelectTabList.
      this.close_image.sprite = SingletonMonoBehaviour< UIManager >.Instance.BtlSpriteManager.GetIconButtonSprite( UIBtlSpritesManager.IconButtonType.CLOSE );

      // SE
      play_se_window();

      // t[J
      Singleton< WindowFocusManager >.Instance.OpenWindow( this );
    }
    else
    {
      // EBhE\, Aj[V[n߂
      this.window.Hide();

      // t[tbN
      Singleton< WindowFocusManager >.Instance.CloseWindow( this );
    }

    // Runs for both opening and closing, passing the new active flag.
    SingletonMonoBehaviour< SubMenuManager >.Instance.SetUpPopWindow( _active );
  }

  /// <summary>
  /// _Ăяo
  /// </summary>
  private void set_state( State _state )
  {
    // Called before the switch and before the assignment, so it still sees the previous state.
    this.set_close_icon( _state );
    switch ( _state )
    {
    case State.SelectTabList:
      {
        // ^CgZbg
        this.text_title.text = Singleton< TextDataManager >.Instance.GetMenuTextData( MenuTextID.SlotConfigMenuTitle );

        // ANV
        this.slot_title_menu.SetActive( true );
        this.tab_menu.SetActive( false );
        this.gobj_slot_item_select.SetActive( false );

        // SēĺύڂȂ
        this.skill_panels.SetButtonResponseAll( false );

        // bZ[W
        this.slot_message.SetVisible( false );

        this.skill_panels.SetVisibleNumberAll( false );

        // 
        this.slot_sub_window.HideImmediately();
      }
      break;

    case State.SelectAction:
      {
        this.tab_menu.SetActive( true );
        this.slot_title_menu.SetActive( false );
        this.gobj_slot_item_select.SetActive( true );

        // SēĺύڂȂ
        this.skill_panels.SetButtonResponseAll( false );

        // bZ[W
        this.slot_message.SetVisible( false );

        // Tab buttons are re-enabled only when SelectAction is entered from another state, for
        // example on return from SubWindow, which disables them.
        if ( State.SelectAction != this.state )
        {
          this.tab_menu.SetButtonEnable(true);
        }

        this.skill_panels.SetVisibleNumberAll( true );
      }
      break;

    case State.SelectSkillPanel:
      {
        this.slot_title_menu.SetActive( false );
        this.gobj_slot_item_select.SetActive( false );

        // ,J݃Ar[肷
        this.skill_panels.SetButtonResponseAll( true );

        // bZ[W
        this.slot_message.SetVisible( true );
      }
      break;

    // No visual change here; the state is still recorded and passed to slot_panel_menu below.
    case State.SelectedSkillPanel:
      break;

    case State.SubWindow:
      {
        // {off
        this.tab_menu.SetButtonEnable( false );
      }
      break;
    }

    // ݂̏Ԃݒ
    this.state = _state;

    // e}l[W[ԍX시
    this.slot_panel_menu.SetState( _state );
  }

  /// <summary>
  /// ^ݒ
  /// </summary>
  /// <param name="_type"></param>
  public void SetTab
  (
    UIBtlSpritesManager.PageType _type
  , bool _force_select
  , bool _reset_slot
  , bool _state_change
  )
  {
    // Iĉ\ȍڂw
    this.select_action_menu.AllPageHide();

    // e}l[W[̏
    if ( _state_change )
    {
      // Entering SelectAction first lets the check below show the page. With _state_change false,
      // the page is set only if the menu is already in SelectAction.
      this.set_state( State.SelectAction );
    }

    if ( State.SelectAction == this.state )
    {
      this.select_action_menu.SetPage( _type );
    }

    // Slot icons for _type are reloaded with the state as it stands after any change above.
    if ( _reset_slot )
    {
      // `[Widb
      this.skill_panels.SetSlotIcon( _type, this.state );
    }
    if ( _force_select )
    {
      // J[\͉ɂĎݒ肷@
      this.tab_menu.SelectTab( _type );
    }

    // ItLXgݒ
    WordsAndText.MenuTextID caption_id;
    WordsAndText.MenuTextID info_id;
    // Every known page uses the same info label and differs only in caption. Any other type, such
    // as MAX, returns here and leaves both texts as they were.
    switch ( _type )
    {
    case UIBtlSpritesManager.PageType.BLADE:
      {
        caption_id = MenuTextID.SlotBladesCaption;
        info_id = MenuTextID.SlotActionLabel;
      }
      break;

    case UIBtlSpritesManager.PageType.GUN:
      {
        caption_id = MenuTextID.SlotGunsCaption;
        info_id = MenuTextID.SlotActionLabel;
      }
      break;

    case UIBtlSpritesManager.PageType.CITY:
      {
        caption_id = MenuTextID.SlotCityCaption;
        info_id = MenuTextID.SlotActionLabel;
      }
      break;

    default:
      return;
    }

    this.text_select_caption.text = Singleton< TextDataManager >.Instance.GetMenuTextData( caption_id );
    this.text_select_info.text = Singleton< TextDataManager >.Instance.GetMenuTextData( info_id );
  }

  /// <summary>
  /// ݂̃^̕ʒuɈړ
  /// </summary>
  public void SelectCurrentTab()
  {
    // @ȂĂݒľݍ݂݂B
    this.SetTab
    (
      this.tab_menu.currentPageType
    , false
    , false
    , true
    );

    // peXγ
    this.skill_panels.RefreshPos( this.state );
  }

  /// <summary>
  /// {^Icoñpl
  /// </summary>
  public void SelectActionList( SlotIconParameter _parameter )
  {
    // `Ԃֈړ
    this.set_state( State.SelectSkillPanel );

    // Kept for SelectSkillPanel, which does nothing while this is null.
    this.select_parameter = _parameter;
    this.slot_message.SetSelectIconParameter( _parameter );

    // peXγ
    this.skill_panels.RefreshPos( this.state );
  }

  /// <summary>
  /// [W̔ԍwicon̏
  /// </summary>
  /// <param name="_index"></param>
  public void SelectSkillPanel
  (
    int _index
  )
  {
    // Guards against a panel pick before any icon has been chosen through SelectActionList.
    if ( null == this.select_parameter ) { return; }


    // ݒAΉgpɂĕύX
    UIBtlSpritesManager.Skill new_skill = UIBtlSpritesManager.Skill.INVALID;
    // For ACTION and BULLETES icons, the panel index is cast to Skill and ChangeSlotIcon returns a
    // Skill, which is passed on to the message as an int. Any other icon type is placed with
    // SetSlotIcon, and new_skill stays INVALID. For example, index 2 with an ACTION icon passes
    // (Skill)2.
    switch ( this.select_parameter.iconType )
    {
    // tab_pageɉ
    // ył୲ɂɎg Tabɕϊ
    case UIBtlSpritesManager.IconType.ACTION:
    case UIBtlSpritesManager.IconType.BULLETES:
      {
        new_skill = this.skill_panels.ChangeSlotIcon( (UIBtlSpritesManager.Skill)_index, this.select_parameter );
      }
      break;

    // ݒ
    default:
      {
        this.skill_panels.SetSlotIcon( (UIBtlSpritesManager.Skill)_index, this.select_parameter );
      }
      break;
    }

    // bZ[Wɐݒw̒m点
    this.slot_message.SetSkillPanelIndex( _index, (int)new_skill );

    // Ԃֈړ
    this.set_state( State.SelectedSkillPanel );
  }

  /// <summary>
  /// Sde
  /// </summary>
  public void ResetSlot()
  {
    // Reset receives the current state, and then the in-game slot config and action buttons are
    // rebuilt so the reset takes effect.
    this.skill_panels.Reset( this.state );
    this.refresh_player_skill_panel();
  }

  /// <summary>
  /// peSẴZbg\
  /// </summary>
  public void SaveSlot()
  {
    // @KpASe폜
    this.skill_panels.Save();
    // Rebuilds the player's panels from the saved slots before returning to the action page.
    this.refresh_player_skill_panel();

    // ʂǭԂɂ
    this.set_state( State.SelectAction );
    // SelectCurrentTab calls SetTab with a state change, so SelectAction is set a second time and
    // then the panel positions are refreshed.
    this.SelectCurrentTab();
  }

  /// <summary>
  /// Ă\̗͂͂v[Ȃ_UIo[ƃpl爗ɂ`IA菜Ah
  /// `[Wύ폜
  /// </summary>
  private void refresh_player_skill_panel()
  {
    // _A݁Aݒ̍Čis
    SingletonMonoBehaviour< GameManager >.Instance.InitSlotConfig();

    // Action buttons take the page type that the battle skill panels currently show, not this
    // menu's tab.
    SingletonMonoBehaviour<GameManager>.Instance.buttonConfig.actionButtons.SetPanels( SingletonMonoBehaviour<UIBtlSkillPanels>.Instance.spritePageType );
  }

  public void ShowEquipDetailsWindow
  (
    InventoryItemParameter _item_parameter
  )
  {
    // The detail window opens only from the action page. A null item, for example when no bullet
    // is equipped, is ignored.
    if ( State.SelectAction != this.state ) { return; }
    if ( null == _item_parameter ) { return; }

    // peԂɏ
    this.slot_sub_window.Show
    (
      on_equip_detail_close
    , _item_parameter
    );

    // Sē̎~
    this.set_state( State.SubWindow );
  }

  /// <summary>
  /// peԂ畜A܂B
  /// </summary>
  private void on_equip_detail_close()
  {
    // SelectCurrentTab returns to SelectAction, and entering that state re-enables the tab buttons
    // that SubWindow disabled.
    SingletonMonoBehaviour< SlotConfigMenuManager >.Instance.SelectCurrentTab();
  }

  //
  // SE
  //

  private void play_se_enter()
  {
    SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
  }

  private void play_se_window()
  {
    SingletonMonoBehaviour< SoundManager >.Instance.PlayOneShotSE( SoundManager.SE_SYS_WINDOW1 );
  }


  public WindowPriority Priority { get { return WindowPriority.SlotConfigMenu; } }
  /// <summary>
  /// Reads window directly, so it needs Start to have set window.
  /// </summary>
  public bool IsEnableControll { get { return this.window.isShow; } }
  public void OnEscape()
  {
    // Escape takes the same path as the close button: back to the tab list, or close when already
    // there.
    this.callback_close_event();
  }

  #endregion MonoBehaviour method
}
