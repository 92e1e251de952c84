/*
 * Holds one player spawn row: the spawn id and field set id, the spawn position, and a facing
 * built as a rotation of RotateAngle degrees about the world up axis.
 */
using UnityEngine;
using Geo.Common;
using Geo.Common.MasterData;

// プレイヤースポーンデータマスター管理データ
public class PlayerSpawnMasterData
{
	public PlayerSpawnMasterData( Geo.MasterData.PlayerSpawnData _data )
	{
		this.spawnID		= (FieldPlayerSpawnID)_data.SpawnID;
		this.fieldSetId		= _data.FieldSetId;
		this.spawnPoint		= new Vector3( _data.SpawnPointX, _data.SpawnPointY,_data.SpawnPointZ );
		this.Rotation		= Quaternion.AngleAxis( _data.RotateAngle, Vector3.up );
	}

	public FieldPlayerSpawnID spawnID { get; private set; }
	public int fieldSetId { get; private set; }
	public Vector3 spawnPoint { get; private set; }
	public Quaternion Rotation { get; private set; }
};
