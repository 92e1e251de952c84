/*
 * Holds one row of the system BGM table from "SystemBGMData.txt": an int BGMID and the file name
 * it maps to. It carries no logic beyond the file-name helper.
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
	public class SystemBGMData
	{
		public SystemBGMData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "SystemBGMData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int BGMID { get ; set ; }
		public string FileName { get ; set ; }
	}
}
