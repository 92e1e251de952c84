/*
 * Player button state: long-press state and last pressed button, a set of invalid buttons with
 * add, remove and clear, an InvalidAir flag, and resets for events and button info.
 */
using Geo.Common.GameParameter;

public interface IPlayerButtonEvent : IPlayerOperationUnit
{
    // 現在のボタンの長押し状態
    ButtonEventState current_button_state { get; }

    // 最後に押されたボタン
    ActionButtons.ACTION_BUTTONS current_button { get; }

    bool InvalidAir { get; set; }

    void RemoveEvent();

    void AddInvalidButton(ActionButtons.ACTION_BUTTONS _button);
    void RemoveInvalidButton(ActionButtons.ACTION_BUTTONS _button);
    void ClearInvalidButton();

    // 直前の押されたボタンをリセットする
    void ResetButtonInfo();
}
