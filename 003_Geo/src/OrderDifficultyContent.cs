/*
 * Represents one entry in the order difficulty list. SetData shows or hides the entry for an order
 * and writes the order name. It also wires the entry's button so that a press hands the stored
 * OrderListData to the callback given through RegisterCallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderDifficultyContent : MonoBehaviour
{
    // 難易度のコンテンツ.

    public OrderListData orderListData { get; private set; }    // NOTE : リストデータ.

    [SerializeField]
    private CommonButton content_button = null;

    [SerializeField]
    private Text order_name_difficulty_text = null;

    private System.Action<OrderListData> select_content_button_callback = null;

    public void RegisterCallback(System.Action<OrderListData> _select_content_callback)
    {
        select_content_button_callback = _select_content_callback;
    }

    // セットデータ入力.
    public void SetData(OrderListData _data)
    {
        this.orderListData = _data;

        // NOTE : アクティブ設定.
        bool active_flag = (null == _data) ? false : true;
        // A null order hides the entry, but the button response is still set.
        if (gameObject.activeSelf != active_flag)
        {
            gameObject.SetActive(active_flag);
        }

        if (_data == null)
        {
            content_button.SetResponse(on_select_content_button);
            content_button.SetDestinationColor();
            return;
        }

        content_button.SetResponse(() => { on_select_content_button();});

        content_button.SetDestinationColor();
        
        if (null != order_name_difficulty_text)
        {
            order_name_difficulty_text.text = OrderCommon.GetOrderNameText(_data.OrderMasterData);
        }

        // In the tutorial, every order except the tutorial order is shown with its button
        // deactivated.
        if (SingletonDeletableMonoBehaviour<OrderReceiveMenuManager>.Instance.isTutorial && this.orderListData.OrderId != OrderCommon.TUTORIAL_SELECT_ORDER_ID)
        {
            content_button.SetDeactive();
        }
    }

    private void on_select_content_button()
    {
        if (null != select_content_button_callback)
        {
            select_content_button_callback(this.orderListData);
        }
        // After the callback, the button's response is set back to this method.
        content_button.SetResponse(on_select_content_button);
    }
}
