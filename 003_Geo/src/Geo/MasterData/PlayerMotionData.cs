/*
 * Holds one row of the player motion table from "PlayerMotionData.txt": a motion id and an ExistMV
 * flag.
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
	public class PlayerMotionData
	{
		public PlayerMotionData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "PlayerMotionData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		/// <summary>
		/// MotionID is a string, unlike the int ids in the other tables.
		/// </summary>
		public string MotionID { get ; set ; }
		public bool ExistMV { get ; set ; }
	}
}
