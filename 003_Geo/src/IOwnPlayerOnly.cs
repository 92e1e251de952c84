/*
 * Local-player-only contract: input directions, the last touch id, input handler setup and
 * release, and external action selection.
 */
using UnityEngine;


// 自機プレイヤーのみで使われるインターフェース
public interface IOwnPlayerOnly : IUniqueFunctions {
    // 外部から参照されるプロパティ
    Vector3 inputMoveDir { get; }
    Vector3 inputRawDir { get; }
    Vector3 stickDir { get; }
    int lastTouchID { get; }

    void InitTouchID();
    void InitInputEventHandler();
    void ReleaseInputEventHandler();

    // プレイヤーの行動種別（CSVM_ActionTable）を外部から指定する
    void SelectAction(ActionControl.ACTIONS _action);

}
