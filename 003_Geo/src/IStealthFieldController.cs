/*
 * Stealth field control: 3D field setup and state changes flagged for other players and forcing.
 */
using UnityEngine;

public interface IStealthFieldController
    : IPlayerOperationUnit {
    void InitField3D();
    void OnChangeStealthFieldState(bool _is_active, bool _is_other_player, bool _force_change);
}
