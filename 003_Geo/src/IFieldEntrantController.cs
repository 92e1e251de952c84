/*
 * Tracks entry into a field: target field, spawn id and default spawn pose, plus outcome flags
 * such as error, already entered and field full. Callers can set a local spawn id, retry entry
 * with a field and arms mode, or exit the entrant flow.
 */
using Geo.Common;
using Geo.Common.GameParameter;
using UnityEngine;

public interface IFieldEntrantController
{
    FieldId fieldId { get; }
    FieldPlayerSpawnID spawnId { get; }

    Vector3 spawnDefaultPosition { get; }
    Quaternion spawnDefaultRotation { get; }

    //! 世界への参加に成功した
    bool isEntered { get; }

    bool error { get; }

    bool isAlreadyEntered { get; }

    //! 既に満席であった
    bool isFilledField { get; }

    //! フィールド画面から、野良フィールド（ソロ、救助、パーティ）へ遷移した
    bool isEntrantFromField { get; }

    void SetLocalEntrantSpawnData(FieldPlayerSpawnID _spawn_id);

    /// <summary>
    /// フィールドエントラントのリトライ処理（main thread）
    /// </summary>
    /// <param name="_field_id">Field identifier.</param>
    bool RetryEntrant(FieldId _field_id, ArmsModeType _arms_mode);

    // ゲーム内人数制限によるエントラント失敗時の遷移先は、通常と異なる場合がある
    void ExitFieldEntrant();
}
