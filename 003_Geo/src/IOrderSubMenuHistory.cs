/// <summary>
/// Enables or disables closing of the order history sub-menu.
/// </summary>
public interface IOrderSubMenuHistory
{
    void HistoryEnableClose(bool _enable);
 }
