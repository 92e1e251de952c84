/// <summary>
/// Receives touches from the recruit search menu: items, close, reset and side buttons.
/// </summary>
public interface IFindRecruitMenuUser
{
    void OnTouchItem(FindRecruitMenuUI.ItemType _item_type);

    void OnTouchClose();

    void OnTouchReset();

    void OnTouchButtonRight();

    void OnTouchButtonLeft();

}
