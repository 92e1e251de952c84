/*
 * Drives the quick-match panel, where the player picks a level band and one or more order
 * difficulties, then searches for a party to join as a guest. Show builds the choices from the
 * given order list, keeping only difficulties some order actually has, and leaves the join button
 * disabled until at least one difficulty is toggled on. Pressing join sends a party-list request
 * built from the band and the difficulty bit mask. It then asks PartyManager for a guest invite to
 * the first passworded-free party, preferring one on the current game server. The owner's close is
 * blocked from the request until the invite result or the not-found message, and Update raises
 * isClose once a party exists or an order is active.
 */
using Geo;
using Geo.Client;
using System;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

public class OrderSubMenuQuickMatching : MonoBehaviour
{
    [SerializeField] private CommonButton enter_button;
    [SerializeField] private Text enter_button_text;
    [SerializeField] private CommonButton reset_button;
    [SerializeField] private Text reset_button_text;
    [SerializeField] private RadioCommonButton level_radio_button;
    [SerializeField] private CommonButton[] a_level_button;
    [SerializeField] private GameObject order_type;
    [SerializeField] private CommonButton[] a_difficulty_button;
    [SerializeField] private CommonButton[] a_difficulty_off_button;
    [SerializeField] private Text[] a_difficulty_button_text;
    [SerializeField] private Text difficulty_appoint_text;
    [SerializeField] private Text level_appoint_text;
    [SerializeField] private Text under_me_text;
    [SerializeField] private Text under_near_text;
    [SerializeField] private Text upper_me_text;

    /// <summary>
    /// Selected band, read by the min and max level getters when the request is built.
    /// </summary>
    private Level level;
    /// <summary>
    /// Toggle state per difficulty button; index i stands for difficulty level i + 1.
    /// </summary>
    private bool[] a_difficuly;

    private IOrderSubMenuQuickMatching user;

    /// <summary>
    /// Band widths around the player's level; worked numbers are on the two level getters.
    /// </summary>
    private const int LEVEL_NEAR_RANGE = 9;
    private const int LEVEL_UNDER_UPPER_VALUE = 10;

    // --------------------------------------------------

    private enum Level { Under = 0, Near = 1, Upper = 2 }
    private enum Type { Subjugation = 0 }

    /// <summary>
    /// Raised by Update when isQuickMatching turns false and cleared only by Reset.
    /// </summary>
    public bool isClose
    {
        get;
        private set;
    }

    public void Initialize( IOrderSubMenuQuickMatching _user )
    {
        this.user = _user;
    }

    public void Reset()
    {
        isClose = false;
        this.gameObject.SetActive( false );
    }

