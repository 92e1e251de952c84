/*
 * Shows a scrollable list of players, such as friends or people played with, through an
 * ItemReuseScroll that reuses a fixed set of PlayerListContent rows and fills each from
 * player_list_datas by data index on every scroll event. Rows report taps and checkbox changes
 * back here. A tap goes to the registered IPlayerListSelectorNotifier unless the scroll is moving,
 * and check_list follows each entry's isChecked. Both ShowFriendList overloads rebuild the data
 * with every check cleared, CheckPlayerDelete removes the checked entries and resizes the scroll,
 * and Hide clears the data and drops the notifier, so RegisterNotifier must be called again after
 * Hide.
 */
using UnityEngine;
using System.Collections.Generic;

using Geo.Common.GameParameter;

/// <summary>
/// 汎用リストコンポーネント<br />
/// フレンド、過去一緒にプレイした人リストを一括で管理可能
/// </summary>
public class PlayerListSelector : MonoBehaviour
{
    [SerializeField]
    private ItemReuseScroll item_scroll = null;         ///< リスト用スクロール

    /// <summary>
    /// Shown only when the scroll reports that its content is taller than the view.
    /// </summary>
    [SerializeField]
    private ItemReuseScrollBar scroll_bar;

    /// <summary>
    /// Row objects; Awake keys them by name with Dictionary.Add, so their names must be unique.
    /// </summary>
    [SerializeField]
    private List<PlayerListContent> player_contents = null;   ///< 個別コンテンツ


    /// <summary>
    /// Indexed by the scroll's data number; on_item_changed reads it to fill each reused row.
    /// </summary>
    private List<PlayerListData> player_list_datas = new List<PlayerListData>();   // 表示用データ

    public int playerListCount { get { return player_list_datas.Count; } }
    /// <summary>
    /// True while at least one entry is checked.
    /// </summary>
    public bool hasCheckData { get { return check_list.Count > 0; } }


    /// <summary>
    /// Null until RegisterNotifier and again after Hide; every notification checks for null first.
    /// </summary>
    private IPlayerListSelectorNotifier selector_notifier = null;  // 選択した際の通知先

    /// <summary>
    /// Holds the checked entries in the order they were checked; GetCheckPlayerIds keeps that
    /// order.
    /// </summary>
    private List<PlayerListData> check_list = new List<PlayerListData>();  // チェックボックスが入っているデータのリスト
    /// <summary>
    /// List.ToArray builds a new array on each read, so changing that array leaves the list's order
    /// and count unchanged.
    /// </summary>
    public PlayerListData[] playerListDatas { get { return player_list_datas.ToArray(); } }

    // 検索用
    private Dictionary<string,PlayerListContent> player_list_content_dictionary = new Dictionary<string, PlayerListContent>();
    
    private void Awake()
    {
        // Each row reports taps and checkbox changes back to this selector, and is found by name
        // when the scroll reuses it.
        for (int i = 0; i < player_contents.Count; ++i)
        {
            PlayerListContent player_list_content = player_contents[i];
            player_list_content.RegisterCallback( on_select_button_data, on_select_check_button );
            player_list_content_dictionary.Add( player_list_content.name, player_list_content );
        }

        // Every reuse of a row object by the scroll calls on_item_changed with the data index and
        // the object name.
        item_scroll.RegisterEvent( new OnScrollUsedEvent( on_item_changed ) );
    }
    
    public void RegisterNotifier( IPlayerListSelectorNotifier _notifier )
    {
        selector_notifier = _notifier;
    }

    //##############################################################################################################
    /// @name Public Method
    //@{
    public void ShowFriendList( PlayerListData[] _datas )
    {
        // The given entries are kept as they are, with their check state cleared; a null array
        // gives an empty list.
        gameObject.SetActive( true );

        // チェックリストのクリア
        check_list.Clear();

        player_list_datas.Clear();
        if (_datas != null) {
            for (int i = 0; i < _datas.Length; ++i) {
                PlayerListData data = _datas [i];
                data.SetCheckState( false );
                player_list_datas.Add( data );
            }
        }

        // インスタンス生成
        item_scroll.SetDataSize( player_list_datas.Count );

        // 位置合わせ
        item_scroll.ForceDataSelect( 0 );

        // Set after SetDataSize and ForceDataSelect so the bar reflects the new data count.
        scroll_bar.SetVisible( item_scroll.isEnableScrollableMoveHeight );
    }

