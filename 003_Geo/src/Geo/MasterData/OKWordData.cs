using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// Allowed word row read from the OK word master file.
	/// </summary>
	public class OKWordData
	{
		/// <summary>
		/// Empty public constructor with no parameters, so rows can be created before their
		/// properties are set.
		/// </summary>
		public OKWordData()
		{
		}
		
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "OKWordData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "OKWordData.txt".
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 正規表現タイプ
		/// </summary>
		public int RegexType { get; set; }

		/// <summary>
		/// 許可単語
		/// </summary>
		public string Word { get; set; }

		/// <summary>
		/// 日本語で許可
		/// </summary>
		public bool AllowWardJp { get; set; }

		/// <summary>
		/// 英語で許可
		/// </summary>
		public bool AllowWardEn { get; set; }

	}
}
