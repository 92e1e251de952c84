/*
 * Holds one row of the player spawn table from "PlayerSpawnData.txt": a spawn id, a field set id,
 * a spawn point and a rotation.
 */
using System;
using Geo.Common;
/// <summary>
/// ユーザーマスターデータローダー
/// entityのデータをアップデートしたら必ず自動生成してください
/// 
/// </summary>
namespace Geo.MasterData
{
    [System.Serializable]
    public class PlayerSpawnData
    {
        public PlayerSpawnData()
        {
        }
        public static readonly string	MASTER_BASE_NAME			= "PlayerSpawnData";
        public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
        /// <summary>
        /// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
        /// </summary>
        public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
        public int SpawnID { get ; set ; }
        public int FieldSetId { get ; set ; }
        /// <summary>
        /// The point is stored as three float columns, while RotateAngle is a single float rather
        /// than a full rotation.
        /// </summary>
        public float SpawnPointX { get ; set ; }
        public float SpawnPointY { get ; set ; }
        public float SpawnPointZ { get ; set ; }
        public float RotateAngle { get ; set ; }
    }
}
