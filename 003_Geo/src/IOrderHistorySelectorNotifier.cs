/// <summary>
/// Receives the history entry chosen in the order history selector.
/// </summary>
public interface IOrderHistorySelectorNotifier
{
    void OnSelectContentEvent( OrderHistoryData _data);
}
