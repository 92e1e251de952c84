/*
 * Holds one row of the system sound-effect table from "SystemSEData.txt". It has the same columns
 * as SEData but its own base name, so it reads a different file.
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
	public class SystemSEData
	{
		public SystemSEData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "SystemSEData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int SEID { get ; set ; }
		public string FileName { get ; set ; }
	}
}
