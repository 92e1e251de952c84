using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// Word filter row read from the NG word master file.
	/// </summary>
	public class NGWordData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "NGWordData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "NGWordData.txt".
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 正規表現タイプ
		/// </summary>
		public int RegexType { get; set; }

		/// <summary>
		/// 禁止単語
		/// </summary>
		public string Word { get; set; }

		/// <summary>
		/// 日本語で禁止
		/// </summary>
		public bool DenyWordJp { get; set; }

		/// <summary>
		/// 英語で禁止
		/// </summary>
		public bool DenyWordEn { get; set; }
		
		/// <summary>
		/// 検索タイプ
		/// </summary>
		public string FindType { get; set; }

	}
}
