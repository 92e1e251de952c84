/*
 * Player hanging control: per-frame offset updates, a distance check, a run to animation end, and
 * manual playback toward a move direction.
 */
using UnityEngine;
using Geo.Common;

public interface IHangingController : IPlayerOperationUnit
{
    //calc情報の取得開始フレームから、終了フレームまでの間だけコールされるUpdate処理
    void UpdateHangingOffset();

    //距離の情報を受け取り、ハンギングでぴったりになるまでアニメーションを行う
    bool CheckHanging(float _distance);

    //ここの処理に来たら必ずアニメーションの再生完了までハンギングアニメーション処理を実施する
    void ExecHanging();

    //ハンギング Eventの手動再生
    void PlayHangingAction(ActionControl.MOVE_DIRECTION _direction);

    bool isMemirizingOffset { get; }

}
