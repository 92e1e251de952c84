/*
 * Holds one row of the tips table from "TipsData.txt": an id, a texture name, and int ids for the
 * title and the body text.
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
	public class TipsData
	{
		public TipsData()
		{
		}
		public static readonly string	MASTER_BASE_NAME			= "TipsData";
		public static readonly string	MASTER_FILE_EXTENSION		= ".txt";
		/// <summary>
		/// マスターデータのスプレッドシート上の名前。（ファイル名にも利用）
		/// </summary>
		public static string	MASTER_FILE_NAME	{ get { return MASTER_BASE_NAME + MASTER_FILE_EXTENSION; } }
		
		public int Id { get ; set ; }
		public string TextureName { get ; set ; }
		/// <summary>
		/// TitleId and TextId are ints rather than strings.
		/// </summary>
		public int TitleId { get ; set ; }
		public int TextId { get ; set ; }
	}
}
