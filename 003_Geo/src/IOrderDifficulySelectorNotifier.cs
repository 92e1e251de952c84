/// <summary>
/// Receives the order chosen in the difficulty selector.
/// </summary>
public interface IOrderDifficulySelectorNotifier
{
    void OnSelectContentEvent(OrderListData _data);

}
