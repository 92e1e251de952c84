/*
 * Describes one enemy action task: it names the action, its target position or object and wall
 * contact, and splits each run into a common pre-step, Run and a common post-step.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using UnityEngine;

public interface IEnemyStateTask
{
    EnemyActionID ActionId { get; }

    short ActionUniqueId { get; }

    Vector3 TargetPosition { get; }

    FieldObjectId TargetObjectId { get; }

    bool IsCollideWall { get; }

    bool IsFinish { get; }

    void Init();

    void UpdateProgressTime();

    void CommonRunPrev();

    void Run();

    void CommonRunAfter();

    void OnFinishTask();

    void OnCancelTask();

    void OnAnimationEnd();

    bool SetActRequestParam(EnemyActRequestParam _actReqCmdParam);
}
