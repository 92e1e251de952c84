/*
 * Receives an order list selection together with the UI image tied to it.
 */
using UnityEngine.UI;

public interface IOrderListNotifier
{
    void OrderList_OnSelect(OrderListData _data, Image _image);
}
