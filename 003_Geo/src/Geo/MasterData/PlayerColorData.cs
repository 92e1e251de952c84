/*
 * Holds one row of the player colour table, loaded from "PlayerColorData.txt", with a CategoryId
 * and a ColorId.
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
	public class PlayerColorData
	{
		public PlayerColorData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "PlayerColorData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int CategoryId { get ; set ; }
		public int ColorId { get ; set ; }
		/// <summary>
		/// Each channel is a byte, so values run from 0 to 255 and wider numbers cannot be stored.
		/// </summary>
		public byte Red { get ; set ; }
		public byte Green { get ; set ; }
		public byte Blue { get ; set ; }
	}
}
