/*
 * Receives category touches by integer item type and escape from the category menu.
 */
using UnityEngine;

public interface IOrderReceiveCategoryMenuUser
{
    void OnTouchCategoryItem( int _item_type );
    void CategoryOnEscape();
}
