/*
 * Login bonus display task, initialized with display data and a task type, updated, with an
 * update-finish event that can be registered.
 */
using ValraLix;
using UnityEngine;
using Geo.Common;
using Geo.Common.Reward;

public interface ILoginBonusTask
{
    void Initialize(LoginBonusDisplayParamData _display_param, LoginBonusDisplayTask.TaskType _task_type);
    void Update();
    void RegisterUpdateFinishEvent(System.Action _event);
}
