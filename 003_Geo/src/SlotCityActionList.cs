/*
 * Fills the city page's scrolling action list with one icon per emotion id and hands a picked icon
 * to the slot config manager. The constructor finds the list root through the manager's window,
 * wires the reusable scroll view and bar into a SlotScrollItemList, and registers
 * on_button_select_event. SetActive(true) then rebuilds the entries from EmotionDataManager each
 * time the list is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// S[^猫
///
/// </summary>
public class SlotCityActionList
{
  private const string PATH_ROOT = "SlotItemSelect/CityActionList";
  private const string PATH_SCROLL_RECT = "Mask/ScrollView"; // XNbZ|
  private const string PATH_SCROLL_BAR = "ScrollBar"; // X[obp[
  private const int SHOW_SCROLL_BAR_COUNT = 6; // X[obp[\ċXĂ

  private GameObject game_object;
  private SlotScrollItemList scroll_item_list; // Xbg

  public SlotCityActionList()
  {
    // FindChildObject searches under the manager's popup window and returns null while that window
    // is unset. The manager must therefore be set up first, or the child lookups below would throw
    // on a null game_object.
    this.game_object = SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.FindChildObject( PATH_ROOT );

    ItemReuseScroll item_scroll = this.find_child_component< ItemReuseScroll >( PATH_SCROLL_RECT );
    ItemReuseScrollBar scroll_bar = this.find_child_component< ItemReuseScrollBar >( PATH_SCROLL_BAR );
    this.scroll_item_list = new SlotScrollItemList( item_scroll, scroll_bar, SHOW_SCROLL_BAR_COUNT );
    this.scroll_item_list.SetSelectEvent( on_button_select_event );
  }

  // qIuWFNgTCY擾ɒTZ
  private GameObject find_child_object
  (
    string _path
  )
  {
    Transform t = this.game_object.transform.FindChild( _path );
    if ( null == t) { return null; }
    return t.gameObject;
  }

  // qIuWFNg̃Rs[lg
  private T find_child_component< T >
  (
    string _path
  ) where T : UnityEngine.Component
  {
    GameObject child_object = this.find_child_object( _path );
    // Returns null instead of throwing when either the child or the component is missing, so
    // callers have to check the result.
    if ( null == child_object ) { return null; }
    
    T component = child_object.GetComponent< T >();
    if ( null == component ) { return null; }

    return component;
  }

  //
  // o^
  //

  // IuWFNg̃ANeBuݒ
  public void SetActive
  (
    bool _active
  )
  {
    this.game_object.SetActive( _active );
    // Parameters are rebuilt only on activation, so the list shows the emotion ids that exist when
    // it opens.
    if ( _active )
    {
      set_parameter();
    }
  }

  // p[^[Zbg
  private void set_parameter()
  {
    List< SlotIconParameter > parameters = new List< SlotIconParameter >();

    int[] ids = Singleton< EmotionDataManager >.Instance.GetAllEmotionIds();
    for ( int i = 0; i < ids.Length; ++i )
    {
      SlotIconParameter parameter = null;

      // Any exception from CreateForEmotion is swallowed, and the id is then skipped by the null
      // check below. One bad id drops one entry rather than the whole list. For example, ids {3,
      // 7, 9} with 7 throwing yield two entries.
      try
      {
          int id = ids[ i ];
          parameter = SlotIconParameter.CreateForEmotion( ActionButtons.ACTION_BUTTONS.Emotion1, id );
      }
      catch ( Exception )
      {
        // vC[ɕ\Ȃ肷邾Ë~
      }

      if ( null == parameter ) { continue; }
      parameters.Add( parameter );
    }

    this.scroll_item_list.SetParameterList( parameters.ToArray() );
  }

  //
  // {^o^
  //

  // {^IꂽۂɌĂ΂
  private void on_button_select_event
  (
    SlotIconParameter _parameter
  )
  {
    // A null parameter is ignored, so no state change and no sound follow.
    if ( null == _parameter ) { return; }

    SingletonMonoBehaviour<SlotConfigMenuManager>.Instance.SelectActionList( _parameter );
    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
  }
}
