using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// フィールドデータ[fieldSetData.txt]
	/// </summary>
	public class FieldSetData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary> 
		public static readonly string MASTER_BASE_NAME = "FieldSetData";
		

		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving "FieldSetData.txt" with the
			// values shown.
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// フィールドID
		/// </summary>
		public int FieldSetId { get; set; }

		/// <summary>
		/// フィールドの3DモデルID
		/// </summary>
		public int FieldModelId { get; set; }

		/// <summary>
		/// バトルフィールド判定
		/// </summary>
		public int IsBattleField { get; set; }

		/// <summary>
		/// インスタンスフィールド判定
		/// </summary>
		public int IsInstanceField { get; set; }

		/// <summary>
		/// フィールドBGM
		/// </summary>
		public int BgmId { get; set; }

		/// <summary>
		/// 最大プレイヤー数
		/// </summary>
		public int LimitPlayerNum { get; set; }

		/// <summary>
		/// 配置するフィールドオブジェクトのグループID[placeableFieldObjectData.txt]
		/// </summary>
		public int PlaceableFieldObjectGroupId { get; set; }

		/// <summary>
		/// 配置するNPCのグループID[npcData.txt]
		/// </summary>
		public int NpcGroupId { get; set; }

		/// <summary>
		/// 敵出現エリアのグループID[enemyPopAreaData.txt]
		/// </summary>
		public int EnemyPopAreaGroupId { get; set; }

		/// <summary>
		/// フィールド遷移地点のグループID[fieldChangePointData.txt]
		/// </summary>
		public int FieldChangePointGroupId { get; set; }

		/// <summary>
		/// イベント発生領域のグループID[fieldEventAreaData.txt]
		/// </summary>
		public int EventAreaGroupId { get; set; }

		/// <summary>
		/// 配置するスプラインパスID[pathData.txt]
		/// 非同期フィールドがパスチェック検索を行うために使用
		/// </summary>
		public int PathId { get; set; }
		/// <summary>
		/// 配置する採取ポイントのグループID
		/// </summary>
		public int GatherPointGroupID { get; set; }

		/// <summary>
		/// デフォルトスポーン地点ID
		/// 非同期フィールド
		/// </summary>
		public int DefaultSpawnId { get; set; }

		/// <summary>
		/// プライベートフィールド判定
		/// </summary>
		public bool PrivateField { get; set; }

		/// <summary>
		/// 即時復活判定
		/// </summary>
		public bool ImmediateRevive { get; set; }

		/// <summary>
		/// フィールドのレベル
		/// </summary>
		public int ReasonableLV { get; set; }
	}
}