    public void ShowFriendList(IFriend[] _friends)
    {
        gameObject.SetActive( true );

        // チェックリストのクリア
        check_list.Clear();

        player_list_datas.Clear();
        if( _friends != null ) {
            for( int i=0; i<_friends.Length; ++i ) {
                // Each friend is wrapped in a new PlayerListData, so this overload needs no check
                // reset.
                FriendDetailData detail_data = new FriendDetailData( _friends[i] );
                player_list_datas.Add( new PlayerListData( detail_data ) );
            }
        }

        // インスタンス生成
        item_scroll.SetDataSize( player_list_datas.Count );

        // 位置合わせ
        item_scroll.ForceDataSelect( 0 );

        scroll_bar.SetVisible( item_scroll.isEnableScrollableMoveHeight );
    }

    /// <summary>
    /// 内部のオブジェクトのマテリアルカラーを変更する<br />
    /// _is_enable = false にされた場合はタッチ判定を無効化し、スクロールも無効化する。
    /// </summary>
    public void SetEnable( bool _is_enable )
    {
        // Disabling blocks row taps, scroll movement and the scroll bar together.
        for( int i = 0; i < player_contents.Count; ++i )
        {
            player_contents[i].SetEnable( _is_enable );
        }
        item_scroll.SetEnableMove( _is_enable );
        scroll_bar.SetEnable( _is_enable );
    }

    /// <summary>
    /// 自身を非表示状態にする<br />
    /// 表示に関する設定はすべてリセット
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive( false );
        check_list.Clear();
        player_list_datas.Clear();
        // Dropping the notifier stops any later events from reaching the previous owner.
        selector_notifier = null;
    }
    //@}
    //##############################################################################################################
    private void on_item_changed( int _data_number, string _obj_name )
    {
        // Skips unknown objects and indexes outside 0..Count-1; for example, after a delete leaves
        // 3 entries, a reuse event for index 3 leaves that row unchanged.
        if( player_list_content_dictionary.ContainsKey( _obj_name ) == false )
        {
            return;
        }

        if( _data_number < 0 || _data_number >= player_list_datas.Count )
        {
            return;
        }

        PlayerListContent player_list_content = player_list_content_dictionary[ _obj_name ];
        PlayerListData player_list_data = player_list_datas[ _data_number ];
        player_list_content.SetData( player_list_data );
    }
    
    /// <summary>
    /// Returns false while the scroll is moving, and true otherwise, even when no notifier is set.
    /// </summary>
    private bool on_select_button_data( PlayerListData _data )
    {
        // スクロール動作中は動かない
        if( item_scroll.isScrollMove == true )
        {
            return false;
        }

        if( selector_notifier != null )
        {
            selector_notifier.OnSelectContentEvent( _data );
        }
        return true;
    }

    private void on_select_check_button( PlayerListData _data )
    {
        // Adds an entry only when it becomes checked and removes it only when it becomes
        // unchecked, so repeated events with the same state never duplicate it; the notifier is
        // told either way.
        bool has_in_list = check_list.Contains( _data );

        if( _data.isChecked == true && has_in_list == false )
        {
            // チェックが入って、かつリストに含まれていないのなら追加
            check_list.Add( _data );
        }
        else if( _data.isChecked == false && has_in_list == true )
        {
            // リストに含まれていて、かつチェックが外れているのなら除外
            check_list.Remove( _data );
        }

        if( selector_notifier != null )
        {
            selector_notifier.OnCheckBoxChangeEvent();
        }
    }

    public int[] GetCheckPlayerIds () {
        if (check_list == null || check_list.Count <= 0) {
            // With nothing checked, the result is an empty array, never null.
            return new int[ 0 ];
        }
        int[] player_ids = new int[ check_list.Count ];
        for (int i = 0; i < check_list.Count; i++) {
            // Ids follow check order; for example, checking B and then A gives [B's id, A's id].
            player_ids [i] = check_list [i].playerId;
        }
        return player_ids;
    }

    public void CheckPlayerDelete () {
        foreach (PlayerListData data in check_list) {
            // Removing from player_list_datas is safe here because the loop walks check_list,
            // which is cleared only after the loop.
            player_list_datas.Remove( data );
            data.SetCheckState(false);
        }
        check_list.Clear ();
        item_scroll.SetDataSize( player_list_datas.Count );
        // Resizes to the smaller count, then Refresh refills the reused rows with the remaining
        // data.
        item_scroll.Refresh();
        scroll_bar.SetVisible( item_scroll.isEnableScrollableMoveHeight );

        if( selector_notifier != null )
        {
            selector_notifier.OnCheckBoxChangeEvent();
            // Tells the notifier about the cleared checks and the new player count.
            selector_notifier.OnPlayerCountChangeEvent( playerListCount );
        }
    }

}
