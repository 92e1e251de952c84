/// <summary>
/// Enables or disables closing of the order info sub-menu.
/// </summary>
public interface IOrderSubMenuInfo
{
    void InfoEnableClose(bool _enable);
}
