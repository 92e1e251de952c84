using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// フィールドイベント発生領域Data[fieldEventAreaData.txt]
	/// </summary>
	public class FieldEventAreaData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "FieldEventAreaData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Built on every read by joining the two static fields, so "FieldEventAreaData" +
			// ".txt" gives "FieldEventAreaData.txt"; a change to either field changes the file
			// looked up.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// イベント発生領域ID
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// グループID
		/// （グループIDが同じ領域では、一つの領域イベントしか発生しない）
		/// </summary>
		public int EventAreaGroupId { get; set; }

		/// <summary>
		/// A座標のX
		/// </summary>
		public float PositionAX { get; set; }

		/// <summary>
		/// A座標のZ
		/// </summary>
		public float PositionAZ { get; set; }

		/// <summary>
		/// B座標のX
		/// </summary>
		public float PositionBX { get; set; }

		/// <summary>
		/// B座標のZ
		/// </summary>
		public float PositionBZ { get; set; }

		/// <summary>
		/// 領域の半径
		/// </summary>
		public float Radius { get; set; }

	}
}
