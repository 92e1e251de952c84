using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// 罠Data[item_trapData.txt]
	/// </summary>
	public class Item_TrapData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "Item_TrapData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "Item_TrapData.txt" with the
			// values shown.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 罠マスタID
		/// </summary>
		public int TrapMasterId { get; set; }

		/// <summary>
		/// 罠種別
		/// </summary>
		public int TrapType { get; set; }

		/// <summary>
		/// 対象タイプ
		/// </summary>
		public byte TargetType { get; set; }

		/// <summary>
		/// 効果スクリプト
		/// </summary>
		public int EffectScriptId { get; set; }

		/// <summary>
		/// スクリプト引数1
		/// </summary>
		public int ScriptArg1 { get; set; }

		/// <summary>
		/// スクリプト引数2
		/// </summary>
		public int ScriptArg2 { get; set; }

		/// <summary>
		/// スクリプト引数3
		/// </summary>
		public int ScriptArg3 { get; set; }

		/// <summary>
		/// スクリプト引数4
		/// </summary>
		public int ScriptArg4 { get; set; }

		/// <summary>
		/// 寿命
		/// </summary>
		public float LifeTime { get; set; }

		/// <summary>
		/// 効果範囲
		/// </summary>
		public int Radius { get; set; }

		/// <summary>
		/// 同時設置可能数
		/// </summary>
		public int AvailableCount { get; set; }
	}
}
