/// <summary>
/// Receives difficulty list selections and the order array for the banner.
/// </summary>
public interface IOrderDifficultyListNotifier
{
    void OrderDifficultyList_OnSelect(OrderListData _data);
    void OrderDifficultyList_OnBaner( OrderListData[] _a_order_list_data );
}
