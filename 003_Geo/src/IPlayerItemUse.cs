/*
 * Uses items by master or unique id, returning the resulting action, and reports whether one is in
 * use.
 */
using UnityEngine;

public interface IPlayerItemUse : IPlayerOperationUnit {
    bool isItemUsing { get; }

    void SceneInitalize();

    // 行動種別登録とアイテム使用処理を行う
    ActionControl.ACTIONS UseItemMasterID(int _master_id);
    ActionControl.ACTIONS UseItemUniqueID(long _unique_id);
}
