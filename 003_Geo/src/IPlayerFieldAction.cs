/*
 * Plays field-action motions with an end callback, reports whether one runs, and is updated by its
 * owner.
 */
using UnityEngine;

public interface IPlayerFieldAction : IPlayerOperationUnit
{
    bool isMotion { get; }

    void PlayMotion(ActionControl.ACTIONS _action, PlayerFieldAction.CallbackMotionEnd _callback);

    void Update();

    /// <summary>
    /// プレイヤーのモーションを終了させて、フィールド行動切り上げに戻して、再操作出来るようにする
    /// </summary>
    void CancelMotion();
}
