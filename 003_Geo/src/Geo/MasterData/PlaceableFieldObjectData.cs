using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// 配置物オブジェクトData[placeableFieldObjectData.txt]
	/// </summary>
	public class PlaceableFieldObjectData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "PlaceableFieldObjectData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving
			// "PlaceableFieldObjectData.txt"; rows are picked for a field by
			// PlaceableFieldObjectGroupId.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// オブジェクトの一意のID
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// 配置オブジェクトグループID
		/// </summary>
		public int PlaceableFieldObjectGroupId { get; set; }

		/// <summary>
		/// 配置X座標
		/// </summary>
		public float PositionX { get; set; }

		/// <summary>
		/// 配置Y座標
		/// </summary>
		public float PositionY { get; set; }

		/// <summary>
		/// 配置Z座標
		/// </summary>
		public float PositionZ { get; set; }

		/// <summary>
		/// 拡縮度合いX
		/// </summary>
		public float ScaleX { get; set; }

		/// <summary>
		/// 拡縮度合いY
		/// </summary>
		public float ScaleY { get; set; }

		/// <summary>
		/// 拡縮度合いZ
		/// </summary>
		public float ScaleZ { get; set; }

		/// <summary>
		/// 回転を与える軸のX度合い
		/// </summary>
		public float AxisX { get; set; }

		/// <summary>
		/// 回転を与える軸のY度合い
		/// </summary>
		public float AxisY { get; set; }

		/// <summary>
		/// 回転を与える軸のZ度合い
		/// </summary>
		public float AxisZ { get; set; }

		/// <summary>
		/// オブジェクトの回転角度
		/// </summary>
		public float RotationAngle { get; set; }

		/// <summary>
		/// 使用するオブジェクトの3Dモデルファイル名
		/// </summary>
		public string ModelPath { get; set; }

		/// <summary>
		/// 色相赤成分
		/// </summary>
		public int AmbientLightR { get; set; }

		/// <summary>
		/// 色相緑成分
		/// </summary>
		public int AmbientLightG { get; set; }

		/// <summary>
		/// 色相青成分
		/// </summary>
		public int AmbientLightB { get; set; }

		/// <summary>
		/// SMD用SE
		/// </summary>
		public int SeId { get; set; }

		/// <summary>
		/// SEの最小聞こえる位置
		/// </summary>
		public float SeMinDistance { get; set; }

		/// <summary>
		/// SEの最大聞こえる位置
		/// </summary>
		public float SeMaxDistance { get; set; }
	}
}
