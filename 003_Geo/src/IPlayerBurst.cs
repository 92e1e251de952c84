/*
 * BURST state control: level, duration and max added points are set, bursts start with no
 * argument, a level, or a level and seconds, loop effects start, stop and refresh per arms mode,
 * stopping is immediate or normal, and begin and finish callbacks can be registered for level
 * changes.
 */
using UnityEngine;
using Geo.Common.GameParameter;

/// <summary>
/// BURST状態制御を行う
/// </summary>
public interface IPlayerBurst : IPlayerOperationUnit {
    BurstLevel burstLevel { get; }
    void SetMaxBurstAddPoint(int _add_max_point);
    void SetBurstDuration(int _second);
    void StartBurst(BurstLevel _level);
    void StartBurst(BurstLevel _level, int _burst_sec);
    void StartLoopEffect();
    void StopLoopEffect();
    void RefreshArmsEffect(ArmsModeType _arms_type);
    void StopBurstImmediate();
    void StopBurst();
    void StartBurst();
    void StartBurstAdd();
    void AddBurstHalf();
    void Update();
    void SetVisibleBurst(bool _visible);
    void RegisterOnChangeBurstLevelEvent(System.Action _on_begin_event, System.Action _on_finish_event);
}
