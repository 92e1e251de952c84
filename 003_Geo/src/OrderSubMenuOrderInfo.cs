/*
 * Shows the order currently held by OrderManager in a panel with two tabs, a target panel and a
 * progress panel, plus a cancel button. Initialize looks up both child panels, so it must run
 * before Show and before any tab press. With no order data, Show writes a not-received text, hides
 * the objects in a_not_receive_hide and deactivates the cancel button and both tab buttons. A
 * cancel press blocks the owner's close through IOrderSubMenuInfo while OrderCommon.UiOrderCancel
 * runs. isClose is raised only from that call's first callback.
 */
using Geo;
using Geo.Client;
using Geo.Common;
using Geo.MasterData;
using UnityEngine;
using UnityEngine.UI;
using WordsAndText;

public class OrderSubMenuOrderInfo : MonoBehaviour
{
    [SerializeField]
    private Text order_label_text;
    [SerializeField]
    private Text order_name_text;
    [SerializeField]
    private Text difficulty_text;
    [SerializeField]
    private RadioCommonButton radio_button;
    [SerializeField]
    private CommonButton receive_cancel_button;
    [SerializeField]
    private Text receive_cancel_button_text;
    [SerializeField]
    private GameObject[] a_not_receive_hide;

    private OrderSubMenuOrderInfoTarget target_ui;
    private OrderSubMenuOrderInfoProgress progress_ui;
    /// <summary>
    /// Owner told to block or allow closing around a cancel; on_receive_cancel checks it for null
    /// before its first call.
    /// </summary>
    private IOrderSubMenuInfo user;

    // --------------------------------------------------

    public bool isClose { get; private set; }
    /// <summary>
    /// Target pairs with radio button "MatchButton_0" and Progress with "MatchButton_1".
    /// </summary>
    public enum Tab { Target, Progress }

    // --------------------------------------------------

    public void Initialize( IOrderSubMenuInfo _user )
    {
        user = _user;

        // Both children must exist under this object with the matching components, or Find or
        // GetComponent leaves the field unusable; the progress panel sits under the child named
        // "InfoRelease".
        target_ui = this.gameObject.transform.Find( "InfoTarget" ).gameObject.GetComponent<OrderSubMenuOrderInfoTarget>();
        target_ui.Initialize();

        progress_ui = this.gameObject.transform.Find( "InfoRelease" ).gameObject.GetComponent<OrderSubMenuOrderInfoProgress>();
        progress_ui.Initialize();
    }

    /// <summary>
    /// Clearing isClose here keeps an owner that polls it from seeing a close left over from an
    /// earlier cancel.
    /// </summary>
    public void Reset()
    {
        isClose = false;
        this.gameObject.SetActive( false );
    }

    public void Show()
    {
        this.gameObject.SetActive( true );

        receive_cancel_button_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.ReceiveOrderCancelButtonText );
        order_label_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuOrderEnglish );

        OrderData order_data = OrderCommon.GetOrderData( SingletonMonoBehaviour<OrderManager>.Instance.orderId );
        // The order id is looked up through OrderCommon; a null result takes the not-received
        // branch, which turns off both tab buttons by name.
        if ( null == order_data )
        {
            order_name_text.text = TextDataManager.Instance.GetOrderMenuTextData( OrderMenuID.SubMenuNotRreceiveOrder );

            foreach ( GameObject it in a_not_receive_hide )
            {
                it.SetActive( false );
            }

            receive_cancel_button.SetDeactive();

            radio_button.SetDeactive( "MatchButton_0" );
            radio_button.SetDeactive( "MatchButton_1" );
        }
        else
        {
            foreach ( GameObject it in a_not_receive_hide )
            {
                it.SetActive( true );
            }

            difficulty_text.text = OrderCommon.GetDifficultyText( order_data.DifficultyLevel );
            order_name_text.text = OrderCommon.GetOrderNameText( order_data );

            if ( null != radio_button )
            {
                // The tab response is registered again on each Show, after all tabs are
                // deselected, so the panel always reopens on the target tab.
                radio_button.DeselectImmediateAll();
                radio_button.SetResponce( ( string _str ) =>
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
                    switch ( _str )
                    {
                    case "MatchButton_0": button_select( Tab.Target ); break;
                    case "MatchButton_1": button_select( Tab.Progress ); break;
                    }
                } );

                radio_button.SelectImmediate( "MatchButton_0" );
                button_select( Tab.Target );

                target_ui.Show();
                progress_ui.Hide();
            }

            if ( null != receive_cancel_button )
            {
                // Cancel is wired only when all three hold: OrderManager reports
                // isMyProgressNotReady, the local party position is not Guest, and the order
                // tutorial is off; otherwise the button is deactivated.
                if ( SingletonMonoBehaviour<OrderManager>.Instance.isMyProgressNotReady
                && SingletonMonoBehaviour<PartyManager>.Instance.GetMyPosition() != PartyManager.Position.Guest
                && !OrderCommon.isOrderTutorial )
                {
                    receive_cancel_button.SetResponse( new CommonButton.CommonCallback( on_receive_cancel ) );
                }
                else
                {
                    receive_cancel_button.SetDeactive();
                }
            }
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive( false );
    }

    // --------------------------------------------------

    private void button_select( Tab _tab )
    {
        switch ( _tab )
        {
        case Tab.Target:
            target_ui.Show();
            progress_ui.Hide();
            break;
        case Tab.Progress:
            target_ui.Hide();
            progress_ui.Show();
            break;
        }
    }

    /// <summary>
    /// Runs when cancel is pressed; it blocks the owner's close first, so the menu cannot be closed
    /// while the cancel dialog is pending.
    /// </summary>
    private void on_receive_cancel()
    {
        if ( null != user )
        {
            user.InfoEnableClose( false );
        }

        // Deactivating before the dialog opens stops a second press from starting another cancel.
        receive_cancel_button.SetDeactive();
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE( SoundManager.SE_SYS_ENTER1 );
        // The first callback allows closing again and raises isClose; the second only re-wires
        // this handler so the button works again.
        OrderCommon.UiOrderCancel( () =>
            {
                user.InfoEnableClose( true );
                isClose = true;
            },
            () => receive_cancel_button.SetResponse( new CommonButton.CommonCallback( on_receive_cancel ) ) );
    }
}
