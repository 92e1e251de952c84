/// <summary>
/// Receives the order chosen in the order list selector.
/// </summary>
public interface IOrderListSelectorNotifier {
    void OnSelectContentEvent(OrderListData _data);
}
