/*
 * Attaches a visible handler for a UI view type filter, returning a GameObject.
 */
using UnityEngine;

public interface IVisibleHandler
{
    // 自身の表示を担うコマンドを追加する
    GameObject AttachVisibleHandler(VisibleHandler _visible_handler, UI_VIEW_TYPES _filter);
}
