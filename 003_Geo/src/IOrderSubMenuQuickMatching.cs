/// <summary>
/// Enables or disables closing of the quick matching sub-menu.
/// </summary>
public interface IOrderSubMenuQuickMatching
{
    void QuickMatchingEnableClose(bool _enable);
}
