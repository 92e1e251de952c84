/*
 * Holds one row of the player equipment-model table from "Player_EquipModelData.txt": a model id,
 * a directory name, a prefab name, a type and a hair visibility pattern value.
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
	public class Player_EquipModelData
    {
        public Player_EquipModelData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "Player_EquipModelData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		/// <summary>
		/// This ModelID is an int, while Player_EquipData.ModelID is a string.
		/// </summary>
		public int ModelID { get ; set ; }
		public string DirectoryName { get ; set ; }
		public string PrefabName { get ; set ; }
		public int Type { get ; set ; }
		public int HairVisiblePatarn { get ; set ; }
	}
}
