/// <summary>
/// Receives which side menu entry of the order sub-menu was selected.
/// </summary>
public interface IOrderSubMenuSideMenuUser
{
    void SideMenu_Select(OrderSubMenuSideMenu.SideMenu _side_menu);
}
