/*
 * Holds one row of the text table from "WordsAndTextData.txt". Its columns match
 * SystemWordsAndTextData, but the separate base name means it reads a separate file.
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
	public class WordsAndTextData
	{
		public WordsAndTextData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "WordsAndTextData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int CategoryID { get ; set ; }
		public int TextID { get ; set ; }
		public string JP { get ; set ; }
		public string EN { get ; set ; }
	}
}
