/*
 * Fills the progress tab of the order panel with field slots and a per-player count list, all
 * taken from OrderManager each time Show runs. A missing order id, meaning zero or below, hides
 * both sections. Missing order data hides only the player section and stops there. Field slots
 * come from OrderManager.fieldIds, and each player row shows GetPlayerLinkAidWaitNum for one
 * member of orderMemberList, with the sum in a total row.
 */
using Geo;
using Geo.Common;
using Geo.MasterData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

public class OrderSubMenuOrderInfoProgress : MonoBehaviour
{
    [SerializeField]
	private Text field_open_label_text;
    [SerializeField]
	private Text member_dead_count_label_text;
    /// <summary>
    /// a_field, a_field_text and the two lock arrays are indexed by the same slot number.
    /// </summary>
    [SerializeField]
	private GameObject[] a_field;
    [SerializeField]
	private Text[] a_field_text;
    [SerializeField]
	private GameObject[] a_field_Lock_1;
    [SerializeField]
	private GameObject[] a_field_Lock_2;
    /// <summary>
    /// a_player, a_player_label_text and a_player_value_text are parallel, one row per party member
    /// slot.
    /// </summary>
    [SerializeField]
	private GameObject[] a_player;
    [SerializeField]
	private Text[] a_player_label_text;
    [SerializeField]
	private Text[] a_player_value_text;
    [SerializeField]
	private GameObject player_total;
    [SerializeField]
    private Text player_total_label_text;
    [SerializeField]
    private Text player_total_value_text;

    // --------------------------------------------------

    public void Initialize()
    {
    }

    public void Reset()
    {
        this.gameObject.SetActive( false );
    }

    public void Show()
    {
        this.gameObject.SetActive( true );

        field_open_label_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuFieldOpen );
        member_dead_count_label_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuMemberDeadCount );
        player_total_label_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuTotal );

        int orderID = SingletonMonoBehaviour<OrderManager>.Instance.orderId;
        // An id of zero or below counts as no order, so both sections are turned off.
        if ( orderID <= 0 )
        {
            show_field_empty();
            show_dead_count_empty();
        }
        else
        {
            var orderData = OrderCommon.GetOrderData( orderID );
            // Null order data hides only the player rows and returns early, so field slots keep
            // whatever state an earlier Show left them in.
            if ( orderData == null )
            {
                show_dead_count_empty();
                return;
            }

            var fieldIds = SingletonMonoBehaviour<OrderManager>.Instance.fieldIds;
            // A null fieldIds array hides every field slot instead of calling show_field.
            if ( fieldIds == null )
            {
                show_field_empty();
            }
            else
            {
                show_field( fieldIds );
            }
            show_dead_count();
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive( false );
    }

    // --------------------------------------------------

    private void show_field_empty()
    {
        foreach ( GameObject it in a_field )
        {
            it.SetActive( false );
        }
    }

    /// <summary>
    /// Walks every UI slot, not every id, so surplus ids are ignored and surplus slots are hidden.
    /// </summary>
    private void show_field( FieldId[] _a_field_id )
    {
        if ( _a_field_id == null ) return;

        for ( int field_index = 0; field_index < a_field.Length; ++field_index )
        {
            // A slot is shown only if an id exists at that index, it is not InvalidFieldId, and
            // its FieldSetId is nonzero. For example, ids [A, InvalidFieldId] over three slots
            // show slot 0 and hide slots 1 and 2.
            if ( ( field_index < _a_field_id.Length ) && ( FieldId.InvalidFieldId != _a_field_id[field_index] && 0 != _a_field_id[field_index].FieldSetId ) )
            {
                int field_id = _a_field_id[field_index].FieldSetId;
                a_field[field_index].SetActive( true );

                // FieldSetId is narrowed to ushort for the model lookup, and the displayed name
                // comes from that model id.
                FieldModelId model_id = FieldDataManager.Instance.GetFieldModelId( (ushort)field_id );
                a_field_text[field_index].text = TextDataManager.Instance.GetFieldNameText( model_id );

                // Lock groups by slot: slot 0 has none (null), slot 1 uses a_field_Lock_1 and slot
                // 2 uses a_field_Lock_2.
                GameObject[][] all_go_array = {
          null
        , a_field_Lock_1
        , a_field_Lock_2
      };
                GameObject[] select_go_array = all_go_array[field_index];
                if ( null != select_go_array )
                {
                    // The flag is fixed at false here, so the selected lock group is always
                    // deactivated.
                    bool bOpenField = false;
                    if ( bOpenField )
                    {
                        foreach ( GameObject it in select_go_array )
                        {
                            it.SetActive( true );
                        }
                    }
                    else
                    {
                        foreach ( GameObject it in select_go_array )
                        {
                            it.SetActive( false );
                        }
                    }
                }
            }
            else
            {
                a_field[field_index].SetActive( false );
            }
        }
    }

    private void show_dead_count_empty()
    {
        foreach ( GameObject it in a_player )
        {
            it.SetActive( false );
        }
        player_total.SetActive( false );
    }

    /// <summary>
    /// Shows one row per order member up to a_player.Length, hiding the rest, and sums the shown
    /// values into the total.
    /// </summary>
    private void show_dead_count()
    {
        List<OrderManager.OrderMember> party_member_list = SingletonMonoBehaviour<OrderManager>.Instance.orderMemberList;

        // Four labels from the SubMenuP format text, filled with player numbers 1 to 4, assigned
        // by row index.
        string[] a_player_label =
    {
      string.Format( TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuP ), 1 )
    , string.Format( TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuP ), 2 )
    , string.Format( TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuP ), 3 )
    , string.Format( TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuP ), 4 )
    };

        int dead_count_total = 0;
        for ( int player_index = 0; player_index < a_player.Length; ++player_index )
        {
            // Example: three members with values 2, 0 and 1 on four rows show rows 0 to 2, hide
            // row 3 and give a total of 3.
            if ( player_index < party_member_list.Count )
            {
                a_player[player_index].SetActive( true );
                a_player_label_text[player_index].text = a_player_label[player_index];
                int dead_count = SingletonMonoBehaviour<OrderManager>.Instance.GetPlayerLinkAidWaitNum( party_member_list[player_index].PlayerId );
                a_player_value_text[player_index].text = dead_count.ToString();
                dead_count_total += dead_count;
            }
            else
            {
                a_player[player_index].SetActive( false );
            }
        }
        // The total row is shown whenever this runs, so an empty member list still shows a total
        // of 0.
        player_total.SetActive( true );
        player_total_value_text.text = dead_count_total.ToString();
    }
}
