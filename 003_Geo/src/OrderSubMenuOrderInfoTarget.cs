/*
 * Fills the target tab of the order panel from the OrderData for OrderManager's current order id.
 * Three main targets and one sub target are each built as parallel arrays of species id, required
 * count and kill count, and these are handed to OrderCommon.SetTargetList, which fills the
 * matching UI slots. A missing order id, meaning zero or below, or missing order data leaves the
 * panel deactivated even though Show turned it on.
 */
using Geo;
using Geo.MasterData;
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

public class OrderSubMenuOrderInfoTarget : MonoBehaviour
{
    [SerializeField]
    private Text target_label_text;
    [SerializeField]
    private Text sub_target_label_text;
    /// <summary>
    /// a_target and its name, count-label, count-value and check-image arrays are parallel per
    /// slot; the a_sub_target group follows the same layout.
    /// </summary>
    [SerializeField]
    private GameObject[] a_target;
    [SerializeField]
    private Text[] a_target_aragami_name_value_text;
    [SerializeField]
    private Text[] a_target_kill_num_label_text;
    [SerializeField]
    private Text[] a_target_aragami_num_value_text;
    [SerializeField]
    private Image[] a_target_kill_check_image;
    [SerializeField]
    private GameObject[] a_sub_target;
    [SerializeField]
    private Text[] a_sub_target_aragami_name_value_text;
    [SerializeField]
    private Text[] a_sub_target_kill_num_label_text;
    [SerializeField]
    private Text[] a_sub_target_aragami_num_value_text;
    [SerializeField]
    private Image[] a_sub_target_kill_check_image;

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

        target_label_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.ReceiveTarget );
        sub_target_label_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.ReceiveSubTarget );

        int orderID = SingletonMonoBehaviour<OrderManager>.Instance.orderId;
        // Labels are set before this check, but the panel then deactivates itself, so Show ends
        // with it hidden.
        if ( orderID <= 0 )
        {
            this.gameObject.SetActive( false );
        }
        else
        {
            OrderData orderData = OrderCommon.GetOrderData( orderID );
            // Null order data hides the panel and returns before any target slot is touched.
            if ( orderData == null )
            {
                this.gameObject.SetActive( false );
                return;
            }

            // 「討伐対象数」表示 ===============================
            foreach ( Text it in a_target_kill_num_label_text )
            {
                it.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuSubjugationNum );
            }
            // Species and counts are kept in slot order 1 to 3, so index i of these arrays and of
            // kill_num all describe the same target.
            int[] target_species_id_array = new int[] {
        orderData.TargetSpeaciesId1
      , orderData.TargetSpeaciesId2
      , orderData.TargetSpeaciesId3
    };
            int[] target_count_array = new int[] {
        orderData.TargetCount1
      , orderData.TargetCount2
      , orderData.TargetCount3
    };

            // 撃破数の取得
            int[] kill_num = new int[] {
                SingletonMonoBehaviour<OrderManager>.Instance.GetEnemyKillNum( target_species_id_array[0] ),
                SingletonMonoBehaviour<OrderManager>.Instance.GetEnemyKillNum( target_species_id_array[1] ),
                SingletonMonoBehaviour<OrderManager>.Instance.GetEnemyKillNum( target_species_id_array[2] ),
            };

            // NumTextSignAndKill together with the kill counts and check images lets SetTargetList
            // show progress against each required count.
            OrderCommon.SetTargetList( target_species_id_array, target_count_array, a_target, a_target_aragami_name_value_text, a_target_aragami_num_value_text,
                OrderCommon.SetTargetListOption.NumTextSignAndKill, kill_num, a_target_kill_check_image );

            // 「副討伐目標数」表示 ===============================
            foreach ( Text it in a_sub_target_kill_num_label_text )
            {
                it.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuSubjugationNum );
            }
            // The sub target is a one-entry list, handed to the same SetTargetList call so it is
            // filled like the main targets.
            int[] sub_target_species_id_array = new int[] {
        orderData.SubTargetSpeaciesId
      };
            int[] sub_target_count_array = new int[] {
        orderData.SubTargetCount
      };

            // 撃破数の取得
            int[] sub_kill_num = new int[] {
                SingletonMonoBehaviour<OrderManager>.Instance.GetEnemyKillNum( sub_target_species_id_array[0] )
            };

            OrderCommon.SetTargetList( sub_target_species_id_array, sub_target_count_array, a_sub_target
    , a_sub_target_aragami_name_value_text, a_sub_target_aragami_num_value_text, OrderCommon.SetTargetListOption.NumTextSignAndKill,
    sub_kill_num, a_sub_target_kill_check_image );
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive( false );
    }
}
