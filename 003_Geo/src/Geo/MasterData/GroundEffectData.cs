using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// 地面エフェクトData[groundEffectData.txt]
	/// </summary>
	public class GroundEffectData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "GroundEffectData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "GroundEffectData.txt" with
			// the values shown.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 地面エフェクトID
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// デフォルトエフェクト名
		/// </summary>
		public string DefaultEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(デフォルト)
		/// </summary>
		public int DefaultIsUseHitPos { get; set; }

		/// <summary>
		/// 砂エフェクト名
		/// </summary>
		public string SandEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(砂)
		/// </summary>
		public int SandIsUseHitPos { get; set; }

		/// <summary>
		/// 石エフェクト名
		/// </summary>
		public string StoneEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(石)
		/// </summary>
		public int StoneIsUseHitPos { get; set; }

		/// <summary>
		/// 草エフェクト名
		/// </summary>
		public string GrassEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(草)
		/// </summary>
		public int GrassIsUseHitPos { get; set; }

		/// <summary>
		/// 水エフェクト名
		/// </summary>
		public string WaterEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(水)
		/// </summary>
		public int WaterIsUseHitPos { get; set; }

		/// <summary>
		/// 雪エフェクト名
		/// </summary>
		public string SnowEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(雪)
		/// </summary>
		public int SnowIsUseHitPos { get; set; }

		/// <summary>
		/// 鉄エフェクト名
		/// </summary>
		public string IronEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(鉄)
		/// </summary>
		public int IronIsUseHitPos { get; set; }

		/// <summary>
		/// 木エフェクト名
		/// </summary>
		public string BoardEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(木)
		/// </summary>
		public int BoardIsUseHitPos { get; set; }

		/// <summary>
		/// 絨毯エフェクト名
		/// </summary>
		public string CarpetEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(絨毯)
		/// </summary>
		public int CarpetIsUseHitPos { get; set; }

		/// <summary>
		/// 骨エフェクト名
		/// </summary>
		public string BoneEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(骨)
		/// </summary>
		public int BoneIsUseHitPos { get; set; }

		/// <summary>
		/// ケイブエフェクト名
		/// </summary>
		public string CaveEffectName { get; set; }

		/// <summary>
		/// 座標を使用するか(ケイブ)
		/// </summary>
		public int CaveIsUseHitPos { get; set; }
	}
}
