/*
 * Holds one row of the system text table from "SystemWordsAndTextData.txt".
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
	public class SystemWordsAndTextData
	{
		public SystemWordsAndTextData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "SystemWordsAndTextData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		/// <summary>
		/// Each row carries a CategoryID and a TextID, plus one string per language, JP and EN.
		/// </summary>
		public int CategoryID { get ; set ; }
		public int TextID { get ; set ; }
		public string JP { get ; set ; }
		public string EN { get ; set ; }
	}
}
