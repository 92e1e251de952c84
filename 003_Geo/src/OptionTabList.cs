/*
 * Manages the option menu's tab strip: an ItemReuseScroll set to a fixed four entries whose pooled
 * tab objects are wrapped in OptionTab and keyed by object name, plus a RadioCommonButton that
 * reports taps. A tab's option type is always its data index cast to OptionMenuType, both at start
 * and whenever the scroll reuses an object for another index. save_option_type and
 * save_button_name hold the current selection; SetSelectTab and the radio callback write them, and
 * the reuse handler reads them to restore or clear the selection and blink on a reused object. The
 * owner callback gets the previous type and the new type before the saved pair is overwritten.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 選択可能なタブのリスト
/// ・スクロール区画は最大４つとする。
/// ・スクロール区画から外れた物は非アクティブにする。
/// </summary>
public class OptionTabList {
    // ルートのパス
    private const string PATH_ROOT = "SubMenu/OptionMenu/OptionTabList/ScrollMask/OptionTab";

    // データ数（固定）
    private const int DATA_SIZE = 4;

    /// <summary>
    /// Stays null if the root path is not found, because the constructor then returns before any
    /// setup.
    /// </summary>
    private ItemReuseScroll item_scroll = null;

    /// <summary>
    /// Owner callback; may be null, checked before use.
    /// </summary>
    private CallbackOptionRadioTab callback_option_radio_tab = null;


    private RadioCommonButton radio_common_button = null;

    // 一旦保存用
    private OptionMenuType save_option_type = OptionMenuType.SOUND;

    /// <summary>
    /// Starts null, so the reuse handler changes no selection until SetSelectTab or a radio tap
    /// records a name.
    /// </summary>
    private string save_button_name;

    /// <summary>
    /// Keyed by pooled object name, so those names must be unique; Dictionary.Add throws on a
    /// repeat.
    /// </summary>
    private Dictionary< string, OptionTab > dict_option_tabs = new Dictionary<string, OptionTab>();



    public OptionTabList( CallbackOptionRadioTab _callback_option_radio_tab ) {
        callback_option_radio_tab = _callback_option_radio_tab;

        // 親（スクロールとラジオとセットになっているオブジェクト）を取得
        GameObject option_tab_list = UIManager.FindChildObject( PATH_ROOT );
        if( option_tab_list == null )  {
            return;
        }

        item_scroll = option_tab_list.GetComponent<ItemReuseScroll>();
        item_scroll.RegisterEvent( on_scroll_update_event );
        item_scroll.SetDataSize( DATA_SIZE );
        item_scroll.ForceDataSelect( 0 );  // 位置合わせ


        // ラジオボタンの登録
        radio_common_button = option_tab_list.GetComponent<RadioCommonButton>();
        radio_common_button.SetResponce( callback_radio_common_button );

        // データ初期化
        init_tabs();
    }

    /// <summary>
    /// Returns the last saved type, which is SOUND until something is selected.
    /// </summary>
    public OptionMenuType GetTabType() {
        return save_option_type;
    }

    private void init_tabs() {
        // Every pooled object is wrapped and keyed, including any past DATA_SIZE, which are then
        // hidden.
        GameObject[] tabs = item_scroll.arrayItemObjects;
        if( tabs == null ) {
            return;
        }

        // OptionMenuTypeを数値として扱っているのでこのように設定できる
        for( int i=0; i<tabs.Length; i++ ) {
            OptionTab tab = new OptionTab(tabs[i]);
            dict_option_tabs.Add( tabs[i].name, tab );

            // Tab i gets type (OptionMenuType)i; any value outside the four named cases gets an
            // empty label from get_tab_name.
            tab.SetTab( (OptionMenuType)i, get_tab_name( (OptionMenuType)i ) );

            if( i >= DATA_SIZE ) {
                tabs[i].SetActive( false );
            }
        }
    }



    /// <summary>
    /// Returns string.Empty for any type not listed below.
    /// </summary>
    private string get_tab_name( OptionMenuType _option_type ) {
        string name = string.Empty;

        switch( _option_type ) {
        case OptionMenuType.SOUND:
            name = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.Sound );
            break;
        case OptionMenuType.CAMERA_1:
            name = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.Camera1 );
            break;
        case OptionMenuType.CAMERA_2:
            name = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.Camera2 );
            break;
		case OptionMenuType.VISIBLE_RESRICTION:
            name = Singleton< TextDataManager >.Instance.GetMenuTextData( WordsAndText.MenuTextID.VisibleResriction );
            break;
        default:
            break;
        }

        return name;
    }


	/// <summary>
	/// Matches the first tab currently holding the type; if no pooled object holds it at the
	/// moment, nothing is selected or saved.
	/// </summary>
	public void SetSelectTab( OptionMenuType _option_type ) {
        foreach( KeyValuePair<string,OptionTab> dict in dict_option_tabs ) {
            if( dict.Value.OptionType == _option_type ) {
                radio_common_button.SelectImmediate( dict.Key );

                save_option_type = dict.Value.OptionType;
                save_button_name = dict.Key;
                break;

            }
        }
	}


    // リストの再使用時に呼ばれる
    private void on_scroll_update_event( int _data_num, string _button_name ) {
        // Ignores objects that init_tabs did not register.
        if( dict_option_tabs.ContainsKey( _button_name ) ) {

            // Rebinds the reused object to its new data index, so its type and label follow the
            // data.
            dict_option_tabs[ _button_name ].SetTab( (OptionMenuType)_data_num, get_tab_name( (OptionMenuType)_data_num ) );

            // 再使用され、保持している選択タブ名であるかどうか
            if( save_button_name == _button_name ) {
                // The selection follows the data, not the object. For example, if the saved object
                // showed index 0 and is reused for index 2, it is deselected and all blinks are
                // cleared; when it shows index 0 again, it is reselected and blinks.
                if( (int)save_option_type == _data_num ) {
                    radio_common_button.SelectImmediate( _button_name );
                    
                    set_blink( _button_name );
                }
                else {
                    radio_common_button.DeselectImmediate( _button_name );

                    set_blink( string.Empty );
                }
            } 
        }

    }


    // ラジオボタンの選択時に呼ばれる
    private void callback_radio_common_button( string _button_name ) {
        
        if( dict_option_tabs.ContainsKey( _button_name ) ) {
            if( callback_option_radio_tab != null ) {
                // Sends the previous and the new type, then saves the new ones, so the owner can
                // compare them.
                callback_option_radio_tab( save_option_type, dict_option_tabs[ _button_name ].OptionType );
            }

            save_option_type = dict_option_tabs[ _button_name ].OptionType;
            save_button_name = _button_name;
        }
    }

    /// <summary>
    /// Matches by type and sets every tab on or off, whereas set_blink matches by object name.
    /// </summary>
    public void SetBlink( OptionMenuType _option_type ) {
        foreach( KeyValuePair<string,OptionTab> dict in dict_option_tabs ) {
            if( dict.Value.OptionType == _option_type ) {
                dict.Value.SetActiveBlink( true );
            }
            else {
                dict.Value.SetActiveBlink( false );
            }
        }
    }


    /// <summary>
    /// An empty name leaves all blinks off; an unknown name clears them and lights none.
    /// </summary>
    private void set_blink( string _button_name ) {
        // 消してから設定する
        foreach( KeyValuePair<string,OptionTab> dict in dict_option_tabs ) {
            dict.Value.SetActiveBlink( false );
        }

        if( _button_name == string.Empty ) {
            return;
        }

        if( dict_option_tabs.ContainsKey( _button_name ) ) {
            dict_option_tabs[ _button_name ].SetActiveBlink( true );
        }

    }
    
}
