using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// 地面SEData[groundSeData.txt]
	/// </summary>
	public class GroundSeData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "GroundSeData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "GroundSeData.txt" with the
			// values shown.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 地面SEID
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// デフォルトSEID
		/// </summary>
		public int DefaultSeId { get; set; }

		/// <summary>
		/// 砂SEID
		/// </summary>
		public int SandSeId { get; set; }

		/// <summary>
		/// 石SEID
		/// </summary>
		public int StoneSeId { get; set; }

		/// <summary>
		/// 草SEID
		/// </summary>
		public int GrassSeId { get; set; }

		/// <summary>
		/// 水SEID
		/// </summary>
		public int WaterSeId { get; set; }

		/// <summary>
		/// 雪SEID
		/// </summary>
		public int SnowSeId { get; set; }

		/// <summary>
		///鉄SEID
		/// </summary>
		public int IronSeId { get; set; }

		/// <summary>
		///木SEID
		/// </summary>
		public int BoardSeId { get; set; }

		/// <summary>
		/// 絨毯SEID
		/// </summary>
		public int CarpetSeId { get; set; }

		/// <summary>
		/// 骨SEID
		/// </summary>
		public int BoneSeId { get; set; }

		/// <summary>
		/// ケイブSEID
		/// </summary>
		public int CaveSeId { get; set; }
	}
}