    /// <summary>
    /// The array is copied into a List so Find can test which difficulty levels occur in it.
    /// </summary>
    public void Show( OrderListData[] _a_order_list_data )
    {
        var a_order_list_data = new List<OrderListData>( _a_order_list_data );

        this.gameObject.SetActive( true );

        for ( int i = 0; i < a_difficulty_button_text.Length; ++i )
        {
            // Button i is labelled with difficulty i + 1, matching the numbering used by the Find
            // check below.
            a_difficulty_button_text[i].text = OrderCommon.GetDifficultyText( ( i + 1 ) );
        }
        this.enter_button_text.text = TextDataManager.Instance.GetPartyMenuTextData( PartyMenuID.MenuJoin );
        this.reset_button_text.text = TextDataManager.Instance.GetPartyMenuTextData( PartyMenuID.MenuReset );
        this.difficulty_appoint_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuDifficultyAppoint );
        this.level_appoint_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuLevelAppoint );
        this.under_me_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuUnderMe );
        this.under_near_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuNearMe );
        this.upper_me_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuUpperMe );
        enter_button.SetResponse( new CommonButton.CommonCallback( this.on_button_enter ) );
        reset_button.SetResponse( new CommonButton.CommonCallback( this.on_button_reset ) );

        if ( null != level_radio_button )
        {
            level_radio_button.DeselectImmediateAll();
            // The level radio response plays the enter sound, stores the band, and refreshes the
            // colours of all level buttons.
            level_radio_button.SetResponce( ( string _str ) =>
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
                switch ( _str )
                {
                case "Button00": this.level_button_select( Level.Under ); break;
                case "Button01": this.level_button_select( Level.Near ); break;
                case "Button02": this.level_button_select( Level.Upper ); break;
                }
                foreach ( CommonButton it in this.a_level_button )
                {
                    it.SetDestinationColor();
                }
            } );
            // At level 1 or lower the Under band is deactivated; Near is preselected in every
            // case.
            if ( 1 >= SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentLevel )
            {
                level_radio_button.SetDeactive( "Button00" );
            }
            level_radio_button.SelectImmediate( "Button01" );
            this.level_button_select( Level.Near );
        }

        // ターゲットタイプは必ずクエスト
        this.order_type.SetActive( false );

        if ( null != a_difficulty_button )
        {
            // A new array on each Show starts every difficulty unselected, so the join button
            // begins disabled.
            this.a_difficuly = new bool[a_difficulty_button.Length];
            for ( int i = 0; i < a_difficulty_button.Length; ++i )
            {
                // A difficulty button is hidden when no order in the list has DifficultyLevel i +
                // 1; hidden entries stay false and add no bit.
                if ( null == a_order_list_data.Find( _find =>
                _find.OrderMasterData.DifficultyLevel == ( i + 1 ) ) )
                {
                    a_difficulty_button[i].gameObject.SetActive( false );
                    continue;
                }

                a_difficulty_button[i].gameObject.SetActive( true );
                // Each button passes its own index i back to on_button_defficuly.
                a_difficulty_button[i].SetResponse( this.on_button_defficuly, i );
                a_difficulty_button[i].SetDestinationColor();
                // The off button for each shown slot starts hidden, which matches the false toggle
                // state.
                a_difficulty_off_button[i].gameObject.SetActive( false );
            }
        }

        this.update_enable_enter_button();
    }

    public void Hide()
    {
        this.gameObject.SetActive( false );
    }

    private void on_button_enter()
    {
        // ボタンのビジュアル更新
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
        enter_button.SetResponse( new CommonButton.CommonCallback( this.on_button_enter ) );

        // With a full garage inventory a message is shown and the method returns before the close
        // is blocked or any request is sent.
        if ( SingletonDeletable<InventoryDataManager>.Instance.IsMaxInventory( InventoryType.Garage ) )
        {
            OrderMessageBox.ShowCommon(
              TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.MessageBoxMaxInventory )
            , () =>// ok
            {
            } );
            return;
        }

        // 応答ｸﾞｯﾄﾞｾｰﾌ
        if ( null != user )
        {
            user.QuickMatchingEnableClose( false );
        }

        // パーティーリスト取得リクエスト送信
        PartyInfoListReq party_info_list_req_packet = this.make_party_info_list_req();
        // The reply is handled in receive_response_party_info_list.
        SingletonDeletable<PartyCommManager>.Instance.RequestPartyInfoList( party_info_list_req_packet
        , ( PartyRes _res_packet ) => { this.receive_response_party_info_list( _res_packet ); }
        );
    }

    private void receive_response_party_info_list( PartyRes _res_packet )
    {
        // A null reply or packet returns with no message, so the owner's close stays blocked.
        if ( null == _res_packet ) { return; }
        PartyInfoListRes party_info_list_res_packet = _res_packet.CreatePartyPacket<PartyInfoListRes>();
        if ( null == party_info_list_res_packet ) { return; }

        // パーティーリスト取得
        IPartyInfo[] party_info_list = null;
        // An empty or null parameter list falls through to the not-found message.
        if ( null != party_info_list_res_packet.PartyParameters && 0 < party_info_list_res_packet.PartyParameters.Length )
        {
            party_info_list = party_info_list_res_packet.CreatePartyInfoList();

            List<IPartyInfo> party_list = new List<IPartyInfo>( party_info_list );
            // A party on the current game server without a password is preferred; if there is
            // none, any party without a password is taken.
            IPartyInfo party = party_list.Find( _a => Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.CurrentGameServerID == _a.ServerId && !_a.Password )
              ?? party_list.Find( _a => !_a.Password );

            if ( null != party && !party.Password )
            {
                int player_id = party.PlayerId;
                // The invite targets the party's PlayerId on the party's server, and the close is
                // allowed again whatever the result.
                SingletonMonoBehaviour<PartyManager>.Instance.GuestInvitePartyRequest( player_id, party.ServerId,
                    ( PartyManager.GuestInviteResult _result ) =>
                    {
                        // クイックマッチ終了
                        if ( null != user )
                        {
                            user.QuickMatchingEnableClose( true );
                        }
                    }
                );
                return;
            }
        }

        // 参加可能なパーティーが見つからなかった場合
        this.not_found_party_list();
    }

    /// <summary>
    /// Allows the owner to close again only after the player confirms the not-found message.
    /// </summary>
    private void not_found_party_list()
    {
        OrderMessageBox.ShowCommon(
          TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.MessageBoxNotFoundParty )
        , () =>// ok
        {
            // クイックマッチ終了
            if ( null != user )
            {
                user.QuickMatchingEnableClose( true );
            }
        } );
    }

    private void on_button_reset()
    {
        this.button_default();

        // ボタンのビジュアル更新
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
        reset_button.SetResponse( new CommonButton.CommonCallback( this.on_button_reset ) );
    }

    /// <summary>
    /// Resets to the Near band and turns every difficulty off, which disables the join button
    /// again.
    /// </summary>
    private void button_default()
    {
        level_radio_button.SelectImmediate( "Button01" );
        this.level_button_select( Level.Near );

        for ( int i = 0; i < a_difficulty_button.Length; ++i )
        {
            a_difficulty_button[i].SetResponse( this.on_button_defficuly, i );
            a_difficulty_button[i].SetDestinationColor();
            a_difficulty_off_button[i].gameObject.SetActive( false );
            this.a_difficuly[i] = false;
        }

        this.update_enable_enter_button();
    }

    private void level_button_select( Level _level )
    {
        this.level = _level;
    }

    /// <summary>
    /// Flips one difficulty. The main button and its off button both call this with the same index,
    /// so either press toggles the state.
    /// </summary>
    private void on_button_defficuly( int _num )
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
        // While the flag is false, pressing shows the off button and wires it back here; while
        // true, it hides the off button and re-wires the main button. The flag is then inverted.
        if ( !a_difficuly[_num] )
        {
            a_difficulty_off_button[_num].gameObject.SetActive( true );
            a_difficulty_off_button[_num].SetResponse( this.on_button_defficuly, _num );
        }
        else
        {
            a_difficulty_button[_num].SetResponse( this.on_button_defficuly, _num );
            a_difficulty_button[_num].SetDestinationColor();
            a_difficulty_off_button[_num].gameObject.SetActive( false );
        }

        this.a_difficuly[_num] = !this.a_difficuly[_num];
        this.update_enable_enter_button();
    }

    /// <summary>
    /// Bit i + 1 is set for each true entry and bit 0 is never used. For example, [true, false,
    /// true] sets bits 1 and 3, giving 10.
    /// </summary>
    private int get_bit_flag( bool[] _a_bool )
    {
        int result = 0x00;
        for ( int i = 0; i < _a_bool.Length; ++i )
        {
            int bit = ( _a_bool[i] ) ? 0x01 : 0x00;
            // Masking with 0x1F keeps the shift count within 0 to 31.
            result = result | ( bit << ( ( i + 1 ) & 0x1F ) );
        }
        return result;
    }

    /// <summary>
    /// Only the level range and the difficulty mask depend on the panel's choices; every other
    /// field is fixed.
    /// </summary>
    private PartyInfoListReq make_party_info_list_req()
    {
        return new PartyInfoListReq()
        {
            MinLevel = this.get_party_info_list_req_min_level()
            , MaxLevel = this.get_party_info_list_req_max_level()
            , Intention = (byte)PartyManager.Purpose.Default
            , Password = null
            , ServerId = 0
            , LeaderSkill = (byte)RoleType.NONE
            , OrderDifficulty = this.get_bit_flag( a_difficuly )
            , OrderType = OrderType.Assault
        };
    }

    /// <summary>
    /// At player level 15, Near gives 6 and Upper gives 25. Under leaves 0. Near at level 5 gives
    /// -4, which is raised to 1.
    /// </summary>
    private int get_party_info_list_req_min_level()
    {
        int level = SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentLevel;
        int level_result = 0;
        switch ( this.level )
        {
        case Level.Under: break;
        case Level.Near: level_result = level - LEVEL_NEAR_RANGE; level_result = ( 0 >= level_result ) ? 1 : level_result; break;
        case Level.Upper: level_result = level + LEVEL_UNDER_UPPER_VALUE; break;
        }

        return level_result;
    }

    /// <summary>
    /// At player level 15, Near gives 24 and Under gives 5. Upper leaves 0. Under at level 8 gives
    /// -2, which is raised to 1.
    /// </summary>
    private int get_party_info_list_req_max_level()
    {
        int level = SingletonMonoBehaviour<PlayerStatusManager>.Instance.currentLevel;
        int level_result = 0;
        switch ( this.level )
        {
        case Level.Under: level_result = level - LEVEL_UNDER_UPPER_VALUE; level_result = ( 0 >= level_result ) ? 1 : level_result; break;
        case Level.Near: level_result = level + LEVEL_NEAR_RANGE; break;
        case Level.Upper: break;
        }
        return level_result;
    }

    private void update_enable_enter_button()
    {
        // The join button is enabled only while the mask has at least one bit set.
        if ( 0 == this.get_bit_flag( a_difficuly ) )
        {
            enter_button.SetDeactive();
            return;
        }
        else
        {
            enter_button.SetResponse( new CommonButton.CommonCallback( this.on_button_enter ) );
            return;
        }
    }
    public static bool isQuickMatching
    {
        get
        {
            // Quick matching applies only while the player has no party and OrderManager has no
            // active order.
            if ( SingletonMonoBehaviour<PartyManager>.Instance.isExist ) { return false; }
            if ( SingletonMonoBehaviour<OrderManager>.Instance.isEnable ) { return false; }
            return true;
        }
    }

    public void Update()
    {
        // isClose is raised on any frame where the check fails, and it is not lowered here once
        // set.
        if ( !isQuickMatching )
        {
            isClose = true;
        }
    }
}
