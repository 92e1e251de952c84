/*
 * Turns one field change point master record into an object that outside code can read but not
 * change. Ids are cast to their enum types, and the start and goal positions become Vector3 values
 * on the XZ plane. Size, text height and the minimap icon position are copied as they are, and
 * every property is set only in the constructor.
 */
using Geo.MasterData;
using UnityEngine;

public class FieldChangePointMasterData {
    public FieldChangePointMasterData( FieldChangePointData _data ) {
        // A null record throws NullReferenceException here.
        groupID = _data.FieldChangePointGroupID;
        fieldChangePointID = (FieldChangePointID)_data.FieldChangePointID;
        targetSpawnID = (FieldPlayerSpawnID)_data.TargetSpawnID;
        // Only X and Z come from the record; Y is always 0, so neither point carries a height.
        startPos = new Vector3( _data.StartPosX, 0, _data.StartPosZ );
        endPos = new Vector3( _data.GoalPosX, 0, _data.GoalPosZ );
        Size = _data.Size;
        textHeight = _data.TextHeight;
        minimapIconPosID = (MinimapAreaIconPosId)_data.RadermapTextPosID;
    }

    /// <summary> フィールド変更ポイントグループID </summary>
    public int groupID {
        get;
        private set;
    }

    // フィールド変更ポイントID
    public FieldChangePointID fieldChangePointID {
        get;
        private set;
    }

    // 移動先area(point)id
    public FieldPlayerSpawnID targetSpawnID {
        get;
        private set;
    }

    /// <summary> 開始地点の座標(X.Z) </summary>
    public Vector3 startPos {
        get;
        private set;
    }

    /// <summary> 終了地点の座標(X.Z)) </summary>
    public Vector3 endPos {
        get;
        private set;
    }

    /// <summary>
    /// 当たり判定サイズ
    /// </summary>
    public int Size {
        get;
        private set;
    }

    /// <summary> テキストHeight </summary>
    public int textHeight {
        get;
        private set;
    }
    /// <summary> ミニマップに表示するアイコンの位置タイプ </summary>
    public MinimapAreaIconPosId minimapIconPosID {
        get;
        private set;
    }
}
