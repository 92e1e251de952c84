/*
 * Loop motion events: one is reserved with start and cancel callbacks, TryExec attempts it, and it
 * ends, is cancelled, or the reservation is dropped.
 */
using System;

/// <summary>
/// Player loop motion event controller.
/// </summary>
public interface IPlayerLoopMotionEventController : IPlayerOperationUnit {
    bool isRunLoopEvent { get; }
    LoopMotionEvent currentPlayingEvent { get; }

    bool ReserveMotion(LoopMotionEvent _event_type, Action _on_start, Action _on_cancel);
    void TryExec();
    void EndMotion();
    void Cancel();
    void CancelReserve();
}
