/*
 * Drives the gun page's fixed six-entry action list and the detail buttons for the equipped main
 * and sub bullets. The constructor maps each list object by name, wires the radio button callbacks
 * and finds the two detail buttons under entries 4 and 5. SetActive rebuilds each entry's icon
 * parameter and re-reads the equipped bullet items, then enables or disables the detail buttons
 * based on those items. Play and stop callbacks recolor an entry's text, while the select callback
 * and the detail buttons hand off to SlotConfigMenuManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// S
///
/// </summary>
public class SlotGunsActionList
{
  private const string PATH_ROOT = "SlotItemSelect/GunsActionList";
  private const string NAME_LIST_OBJECT = "GunsActionListButton_";
  private const string NAME_DETAIL_BUTTON = "GunsActionDetail_";
  // MAX_LIST_OBJECT͉ێId̐Xɂ͑ΉL펞̃pСIڂݒǉȂО MenuSelectGunsActions.MAX ƍoĂKv肩Ǝv
  private const int MAX_LIST_OBJECT = 6; // ۂɂ̐
  /// <summary>
  /// Entries 4 and 5 are the main and sub shot entries in set_parameter, which is why the two
  /// detail buttons sit under them.
  /// </summary>
  private const int MAIN_BULLET_OBJECT_INDEX = 4; // C͂̂ƑȂ閔IڂԍŒ
  private const int SUB_BULLET_OBJECT_INDEX = 5; // C͂̂ƑȂ閔IڂԍŒ
  private GameObject game_object;
  private RadioBlinkAlphaButton radio_button; // W
  /// <summary>
  /// Keyed by list object name, so a callback's button name is matched straight to its entry.
  /// </summary>
  private Dictionary< string, SlotListObject > dic_slot_object;
  private CommonButton button_main;
  private CommonButton button_sub;


  private InventoryItemParameter main_bullet_item_parameter; // C͂̑EQ̃f
  private InventoryItemParameter sub_bullet_item_parameter; // C͂̑EQ̃f
  public SlotGunsActionList()
  {
    // game_object comes from the manager's window, so the manager must have set that window before
    // this runs.
    this.game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject( PATH_ROOT );
    this.dic_slot_object = new Dictionary< string, SlotListObject >();

    for ( int i=0; i<MAX_LIST_OBJECT; ++i )
    {
      GameObject gobj = find_child_object( NAME_LIST_OBJECT + i );

      SlotListObject slot_obj = new SlotListObject( gobj );
      this.dic_slot_object.Add( NAME_LIST_OBJECT + i, slot_obj );
    }

    this.radio_button = this.game_object.GetComponent<RadioBlinkAlphaButton>();
    this.radio_button.SetCallbackEvent( CallbackButtonType.Play, on_button_play_event );
    this.radio_button.SetCallbackEvent( CallbackButtonType.Stop, on_button_stop_event );
    this.radio_button.SetCallbackEvent( CallbackButtonType.Select, on_button_select_event );

    // C
    int main_object_index = MAIN_BULLET_OBJECT_INDEX;
    // Builds a path such as GunsActionListButton_4/GunsActionDetail_4 for the main bullet button;
    // the sub button uses index 5.
    GameObject button_main_object = find_child_object( NAME_LIST_OBJECT + main_object_index + "/" + NAME_DETAIL_BUTTON + main_object_index );
    this.button_main = button_main_object.GetComponent< CommonButton >();

    // C
    int sub_object_index = SUB_BULLET_OBJECT_INDEX;
    GameObject button_sub_object = find_child_object( NAME_LIST_OBJECT + sub_object_index + "/" + NAME_DETAIL_BUTTON + sub_object_index );
    this.button_sub = button_sub_object.GetComponent< CommonButton >();
  }

  // qĨ̖RX[a牺̔ŌǂĂ
  private GameObject find_child_object
  (
    string _path
  )
  {
    Transform t = this.game_object.transform.Find( _path );
    if ( null == t ) { return null; }
    return t.gameObject;
  }

  //
  // o^
  //

  /// <summary>
  /// RݒI
  /// </summary>
  /// <param name="_active"></param>
  public void SetActive
  (
    bool _active
  )
  {
    this.game_object.SetActive( _active );
    if ( _active )
    {
      set_parameter();
    }


    // Radio selection is cleared on every show and hide, so the list opens with nothing selected.
    // set_parameter runs before this point, so the detail buttons are decided from freshly read
    // bullet items.
    this.radio_button.DeselectImmediateAll();

    // ÇóŜL/Ăǂ邽тɑ͍̒̏_R}ńZbge
    this.SetDetailButtonResponse( _active );
  }

  /// <summary>
  /// p[^[Zbg
  /// </summary>
  private void set_parameter()
  {
    for ( int i=0; i<MAX_LIST_OBJECT; ++i )
    {
      // AN^Cvl
      ActionButtons.ACTION_BUTTONS action_type;
      UIBtlSpritesManager.ActionType sprite_type = UIBtlSpritesManager.ActionType.MAX;
      GunParam gun_param = null;
      // Each index maps to a fixed action: 0 unique, 1 dodge, 2 aim, 3 jump, 4 main shot and 5 sub
      // shot. Entries that have a GunParam (2, 4 and 5) get a gun icon; the rest use the action
      // sprite type.
      switch ( i )
      {
      case 0:
        action_type = ActionButtons.ACTION_BUTTONS.GunUnique;

        sprite_type = UIBtlSpritesManager.ActionType.SPECIAL;
        break;

      case 1:
        action_type = ActionButtons.ACTION_BUTTONS.Dodge;

        sprite_type = UIBtlSpritesManager.ActionType.DASH;
        break;

      case 2:
        action_type = ActionButtons.ACTION_BUTTONS.Aim;

        gun_param = new GunParam();
        gun_param.Bullet = UIBtlSpritesManager.BulletType.AIM;
        break;

      case 3:
        action_type = ActionButtons.ACTION_BUTTONS.Jump;

        sprite_type = UIBtlSpritesManager.ActionType.JUMP;
        break;

      case 4:
        action_type = ActionButtons.ACTION_BUTTONS.ShotNormalMain;

        // Takes the equipped main bullet's UI parameters. If this is null, the entry goes to
        // CreateForAction with sprite_type still MAX.
        gun_param = SingletonMonoBehaviour<GameManager>.Instance.GetCurrentEquipBulletUIParam( true );
        break;

      case 5:
        action_type = ActionButtons.ACTION_BUTTONS.ShotNormalSub;

        gun_param = SingletonMonoBehaviour<GameManager>.Instance.GetCurrentEquipBulletUIParam( false );

        break;

      default:
        // Skips any index without a mapping, so raising MAX_LIST_OBJECT above 6 without adding
        // cases leaves those entries unset.
        continue;
      }

      // p[^[Zbg
      SlotIconParameter parameter = null;
      if ( null != gun_param )
      {
        parameter = SlotIconParameter.CreateForGun( action_type, gun_param );
      }
      else
      {
        parameter = SlotIconParameter.CreateForAction( action_type, sprite_type, UIBtlSpritesManager.PageType.GUN );
      }

      // The indexer throws KeyNotFoundException for a name that was not added in the constructor.
      SlotListObject slot_obj = this.dic_slot_object[ NAME_LIST_OBJECT + i ];
      slot_obj.SetIconParameter( parameter );
    }


    // $dO{^Aɂ́AޔȈĂ𓱏oĂB
    main_bullet_item_parameter = SingletonDeletable< InventoryDataManager >.Instance.InventoryItem
                        (
                          Geo.Common.GameParameter.InventoryType.Bag
                        , SingletonMonoBehaviour< GameManager >.Instance.GetEquipUniqueID
                          ( 
                            Geo.Common.GameParameter.EquipPartsType.BulletMain
                          )
                        );

    // Both bullet items are looked up in the Bag inventory by their equipped unique ids. A null
    // result later deactivates the matching detail button.
    sub_bullet_item_parameter = SingletonDeletable< InventoryDataManager >.Instance.InventoryItem
                        (
                          Geo.Common.GameParameter.InventoryType.Bag
                        , SingletonMonoBehaviour< GameManager >.Instance.GetEquipUniqueID
                          (
                            Geo.Common.GameParameter.EquipPartsType.BulletSub
                          )
                        );
  }

  //
  // {^oRr[}~b
  //

  // [ĚC
  private void on_button_play_event
  (
    string _button_name
  )
  {
    SlotListObject obj = null;
    // Names that are not in the dictionary are ignored.
    if ( !this.dic_slot_object.TryGetValue( _button_name, out obj ) )
    {
      return;
    }

    // Highlights the entry's text while its play state runs; the stop callback turns the highlight
    // off again.
    obj.ColorChangeText( true );
  }

  // [ĐC
  private void on_button_stop_event
  (
    string _button_name
  )
  {
    SlotListObject obj = null;
    if ( !this.dic_slot_object.TryGetValue( _button_name, out obj ) )
    {
      return;
    }

    obj.ColorChangeText( false );
  }
  
  // {^IꂽۂɌĂ΂
  private void on_button_select_event
  (
    string _button_name
  )
  {
    SlotListObject obj = null;
    if ( !this.dic_slot_object.TryGetValue( _button_name, out obj ) )
    {
      return;
    }

    // Hands the entry's icon parameter to the manager, which moves to the skill-panel pick.
    SingletonMonoBehaviour< SlotConfigMenuManager >.Instance.SelectActionList( obj.slotIconParameter );

    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 ); 
  }

  /// <summary>
  /// peЗAڍpȂ̎󂯕t
  /// </summary>
  /// <param name="_enable"></param>
  public void SetDetailButtonResponse
  (
    bool _enable
  )
  {
    // Enabling gives each detail button a response only when its bullet item exists, and
    // deactivates it otherwise. Disabling just stops responses on both buttons.
    if ( _enable )
    {
      if ( null != this.main_bullet_item_parameter )
      {
        this.button_main.SetResponse( on_main_bullet_detail_event );
      }
      else
      {
        this.button_main.SetDeactive();
      }
      this.button_main.SetDestinationColor();

      if ( null != this.sub_bullet_item_parameter )
      {
        this.button_sub.SetResponse( on_sub_bullet_detail_event );
      }
      else
      {
        this.button_sub.SetDeactive();
      }
      this.button_sub.SetDestinationColor();
    }
    else
    {
      this.button_main.SetNonResponse();
      this.button_sub.SetNonResponse();
    }
  }

  /// <summary>
  /// C͂̏ԂN
  /// </summary>
  private void on_main_bullet_detail_event()
  {
    // The manager ignores this call unless it is in SelectAction, and in that case switches to
    // SubWindow.
    SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.ShowEquipDetailsWindow( this.main_bullet_item_parameter );

    play_se_select();
  }

  /// <summary>
  /// C͂̏ԂN
  /// </summary>
  private void on_sub_bullet_detail_event()
  {
    SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.ShowEquipDetailsWindow( this.sub_bullet_item_parameter );

    play_se_select();
  }

  //
  // SE
  //
  private void play_se_select()
  {
    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_SELECT1 ); 
  }
}
