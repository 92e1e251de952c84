/*
 * Fills another player's equipment page from a server response and lets the viewer open a detail
 * window for the three weapon slots. Awake creates the detail window from a prefab under this
 * page. SetEquipData sends each equipped item to a weapon button or an avatar icon, then hooks the
 * buttons' Select events. A small state switch keeps the buttons enabled only while no detail
 * window is open. The page system reports activation through OnChangePageNotifier, which resets
 * the buttons on entry and hides the window on exit.
 */
using UnityEngine;


public class UIOtherPlayerEquip : PageObjectBase
{
  /// <summary>
  /// Weapon parts use EquipButton so they can be selected and carry item data for the detail
  /// window, while avatar parts get only an item id and a part type.
  /// </summary>
  [System.Serializable]
  public class AttachObject
  {
    public AttachLabel               ArmsLabel;
    public AttachLabel               AvatarLabel;
    public EquipButton               BladesButton;
    public EquipButton               GunsButton;
    public EquipButton               ShieldsButton;
    public AttachItemIconWithText    CapItem;
    public AttachItemIconWithText    TopsItem;
    public AttachItemIconWithText    BottomsItem;
    public AttachItemIconWithText    FaceItem;
    public AttachItemIconWithText    BackItem;
    public AttachItemIconWithText    HipsItem;
    public GameObject                PrefabEquipDetailWindow;
  }

  [SerializeField]
  private AttachObject          attach_object           = null;
  /// <summary>
  /// Created once in Awake and shared by all three weapon buttons, so SetEquipData and the select
  /// handlers rely on Awake having run first.
  /// </summary>
  private EquipDetailWindow     detail_window           = null;

  private void Awake()
  {
    GameObject clone_detail = Object.Instantiate( attach_object.PrefabEquipDetailWindow );
    clone_detail.transform.localPosition = Vector3.zero;
    // SetParent is called with worldPositionStays false, so the zero local position set just above
    // is kept relative to this page and is not recomputed from world space.
    clone_detail.transform.SetParent( transform, false );
    detail_window = clone_detail.GetComponent<EquipDetailWindow>();


    attach_object.ArmsLabel.LabelSetting();
    attach_object.AvatarLabel.LabelSetting();
  }

  public void SetEquipData( Geo.Common.Packet.OtherPlayerInfoRes _packet )
  {
    // Each entry is routed by its part type, and a type that matches no case is skipped. Slots
    // with no entry in the packet keep whatever they showed before.
    foreach( Geo.Common.Packet.EquipArmsPacket equip in _packet.EquipArms )
    {
      switch( equip.PartsType )
      {
      case Geo.Common.GameParameter.EquipPartsType.Melee: attach_object.BladesButton.Change ( new EquipButtonData( new InventoryItemParameter( equip ), equip.PartsType, false ), false ); break;
      case Geo.Common.GameParameter.EquipPartsType.Shot:  attach_object.GunsButton.Change   ( new EquipButtonData( new InventoryItemParameter( equip ), equip.PartsType, false ), false ); break;
      case Geo.Common.GameParameter.EquipPartsType.Shield:attach_object.ShieldsButton.Change( new EquipButtonData( new InventoryItemParameter( equip ), equip.PartsType, false ), false ); break;

      case Geo.Common.GameParameter.EquipPartsType.Cap:   attach_object.CapItem.SetData            ( equip.ItemMasterId, equip.PartsType ); break;
      case Geo.Common.GameParameter.EquipPartsType.Tops:  attach_object.TopsItem.SetData           ( equip.ItemMasterId, equip.PartsType ); break;
      case Geo.Common.GameParameter.EquipPartsType.Bottom:attach_object.BottomsItem.SetData        ( equip.ItemMasterId, equip.PartsType ); break;
      case Geo.Common.GameParameter.EquipPartsType.Face:  attach_object.FaceItem.SetData           ( equip.ItemMasterId, equip.PartsType ); break;
      case Geo.Common.GameParameter.EquipPartsType.Back:  attach_object.BackItem.SetData           ( equip.ItemMasterId, equip.PartsType ); break;
      case Geo.Common.GameParameter.EquipPartsType.Hip:   attach_object.HipsItem.SetData           ( equip.ItemMasterId, equip.PartsType ); break;
      default: break;
      }
    }

    // Hides, without animation, any detail window still open from an earlier call before the
    // buttons are hooked up for the new data.
    detail_window.HideImmediately();

    attach_object.BladesButton.RegisterButtonEvent( CallbackButtonType.Select, on_select_blades_button );
    attach_object.GunsButton.RegisterButtonEvent  ( CallbackButtonType.Select, on_select_guns_button );
    attach_object.ShieldsButton.RegisterButtonEvent( CallbackButtonType.Select, on_select_shields_button );
  }

  private void set_all_enable_button( bool _is_enable )
  {
    attach_object.BladesButton.Button.SetEnable( _is_enable, false );
    attach_object.GunsButton.Button.SetEnable( _is_enable, false );
    attach_object.ShieldsButton.Button.SetEnable( _is_enable, false );
  }
  private void set_all_button_deselect_immediate()
  {
    attach_object.BladesButton.Button.DeselectImmediate();
    attach_object.GunsButton.Button.DeselectImmediate();
    attach_object.ShieldsButton.Button.DeselectImmediate();
  }

  /// <summary>
  /// Example: selecting the blade button moves to DetailWindow and disables all three buttons, so a
  /// second window cannot be opened. Closing the window moves to Home, which re-enables and
  /// deselects them.
  /// </summary>
  private void set_state( State _state )
  {
    switch( _state )
    {
    case State.PageIn:
    case State.Home:
      set_all_enable_button( true );
      set_all_button_deselect_immediate();
      break;

    case State.DetailWindow:
      set_all_enable_button( false );
      break;

    // Leaving the page hides the window first, then deselects and disables the buttons, so no
    // weapon button can be pressed while the page is inactive.
    case State.PageOut:
      detail_window.HideImmediately();
      set_all_button_deselect_immediate();
      set_all_enable_button( false );
      break;
    }
  }

  private void on_select_blades_button()
  {
    // Passing on_close_detail_window as the close callback is what returns the page to Home and
    // re-enables the buttons.
    detail_window.Show( on_close_detail_window, attach_object.BladesButton.buttonData.itemParameter );
    set_state( State.DetailWindow );
    play_se_select();
  }
  private void on_select_guns_button()
  {
    detail_window.Show( on_close_detail_window, attach_object.GunsButton.buttonData.itemParameter );
    set_state( State.DetailWindow );
    play_se_select();
  }
  private void on_select_shields_button()
  {
    detail_window.Show( on_close_detail_window, attach_object.ShieldsButton.buttonData.itemParameter );
    set_state( State.DetailWindow );
    play_se_select();
  }

  /// <summary>
  /// True maps to PageIn and false to PageOut, and PageIn resets the buttons exactly as Home does.
  /// </summary>
  public override void OnChangePageNotifier( bool _is_active )
  {
    State next_state = _is_active ? State.PageIn : State.PageOut;
    set_state( next_state );
  }

  private void on_close_detail_window()
  {
    set_state( State.Home );
    play_se_enter();
  }

  private void play_se_select()
  {
    SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 );
  }

  private void play_se_enter()
  {
    SoundManager.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
  }

  private enum State
  {
    PageIn,
    PageOut,
    Home,
    DetailWindow,
  }
}
